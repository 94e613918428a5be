/*
 * Base window that lists required items, each as a clickable slot showing the item id and count.
 * SetItems fills the list, OnOpen wires the close and ok buttons, and OnClose strips them, so
 * subclasses override SetItems and OkButtonClick. Show opens the shared window, fills it, and
 * makes ok also close it.
 */
using System.Collections.Generic;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using UnityEngine;
using UnityEngine.UI;

public class UINeedItem : WindowBase
{
    [SerializeField] protected Button closeButton, okButton;
    [SerializeField] protected GUIList itemsList;
    protected StatisticTag myTag;
    protected GameObject myObj;

    public virtual void SetItems(IList<Item> items, StatisticTag pTag, GameObject pObj)
    {
        int i = 0;
        itemsList.Clear();
        foreach (var obj in items)
        {
            (itemsList.getElement(i++) as ClickableItemPrefab).Init(obj.id, obj.Count.ToString());
        }
    }

    /// <summary>
    /// Does nothing here. Subclasses override it to act on ok, because OnOpen binds the ok button
    /// to it.
    /// </summary>
    public virtual void OkButtonClick()
    {
    }

    public override void OnOpen()
    {
        closeButton.onClick.AddListener(() => { Close(); });
        okButton.onClick.AddListener(OkButtonClick);
    }

    public override void OnClose()
    {
        closeButton.onClick.RemoveAllListeners();
        okButton.onClick.RemoveAllListeners();
    }


    public static void Show(IList<Item> items, string titleText, StatisticTag pTag, GameObject pObj)
    {
        var wnd = GUIManager.Instance.GetWindow<UINeedItem>();
        wnd.Open();
        wnd.SetItems(items, pTag, pObj);
        wnd.okButton.onClick.AddListener(() => { wnd.Close(); });

    }
}
