using Mimenia.SDK.Items;

namespace Mimenia.SDK.Entities
{
    /// <summary>A job in a queue: it makes Count of item over Length seconds; Timer is the time left.</summary>
    public class EntityJob
    {
        public int item;
        public int Count = 1;
        public int Length;
        public int Timer;

        public ItemData AsItem => ItemDatabase.instance[item];
    }
}
