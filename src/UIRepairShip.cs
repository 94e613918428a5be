/*
 * Ship repair window that supplies its locale keys and, on ok, runs the stored upgrade action
 * before closing.
 */
using System;
using System.Collections.Generic;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using UnityEngine;
using UnityEngine.UI;

public class UIRepairShip : UINeedBuyItemWithPicture
{
    private Action _onUpgrade;

    /// <summary>
    /// Fetches the shared window and passes the items to Set, which opens the window through
    /// SetItems.
    /// </summary>
    public static void Show(IList<Item> items, Action onUpgrade, StatisticTag pTag, GameObject pObj)
    {
        GUIManager.Instance.GetWindow<UIRepairShip>().Set(items, onUpgrade, pTag, pObj);
    }

    private void Set(IList<Item> items, Action onUpgrade, StatisticTag pTag, GameObject pObj)
    {
        _onUpgrade = onUpgrade;
        SetItems(items, pTag, pObj);

    }

    /// <summary>
    /// A null action skips straight to Close.
    /// </summary>
    public override void OkButtonClick()
    {
        if (_onUpgrade != null)
            _onUpgrade.Invoke();
        Close();
    }

    protected override string LocaleKeyDescription()
    {
        return "repair_ship_text";
    }

    protected override string LocaleKeyTitle()
    {
        return "repair_ship";
    }
}
