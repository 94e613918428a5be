using System;
using System.Collections.Generic;
using System.Linq;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using UnityEngine;

namespace Mimenia.SDK
{
    public static class Payment
    {
        public static void Pay(Item item, StatisticTag tag, Action onSuccess, Action onFail, GameObject source) =>
            Pay(new List<Item> { item }, tag, onSuccess, onFail, source);

        /// <summary>
        /// Takes the items when the player holds them all. Short of gems alone, the gem page of the bank
        /// opens; short of other items, UIDefaultNeedItem lists the missing ones, and when it closes the
        /// payment goes through if the player now holds them all.
        /// </summary>
        public static void Pay(List<Item> items, StatisticTag tag, Action onSuccess, Action onFail, GameObject source)
        {
            var inventory = Player.Current.Items;
            var missing = items.Where(i => inventory.ItemCount(i.id) < i.Count).ToList();
            if (missing.Count == 0)
            {
                foreach (var item in items) inventory.RemoveItem(item, item.Count, source, tag);
                onSuccess?.Invoke();
                return;
            }
            if (missing.All(i => i.id == inventory.Gems.id))
            {
                UIBank.ShowGem(tag);
                onFail?.Invoke();
                return;
            }
            var window = GUIManager.Instance.GetWindow<UIDefaultNeedItem>();
            Action closed = null;
            closed = () =>
            {
                window.onThisClosed -= closed;
                if (items.All(i => inventory.ItemCount(i.id) >= i.Count)) Pay(items, tag, onSuccess, onFail, source);
                else onFail?.Invoke();
            };
            window.onThisClosed += closed;
            window.SetItems(missing, tag, source);
        }
    }
}
