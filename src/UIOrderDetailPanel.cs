/*
 * Detail panel for one board order. Init fills the reward list and the required items with the
 * player's owned counts. It also shows a countdown with a gem price while the flying ship is
 * returning and this order is the current one. SetActive toggles the panel and rebinds the send
 * and delete buttons. Send either pays gems to speed up the returning ship or pays the required
 * items to send the ship and make the quest current, and then the orders window closes.
 */
using UnityEngine;
using UnityEngine.UI;
using Mimenia.SDK.Items;
using Mimenia.SDK.Quests;
using Mimenia.SDK.Tools;
using Mimenia.SDK;
using System.Collections.Generic;
using Mimenia.SDK.Plugins;

public class UIOrderDetailPanel : MonoBehaviour
{
    [SerializeField] private Text title;
    [SerializeField] private GUIList rewardList;
    [SerializeField] private GUIList needList;
    [SerializeField] public Button sendButton;
    [SerializeField] private Button deleteButton;
    [SerializeField] private Image sendIcon;
    [SerializeField] private Text speedUpPriceText;
    [SerializeField] private Text timeText;

    private QuestInfo _currentQuest;
    /// <summary>
    /// Handle to the running countdown, so a new Init can stop it before starting another.
    /// </summary>
    private System.Collections.IEnumerator speedUpRoutine;

    QuestManagerBoard questManager => Player.Current.BoardQuests;

    public void SetActive(bool active) {
        gameObject.SetActive(active);

        // Listeners are cleared on every call, so showing the panel twice doesn't stack handlers
        // and hiding it leaves the buttons unbound.
        sendButton.onClick.RemoveAllListeners();
        deleteButton.onClick.RemoveAllListeners();
        if (active) {
            sendButton.onClick.AddListener(OnSendClick);
            deleteButton.onClick.AddListener(Delete);
        }
    }

    void Delete () {
        questManager.forceReject(_currentQuest);
    }

    void OnSendClick () {
        // While the board isn't ready, Send only acts as a gem speed-up of the ship carrying this
        // order; any other order gets the busy message.
        if (!questManager.isReady) {
            if (FlyingShip.instance.ReturnTime > 0 && questManager.CurrentQuest == _currentQuest) {
                Payment.Pay(new Item(Player.Current.Items.Gems.id,
                                    GamePricing.SpeedUpPrice(FlyingShip.instance.ReturnTime)),
                    StatisticTag.OTHER_FLYINGSHIP_FOR_GEMS, () => {
                        FlyingShip.instance.SpeedUp();
                    }, null, Player.Current.Entities.GetEntity<EntityPort>().ViewGameObject);
                
                UIOrdersInterface.Close<UIOrdersInterface>();
            } else {
                SoaringText.instance.Init(Language.Get("flyingship_busy"));
            }
            return;
        }
        
        // One Item per task with its id and count, paid together as the ship's cargo.
        List<Item> items = new List<Item>();
        foreach (var task in _currentQuest.tasks) {
            items.Add(new Item(task.itemID, task.itemCount));
        }

        // On successful payment the ship leaves and this quest becomes the current one.
        Payment.Pay(items, StatisticTag.OTHER_FLYINGSHIP, () => {
            FlyingShip.instance.Send();
            _currentQuest.SetCurrent();
        }, null, FlyingShip.instance.gameObject);
        UIOrdersInterface.Instance.Close();
    }
    
    //GAME LOGIC

    public void Init(QuestInfo currentQuest) {
        _currentQuest = currentQuest;
        title.text = "order_details".Localize();

        rewardList.Clear();
        for (int i = 0; i < currentQuest.rewards.Count; i++) {
            QuestReward r = currentQuest.rewards[i];
            (rewardList.getElement(i) as ItemPrefab).Init(r.itemID, r.itemCount.ToString());
        }

        needList.Clear();
        for (int i = 0; i < currentQuest.tasks.Count; i++) {
            QuestTask t = currentQuest.tasks[i];
            ItemData data = DataManager.items[t.itemID];
            (needList.getElement(i) as UIOrderTaskItem).Set(
                            i,
                            t.itemID,
                            Player.Current.Items.ItemCount(t.itemID),
                            t.itemCount,
                            data.icon);
        }

        // Stops the earlier countdown first so two coroutines never write the same texts.
        if (speedUpRoutine != null) StopCoroutine(speedUpRoutine);

        // ReturnTime is compared with Clocks.time as an absolute time; the countdown shows only
        // when that time is ahead and this quest is the current one.
        if (FlyingShip.instance.ReturnTime > Clocks.time 
        && _currentQuest == Player.Current.BoardQuests.CurrentQuest) {
            StartCoroutine(speedUpRoutine = UpdateSpeedUp());

            timeText.transform.parent.gameObject.SetActive(true);
            sendIcon.enabled = false;
        } else {
            timeText.transform.parent.gameObject.SetActive(false);
            sendIcon.enabled = true;
        }
    }

    /// <summary>
    /// Remaining time is ReturnTime minus Clocks.time; it is redrawn with the price once a second
    /// until that time passes.
    /// </summary>
    System.Collections.IEnumerator UpdateSpeedUp() {
        while (FlyingShip.instance.ReturnTime > Clocks.time) {
            timeText.text = Clocks.SecToTime((FlyingShip.instance.ReturnTime - Clocks.time));
            speedUpPriceText.text = GamePricing.SpeedUpPrice(FlyingShip.instance.ReturnTime).ToString();
            yield return new WaitForSeconds(1);
        }
    }

    private void OnDisable () {
        StopCoroutine(UpdateSpeedUp());
    }

}
