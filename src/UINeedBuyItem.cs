using System.Collections.Generic;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using UnityEngine;

/// <summary>
/// Need window with a buy option per row; each row refreshes the whole list through a callback, so
/// counts stay current after a purchase.
/// </summary>
public class UINeedBuyItem : UINeedItem
{
    public override void SetItems(IList<Item> items, StatisticTag pTag, GameObject pObj)
    {
        myObj = pObj;
        myTag = pTag;
        // Opens before filling so rows are laid out in an active window; already-open windows are
        // only refilled.
        if (!IsOpened)
            Open();
        int i = 0;
        itemsList.Clear();
        foreach (var obj in items)
        {
            (itemsList.getElement(i++) as BuyItemPrefab).Init(obj, () => { SetItems(items, myTag, myObj); }, myTag,
                myObj);
        }

        CheckButtonActive(items);
    }

    /// <summary>
    /// Compares each required count with what the player holds; the ok button is interactable only
    /// while the player holds every item.
    /// </summary>
    protected void CheckButtonActive(IList<Item> items)
    {
        var can = true;
        foreach (var item in items)
        {
            can &= item.Count <= Mimenia.SDK.Player.Current.Items.ItemCount(item.id);
        }

        okButton.interactable = can;
    }
}
