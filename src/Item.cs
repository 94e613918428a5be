/*
 * An item id paired with a count. JSON reads it through the two-int constructor, and Data looks up
 * the row in the item table on every access.
 */
using System.Text.Json.Serialization;

namespace Mimenia.SDK.Items
{
    /// <summary>An amount of one item.</summary>
    public class Item
    {
        public int id;
        public int Count;

        [JsonConstructor]
        public Item(int id, int count)
        {
            this.id = id;
            Count = count;
        }

        public Item(ItemData data, int count) : this(data.id, count) { }

        public ItemData Data => ItemDatabase.instance[id];
    }
}
