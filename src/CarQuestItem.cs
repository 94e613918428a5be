/*
 * Shows one numbered car quest row, marks it while its quest is deleted, and sends clicks to
 * UICarQuests for selection. Any positive deletedUntil counts as deleted. Delete sets it to the
 * current clock plus the game's delete time.
 */
using Mimenia.SDK.Tools;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Mimenia.SDK.GUI
{
    /// <summary>A car quest's row in UICarQuests; a click selects it.</summary>
    public class CarQuestItem : GUIItem, IPointerClickHandler
    {
        public Text QuestName;
        [SerializeField] Image deletedMark;
        public int Number;
        public CarQuestInfo QuestInfo;

        public void Refresh(CarQuestInfo quest, int number)
        {
            QuestInfo = quest;
            Number = number;
            // Number 2 gives "2. " followed by the localized quest name.
            QuestName.text = number + ". " + quest.name.Localize();
            EnableQuest();
        }

        public bool IsDeleted() => QuestInfo.deletedUntil > 0;

        /// <summary>Starts the quest's countdown, after which it returns.</summary>
        public void Delete()
        {
            QuestInfo.deletedUntil = Clocks.time + GameData.Current.deleteTime;
            deletedMark.gameObject.SetActive(true);
        }

        public void EnableQuest() => deletedMark.gameObject.SetActive(IsDeleted());

        public void OnPointerClick(PointerEventData eventData) => UICarQuests.Instance.Select(this);
    }
}
