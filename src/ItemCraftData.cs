namespace Mimenia.SDK.Items
{
    /// <summary>One recipe slot of a feed panel: the item it takes.</summary>
    public class ItemCraftData
    {
        public Item Item;
        public ItemCraftData(ItemData data) { Item = new Item(data, 1); }
    }
}
