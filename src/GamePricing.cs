using Mimenia.SDK.Entities;
using Mimenia.SDK.Items;
using Mimenia.SDK.Quests;

namespace Mimenia.SDK.Tools
{
    /// <summary>Gem prices: a gem for each started secondsPerGem of time left, and items at their price.</summary>
    public static class GamePricing
    {
        public static int SpeedUpPrice(EntityJob job) => job == null ? 0 : ForSeconds(job.Timer);
        public static int SpeedUpPrice(long returnTime) => ForSeconds(returnTime - Clocks.time);
        public static int SpeedUpPrice(QuestType type, long time) => ForSeconds(time - Clocks.time);
        public static int ItemPrice(Item item) => item.Data.price * item.Count;

        static int ForSeconds(long seconds)
        {
            int step = GameData.Current.secondsPerGem;
            return seconds <= 0 ? 0 : (int)((seconds + step - 1) / step);
        }
    }
}
