/*
 * Shows a feed slot's icon and count. When the slot is draggable, it passes each drag step and the
 * drag end, tagged with the slot's id, to the nearest UIFeedBase above it.
 */
using Mimenia.SDK.Entities;
using Mimenia.SDK.Items;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Mimenia.SDK.GUI
{
    /// <summary>A recipe slot of a feed panel that is dragged over map objects.</summary>
    public class DragItemPrefab : MonoBehaviour, IDragHandler, IEndDragHandler
    {
        [SerializeField] Image image;
        [SerializeField] Text countText;
        int id;
        bool draggable;

        public void InitGarbage(Sprite icon, EntityCategory category, int count, ItemData recipe, bool draggable, int id)
        {
            image.sprite = icon;
            countText.text = count.ToString();
            this.draggable = draggable;
            this.id = id;
        }

        public void OnDrag(PointerEventData eventData)
        {
            // pointerEnter is the object under the pointer; a slot that is not draggable ignores
            // drags.
            if (draggable) GetComponentInParent<UIFeedBase>().Drag(eventData.pointerEnter, id);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (draggable) GetComponentInParent<UIFeedBase>().DragEnd(id);
        }
    }
}
