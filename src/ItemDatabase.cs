using Mimenia.SDK.Items;

namespace Mimenia.SDK
{
    /// <summary>The game data's item table, by item id.</summary>
    public class ItemDatabase
    {
        public static readonly ItemDatabase instance = new ItemDatabase();

        public ItemData this[int id] => GameData.Current.items.Find(i => i.id == id);
    }
}
