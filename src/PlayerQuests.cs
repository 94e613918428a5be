using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using Mimenia.SDK.QuestComponents;
using Mimenia.SDK.Tools;
using UnityEngine;

namespace Mimenia.SDK
{
    /// <summary>
    /// The player's quests: the delivery station's car quests (a deleted one returns when its countdown
    /// ends), the car quest under way, and the story quests playing or complete.
    /// </summary>
    public class PlayerQuests
    {
        public List<CarQuestInfo> carQuests = new List<CarQuestInfo>();
        public CarQuestInfo ActiveCarQuest { get; set; }
        public int nextCarQuest;
        public List<string> quests = new List<string>();

        public event Action<CarQuestInfo> OnQuestEnabled;

        public int MaxCarQuestCount => GameData.Current.maxCarQuests;
        public int DeliverySpeedUpPrice => GameData.Current.deliverySpeedUp;
        public int FestivalSpeedUp => GameData.Current.festivalSpeedUp;
        public int addedFestivalTime => GameData.Current.addedFestivalTime;

        /// <summary>Each deleted car quest with the time its countdown ends.</summary>
        [JsonIgnore]
        public Dictionary<CarQuestInfo, long> DeletedCarQuestsManager =>
            carQuests.Where(q => q.deletedUntil > 0).ToDictionary(q => q, q => q.deletedUntil);

        public bool IsPlayingOrComplete(QuestData quest) => quests.Contains(quest.id);

        public IEnumerator UpdateDeletedQuest()
        {
            while (true)
            {
                foreach (var quest in carQuests.Where(q => q.deletedUntil > 0 && q.deletedUntil <= Clocks.time).ToList())
                {
                    quest.deletedUntil = 0;
                    OnQuestEnabled?.Invoke(quest);
                }
                yield return new WaitForSeconds(1);
            }
        }

        /// <summary>A new car quest from the game data's templates, taken in turn.</summary>
        public CarQuestInfo GenerateCarQuestInfo()
        {
            var templates = GameData.Current.carQuests;
            return GameData.Clone(templates[nextCarQuest++ % templates.Count]);
        }
    }
}
