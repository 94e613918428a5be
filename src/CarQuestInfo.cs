using System.Collections.Generic;
using System.Linq;
using Mimenia.SDK.Items;

namespace Mimenia.SDK
{
    /// <summary>A delivery order for the car: the items it takes and what it pays.</summary>
    public class CarQuestInfo
    {
        public string name;
        public int coins, exp;
        public List<CarQuestTask> tasks = new List<CarQuestTask>();
        /// <summary>When the countdown of a deleted quest ends; 0 when not deleted.</summary>
        public long deletedUntil;

        public bool IsReady() => tasks.All(t => Player.Current.Items.ItemCount(t.Item.id) >= t.Item.Count);
        public int GetCoinReward() => coins;
        public int GetExpReward() => exp;
        public List<Item> NeededItemQuest() => tasks.Select(t => t.Item).ToList();
    }

    public class CarQuestTask
    {
        public Item Item;
    }
}
