/*
 * Sets up one tab button with its sprite and title, disables it while selected, and on click
 * passes its item id to the caller's callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Mimenia.SDK.GUI
{
    /// <summary>A page tab; the selected one can't be clicked again.</summary>
    public class TabItem : MonoBehaviour
    {
        [SerializeField] Image icon;
        [SerializeField] Text label;
        [SerializeField] Button button;

        public void Init(Sprite sprite, string title, bool selected, int itemId, Action<int> onClick)
        {
            icon.sprite = sprite;
            label.text = title;
            button.interactable = !selected;
            // Clearing first means a tab set up again calls only the new callback, not the old one
            // as well.
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(() => onClick(itemId));
        }
    }
}
