/*
 * A list row that shows an item's icon from the item table and a count string supplied by the
 * caller.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Mimenia.SDK.Items
{
    /// <summary>A row showing an item's icon and a count.</summary>
    public class ItemPrefab : GUIItem
    {
        public static Color BadColor = new Color(1, 0, 0);
        public static Color GoodColor = new Color(0, 1, 0);

        [SerializeField] protected Image image;
        [SerializeField] protected Text countText;
        protected int myId;
        protected bool showHint;

        /// <summary>
        /// The count is shown exactly as given, so callers format it; the id must be in the item
        /// table, because its row's icon is read directly.
        /// </summary>
        public void Init(int id, string count)
        {
            myId = id;
            image.sprite = ItemDatabase.instance[id].icon;
            countText.text = count;
        }
    }
}
