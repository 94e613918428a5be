using UnityEngine.EventSystems;

namespace Mimenia.SDK.Items
{
    /// <summary>An item row that, when it shows hints, names the item in the floating text on a click.</summary>
    public class ClickableItemPrefab : ItemPrefab, IPointerClickHandler
    {
        public void OnPointerClick(PointerEventData eventData)
        {
            if (showHint) SoaringText.instance.Init(ItemDatabase.instance[myId].name.Localize());
        }
    }
}
