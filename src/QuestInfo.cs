using System.Collections.Generic;
using System.Linq;

namespace Mimenia.SDK.Quests
{
    /// <summary>An order on the airship board. time is when its cooldown ends; 0 when it is active.</summary>
    public class QuestInfo
    {
        public long time;
        public List<QuestTask> tasks = new List<QuestTask>();
        public List<QuestReward> rewards = new List<QuestReward>();

        public bool ready => tasks.All(t => Player.Current.Items.ItemCount(t.itemID) >= t.itemCount);

        public void SetCurrent()
        {
            var board = Player.Current.BoardQuests;
            board.current = board.ActiveQuests.IndexOf(this);
        }
    }

    public class QuestTask
    {
        public int itemID, itemCount;
    }

    public class QuestReward
    {
        public int itemID, itemCount;
    }

    public enum QuestType
    {
        CURRENT,
    }
}
