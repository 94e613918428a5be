/*
 * Window listing required items with a gem price. Set fills the list and binds ok to mark
 * acceptance and close; null items close the window at once.
 */
using System.Collections.Generic;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using UnityEngine;
using UnityEngine.UI;

public class UINeedResourcesInterface : UINeedItem
{
    [SerializeField] private Text priceText;

    private bool _isAccepted;

    protected override void Awake()
    {
        closeButton.onClick.AddListener(Close);
        onThisClosed += OnThisClosedMethod;
    }

    private void OnThisClosedMethod()
    {
    }

    public void Set(List<Item> items, int gems, StatisticTag pTag, GameObject pObj)
    {
        myObj = pObj;
        myTag = pTag;
        // Cleared on every Set, so closing with the close button leaves it false; only the ok
        // listener sets it.
        _isAccepted = false;
        if (items == null)
        {
            Close();
            return;
        }

        okButton.onClick.AddListener(() =>
        {
            _isAccepted = true;
            Close();
        });
        SetItems(items, pTag, pObj);
        priceText.text = gems.ToString();
    }

    /// <summary>
    /// Skips the opening and the count check of the buy variant and only fills plain item slots.
    /// </summary>
    public override void SetItems(IList<Item> items, StatisticTag pTag, GameObject pObj)
    {
        myObj = pObj;
        myTag = pTag;
        int i = 0;
        itemsList.Clear();
        foreach (var obj in items)
        {
            (itemsList.getElement(i++) as ClickableItemPrefab).Init(obj.id, obj.Count.ToString());
        }
    }
}
