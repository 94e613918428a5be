/*
 * Row of the orders list. Set shows the active fold, with the check mark and reward items, when
 * the quest exists and has no time left; otherwise it shows the inactive fold. Clicking asks the
 * orders window to select this row's index, and SetAnimation plays the start or stop clip.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Mimenia.SDK.Items;
using Mimenia.SDK.Quests;
using Mimenia.SDK;

public class UIOrderItem : GUIItem, IPointerClickHandler {
    [SerializeField] private GameObject activeFold;
    [SerializeField] private GameObject inactiveFold;
    [SerializeField] private GameObject checkMark;
    [SerializeField] private GUIList rewardList;
    [SerializeField] private Animation anim;

    public void Set (QuestInfo quest, string title = "") {
        // Active means non-null with time zero or less; a quest with time 30 shows the inactive
        // fold.
        var active = quest != null && !(quest.time > 0);
        activeFold.SetActive(active);
        inactiveFold.SetActive(!active);

        if (active) {
            checkMark.SetActive(quest.ready);

            rewardList.Clear();

            int i = 0;
            foreach (var r in quest.rewards) {
                (rewardList.getElement(i++) as ItemPrefab).Init(r.itemID, r.itemCount.ToString());
            }
        }
    }

    public void OnPointerClick (PointerEventData eventData) {
        UIOrdersInterface.Instance.SelectOrder(index);
    }

    public void SetAnimation(bool active) {
        anim.Play(active ? "OrderListPlay" : "OrderListStop");
    }
}
