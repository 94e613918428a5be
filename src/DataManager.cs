/*
 * Gives the item database under a shorter static name.
 */
namespace Mimenia.SDK
{
    public static class DataManager
    {
        public static ItemDatabase items => ItemDatabase.instance;
    }
}
