using System;
using System.Collections.Generic;
using Mimenia.SDK.Plugins;
using Mimenia.SDK.Tools;

namespace Mimenia.SDK.Quests
{
    /// <summary>
    /// The airship order board and the ship: the active orders, the one the ship is out with and when it
    /// returns. A rejected order's slot cools down, then takes a new order from the templates in turn.
    /// </summary>
    public class QuestManagerBoard
    {
        public List<QuestInfo> ActiveQuests = new List<QuestInfo>();
        public int current = -1;
        public int next;
        /// <summary>When the ship is back from its order; 0 when it is home with nothing to drop.</summary>
        public long ReturnTime;
        public bool available = true;

        public event Action<QuestInfo> OnQuestNew;
        public event Action<QuestInfo> OnQuestReject;

        public QuestInfo CurrentQuest => ActiveQuests.Get(current);
        public bool isReady => ReturnTime == 0;
        public int appearLevel => GameData.Current.appearLevel;
        public float GetTastRegenTime => GameData.Current.regenTime;

        public void forceReject(QuestInfo quest)
        {
            quest.time = Clocks.time + GameData.Current.regenTime;
            OnQuestReject?.Invoke(quest);
        }

        /// <summary>Gives the rewards of the order the ship is back from and puts a new order in its
        /// slot; false when there is nothing to drop yet.</summary>
        public bool DropPendingReward()
        {
            var quest = CurrentQuest;
            if (quest == null || ReturnTime > Clocks.time) return false;
            foreach (var reward in quest.rewards)
                Player.Current.Items.AddItem(reward.itemID, reward.itemCount, StatisticTag.OTHER_FLYINGSHIP);
            ActiveQuests[current] = NewQuest();
            current = -1;
            ReturnTime = 0;
            return true;
        }

        public void SpeedUpQuest(QuestInfo quest, int index)
        {
            ActiveQuests[index] = NewQuest();
            OnQuestNew?.Invoke(ActiveQuests[index]);
        }

        internal void Tick()
        {
            for (int i = 0; i < ActiveQuests.Count; i++)
                if (ActiveQuests[i].time > 0 && ActiveQuests[i].time <= Clocks.time) SpeedUpQuest(ActiveQuests[i], i);
        }

        QuestInfo NewQuest()
        {
            var templates = GameData.Current.boardQuests;
            return GameData.Clone(templates[next++ % templates.Count]);
        }
    }
}
