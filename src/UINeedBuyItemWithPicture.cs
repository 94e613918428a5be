/*
 * Adds a localized title and description to the buy-items window. Subclasses supply the locale
 * keys, and either text field may be left unassigned.
 */
using System.Collections.Generic;
using Mimenia.SDK;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using Mimenia.SDK.Tools;
using UnityEngine;
using UnityEngine.UI;

public class UINeedBuyItemWithPicture : UINeedBuyItem
{
    [SerializeField] protected Text titleText;
    [SerializeField] protected Text descriptionText;
    

    protected virtual string LocaleKeyTitle()
    {
        return string.Empty;
    }

    protected virtual string LocaleKeyDescription()
    {
        return string.Empty;
    }

    public override void SetItems(IList<Item> items, StatisticTag pTag, GameObject pObj)
    {
        base.SetItems(items, pTag, pObj);
        // This runs after base.SetItems, which opens the window and fills the list, so the text is
        // set again on each refresh, including refreshes started by item callbacks.
        SetCurrentTitleAndImage();
    }

    private void SetCurrentTitleAndImage()
    {
        if (titleText != null)
        {
            titleText.text = Language.Get(LocaleKeyTitle());
        }

        if (descriptionText != null)
        {
            descriptionText.text = Language.Get(LocaleKeyDescription());
        }
    }
}
