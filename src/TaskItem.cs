/*
 * Fills a queue row through one shared Set in one of three states: an icon when a sprite is given,
 * the buy button with its price when a buy action is given, or blank when neither is.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Mimenia.SDK.GUI
{
    /// <summary>A queue row of TaskPanel: a waiting job's icon, an empty slot, or the buy-slot button.</summary>
    public class TaskItem : GUIItem
    {
        [SerializeField] Image icon;
        [SerializeField] Button buyButton;
        [SerializeField] Text priceText;

        public void Init() => Set(null, null, 0);
        public void Init(Sprite sprite) => Set(sprite, null, 0);
        public void Init(Action onBuy, int price) => Set(null, onBuy, price);

        void Set(Sprite sprite, Action onBuy, int price)
        {
            icon.sprite = sprite;
            icon.enabled = sprite != null;
            buyButton.gameObject.SetActive(onBuy != null);
            priceText.text = price.ToString();
            priceText.enabled = onBuy != null;
            // Listeners are cleared on every call, so a reused row never keeps an earlier buy
            // action.
            buyButton.onClick.RemoveAllListeners();
            if (onBuy != null) buyButton.onClick.AddListener(() => onBuy());
        }
    }
}
