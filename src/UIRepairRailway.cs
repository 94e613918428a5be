/*
 * Railway repair window that supplies its locale keys and, on ok, runs the stored upgrade action
 * and closes.
 */
using System;
using System.Collections.Generic;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using UnityEngine;
using UnityEngine.UI;

public class UIRepairRailway : UINeedBuyItemWithPicture
{
    private Action _onUpgrade;

    /// <summary>
    /// Stores the action before SetItems, which opens and fills the window. With a null action, ok
    /// just closes.
    /// </summary>
    private void Set(IList<Item> items, Action onUpgrade, StatisticTag pTag, GameObject pObj)
    {
        _onUpgrade = onUpgrade;
        SetItems(items, pTag, pObj);

    }

    public override void OkButtonClick()
    {
        if (_onUpgrade != null)
            _onUpgrade.Invoke();
        Close();
    }

    protected override string LocaleKeyDescription()
    {
        return "repair_train_text";
    }

    protected override string LocaleKeyTitle()
    {
        return "repair_train";
    }
}
