namespace Mimenia.SDK.Entities
{
    /// <summary>
    /// One kind of entity in the game data: its category and footprint; people living in it and the
    /// limit it adds; the tool that clears it; the gem price of each queue slot by slot number.
    /// </summary>
    public class EntityInfo
    {
        public string name;
        public EntityCategory Category;
        public int[] size = { 1, 1 };
        public int people, limit, tool;
        public int[] slotPrices = { };
    }
}
