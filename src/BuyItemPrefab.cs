/*
 * Fills a need row for one item: it shows owned and needed counts, colours the count by whether
 * anything is missing, and offers a gem purchase of exactly the shortfall. The buy button pays the
 * gem price through Payment; on success it adds the missing items and calls onBought.
 */
using System;
using Mimenia.SDK.Plugins;
using Mimenia.SDK.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace Mimenia.SDK.Items
{
    /// <summary>A need row: what the player has of what is needed, and a button that buys the rest for gems.</summary>
    public class BuyItemPrefab : ItemPrefab
    {
        [SerializeField] Button buyButton;
        [SerializeField] Text priceText;

        public void Init(Item item, Action onBought, StatisticTag tag, GameObject source)
        {
            var items = Player.Current.Items;
            int have = items.ItemCount(item.id);
            // Math.Max keeps the shortfall at zero: needing 5 with 7 owned gives 0, not -2.
            var missing = new Item(item.id, Math.Max(0, item.Count - have));
            Init(item.id, have + "/" + item.Count);
            countText.color = missing.Count > 0 ? BadColor : GoodColor;
            int price = GamePricing.ItemPrice(missing);
            priceText.text = price.ToString();
            priceText.enabled = missing.Count > 0;
            buyButton.gameObject.SetActive(missing.Count > 0);
            // Clearing the old listeners keeps repeated Init calls from stacking purchases.
            buyButton.onClick.RemoveAllListeners();
            buyButton.onClick.AddListener(() => Payment.Pay(new Item(items.Gems.id, price), tag, () =>
            {
                items.AddItem(missing.id, missing.Count, tag);
                onBought();
            }, null, source));
        }
    }
}
