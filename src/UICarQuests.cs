/*
 * A window for car delivery quests. It lists DeliveryStation's quests, shows the selected quest's
 * rewards and required items, and lets the player delete a quest or pay its items to start it.
 * OnOpen refreshes the rows and picks the first ready, non-deleted quest, or else the first row.
 * It then wires the buttons, subscribes to OnQuestEnabled and starts the deleted-quest updater and
 * the desk animation; OnClose removes the listeners and the subscription. Select fills the detail
 * panel and moves the Frame highlight to the chosen row. Starting a quest makes it the player's
 * active quest and puts a freshly generated quest in its list slot.
 */
using Mimenia.SDK;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UICarQuests : WindowBase
{
    [SerializeField]
    GUIList CarQuestItems;

    public CarQuestItem SelectedQuest { get; private set; }

    public Button CloseButton;
    public Button SendButton;
    public Button DeleteButton;
    public GameObject Frame;

    public Text CoinsText;
    public Text ExpText;
    public Text QuestText;
    public Text QuestNumber;

    [SerializeField]
    GUIList QuestItems;

    public GameObject QuestInfo;
    public DeliveryTimer deliveryTimer;

    [SerializeField]
    Animator deliveryGuy;

    public static UICarQuests Instance { get; set; }
    int MaxQuestCount;

    public Action<CarQuestInfo> OnQuestFinished; 

    protected override void Awake()
    {
        Instance = this;
        MaxQuestCount = Player.Current.Quests.MaxCarQuestCount;
        base.Awake();
    }

    public override void OnOpen()
    {
        CarQuestItem selectedItem = null;

        for (int i = 0; i < DeliveryStation.Instance.CarQuests.Count; i++)
        {
            var item = (CarQuestItem)CarQuestItems.getElement(i);

            // Rows are numbered from 1 for display, so row index 0 shows number 1.
            item.Refresh(DeliveryStation.Instance.CarQuests[i], i + 1);

            if (selectedItem == null && !item.IsDeleted() && item.QuestInfo != null && item.QuestInfo.IsReady())
            {
                selectedItem = item;
            }

        }

        if (selectedItem != null)
        {
            Select(selectedItem);
        }
        else
        {
            // With no ready quest, row 0 is selected even if it is deleted or not ready.
            Select((CarQuestItem)CarQuestItems.getElement(0));
        }

        CloseButton.onClick.AddListener(() => { Close(); });
        DeleteButton.onClick.AddListener(() => { DeleteQuest(SelectedQuest); });
        SendButton.onClick.AddListener(() => { OkButtonClick(); });

        // Added on every open and removed again in OnClose.
        Player.Current.Quests.OnQuestEnabled += QuestEnabled;

        StopCoroutine(Player.Current.Quests.UpdateDeletedQuest());
        StartCoroutine(Player.Current.Quests.UpdateDeletedQuest());
        StartCoroutine(UpdateAnimation());
    }

    /// <summary>
    /// Matches rows by reference to the CarQuestInfo and re-enables only those rows.
    /// </summary>
    void QuestEnabled(CarQuestInfo carQuestInfo)
    {
        for (int i = 0; i < CarQuestItems.Count; i++)
        {
            var item = (CarQuestItem)CarQuestItems.getElement(i);
            if (item.QuestInfo == carQuestInfo)
            {
                item.EnableQuest();
            }
        }
    }

    public override void OnClose()
    {
        CloseButton.onClick.RemoveAllListeners();
        DeleteButton.onClick.RemoveAllListeners();
        SendButton.onClick.RemoveAllListeners();
        Player.Current.Quests.OnQuestEnabled -= QuestEnabled;

        // Snaps the Frame back to the first row's height, so on the next open the highlight moves
        // from the top.
        Frame.transform.position = new Vector3(Frame.transform.position.x, ((CarQuestItem)CarQuestItems.getElement(0)).transform.position.y, Frame.transform.position.z);

        DeliveryStation.Instance.CheckQuestReady();
        StopCoroutine(UpdateAnimation());
    }

    public void Select(CarQuestItem selectedItem)
    {
        SelectedQuest = selectedItem;

        // The timer panel shows only for quests registered in DeletedCarQuestsManager; for all
        // others it is hidden.
        if (SelectedQuest != null && Player.Current.Quests.DeletedCarQuestsManager.ContainsKey(SelectedQuest.QuestInfo))
        {
            deliveryTimer.ShowPanel(SelectedQuest.QuestInfo);
        }
        else
        {
            deliveryTimer.gameObject.SetActive(false);
        }

        StopCoroutine(MoveFrame());
        StartCoroutine(MoveFrame());

        QuestText.text = selectedItem.QuestName.text;
        QuestNumber.text = selectedItem.Number.ToString();

        if (QuestInfo == null || SelectedQuest.IsDeleted())
        {
            QuestItems.Clear();
            QuestInfo.SetActive(false);
            return;
        }

        // Disabling the Button component blocks deleting the active quest from this view, and
        // DeleteQuest guards against it as well.
        if (SelectedQuest.QuestInfo == Player.Current.Quests.ActiveCarQuest)
        {
            DeleteButton.enabled = false;
        }
        else
        {
            DeleteButton.enabled = true;
        }

        QuestInfo.SetActive(true);

        CoinsText.text = SelectedQuest.QuestInfo.GetCoinReward().ToString();
        ExpText.text = SelectedQuest.QuestInfo.GetExpReward().ToString();

        SetItems();
    }

    IEnumerator MoveFrame()
    {
        // AnimationTime serves both as the distance of each move and as the pause length. For
        // example, with a step of 0.01 and a gap of 0.5, it makes about 49 moves and pauses after
        // moves 15, 30 and 45. It stops within one step of the row, not exactly on it.
        var step = AnimationTime;

        int stepsUntilWait = 15;

        while (Math.Abs(Frame.transform.position.y - SelectedQuest.transform.position.y) > step)
        {

            if (Frame.transform.position.y < SelectedQuest.transform.position.y)
            {
                Frame.transform.position = new Vector3(Frame.transform.position.x, Frame.transform.position.y + step, Frame.transform.position.z);
            }
            else
            {
                Frame.transform.position = new Vector3(Frame.transform.position.x, Frame.transform.position.y - step, Frame.transform.position.z);
            }

            stepsUntilWait--;

            if (stepsUntilWait == 0)
            {
                stepsUntilWait = 15;
                yield return new WaitForSeconds(AnimationTime);
            }
        }
    }

    /// <summary>
    /// Clears the item list, then shows one DeliveryItemPrefab per task in task order.
    /// </summary>
    protected virtual void SetItems()
    {
        var i = 0;

        QuestItems.Clear();

        var tasks = SelectedQuest.QuestInfo.tasks;

        foreach (var task in tasks)
        {
            (QuestItems.getElement(i++) as DeliveryItemPrefab).Init(task.Item);
        }
    }

    private void DeleteQuest(CarQuestItem deletedQuest)
    {
        // The active quest and an already deleted quest are both left untouched.
        if (Player.Current.Quests.ActiveCarQuest == deletedQuest.QuestInfo)
        {
            return;
        }

        if (deletedQuest.IsDeleted())
        {
            return;
        }

        deletedQuest.Delete();
        deliveryTimer.ShowPanel(deletedQuest.QuestInfo);
        QuestItems.Clear();
        QuestInfo.SetActive(false);
    }

    void OkButtonClick()
    {
        if (QuestInfo == null || SelectedQuest.IsDeleted())
        {
            return;
        }

        // Payment.Pay receives the quest's required items, and StartQuest runs only in its success
        // callback. The delivery car's object is passed along.
        Payment.Pay(SelectedQuest.QuestInfo.NeededItemQuest(), StatisticTag.on_quest_take, () =>
         {
             StartQuest();
         }, null, DeliveryStation.Instance.car.gameObject);
    }

    void StartQuest()
    {
        // Set before the loop, so the loop finds the chosen quest's slot by reference and replaces
        // it with a newly generated quest.
        Player.Current.Quests.ActiveCarQuest = SelectedQuest.QuestInfo;

        for (int i = 0; i < DeliveryStation.Instance.CarQuests.Count; i++)
        {
            if (DeliveryStation.Instance.CarQuests[i] == Player.Current.Quests.ActiveCarQuest)
            {
                DeliveryStation.Instance.CarQuests[i] = Player.Current.Quests.GenerateCarQuestInfo();
            }
        }


        DeliveryStation.Instance.StartQuest();
        Close();
    }

    IEnumerator UpdateAnimation()
    {
        while (true)
        {
            // Range with ints excludes the upper bound, so this plays desk1, desk2 or desk3 for
            // 2.5 s, then idle for 2 s, repeating while the coroutine runs.
            int i = UnityEngine.Random.Range(1, 4);

            deliveryGuy.CrossFade("desk" + i, 0);

            yield return new WaitForSeconds(2.5f);

            deliveryGuy.CrossFade("idle", 0);

            yield return new WaitForSeconds(2);
        }
    }
}
