/*
 * Window that lists gifted items: the static Show gets the window from GUIManager, which opens it,
 * stores the list and fills one ItemPrefab per gift with its id and count.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Mimenia.SDK.Items;
using Mimenia.SDK.GUI;

public class UIGiftInterface : WindowBase {
    [SerializeField] private Animator giftAnim;
    [SerializeField] private GUIList items;

    protected IList<Item> gifts;

    /// <summary>
    /// List element i shows gifts[i]; an empty list leaves the cleared GUIList empty.
    /// </summary>
    void Set (IList<Item> gifts) {
        this.Open();

        this.gifts = gifts;

        items.Clear();
        for (int i = 0; i < gifts.Count; i++)
        {
            (items.getElement(i) as ItemPrefab).Init(gifts[i].id, gifts[i].Count.ToString());
        }
    }
    
    public static void Show (IList<Item> gifts) {
        GUIManager.Instance.GetWindow<UIGiftInterface>().Set(gifts);
    }
}
