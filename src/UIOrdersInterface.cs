/*
 * Orders window for the board quests. TryOpen allows opening based on player level, ship state and
 * any pending reward drop. OnOpen subscribes Refresh to new and rejected quest events and starts
 * Load, and OnClose undoes both and hides the panels. Load fills one UIOrderItem per active quest,
 * spreading AnimationTime across them, then raises OnAllItemsLoad and selects an order. Selecting
 * shows the detail panel for a quest with no time left, or the timer panel otherwise.
 */
using Mimenia.SDK.Items;
using Mimenia.SDK.Quests;
using Mimenia.SDK.GUI;
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using Mimenia.SDK;

public class UIOrdersInterface : WindowBase {
    [SerializeField] private Button closeButton;
    [SerializeField] private GUIList orderList;
    [SerializeField] private UIQuestProgressBar timerPanel;
    [SerializeField] public UIOrderDetailPanel detailPanel;

    static QuestManagerBoard questManager => Player.Current.BoardQuests;

    static List<QuestInfo> questList => questManager.ActiveQuests;

    public static event Action OnAllItemsLoad;

    /// <summary>
    /// Index of the shown order; -1 means none, and Refresh resets it to -1 before reloading.
    /// </summary>
    private int selected = -1;

    /// <summary>
    /// Set in Awake so order rows and panels can reach the window.
    /// </summary>
    public static UIOrdersInterface Instance;

    protected override void Awake () {
        Instance = this;

		base.Awake();
    }
    

    /// <summary>
    /// Below the appearance level, the required level is shown and the window stays shut; while the
    /// ship is returning, only the pending-reward check decides; otherwise an unavailable ship
    /// blocks opening with the busy message.
    /// </summary>
    protected override bool TryOpen() {
        int appearLvl = questManager.appearLevel;
        if(Player.Current.level < appearLvl) {
            SoaringText.instance.Init(appearLvl);
            return false;
        }
        if(FlyingShip.instance.ReturnTime > 0) {
            return !questManager.DropPendingReward();
        }
        if(!FlyingShip.instance.available) {
            SoaringText.instance.Init(Language.Get("flyingship_busy"));
            return false;
        }
        return !questManager.DropPendingReward();//if we dropped quest - close this window
    }

    public override void OnOpen () {
        //subscribe events
        questManager.OnQuestNew += Refresh;
        questManager.OnQuestReject += Refresh;

        closeButton.onClick.AddListener(() => Close());

        StartCoroutine(Load());
        base.OnOpen();
    }

    public override void OnClose () {
        //unsubscribe events
        questManager.OnQuestNew -= Refresh;
        questManager.OnQuestReject -= Refresh;

        closeButton.onClick.RemoveAllListeners();
        timerPanel.SetActive(false);
        detailPanel.SetActive(false);
        orderList.Clear();
        base.OnClose();
    }
    
    /// <summary>
    /// Reloads the list and reselects the changed quest's position; IndexOf gives -1 for a quest no
    /// longer in the list, which falls back to default selection.
    /// </summary>
    public void Refresh(QuestInfo questInfo) {
        selected = -1;
        int index = questList.IndexOf(questInfo);
        
        StartCoroutine(Load(index));
    }

    //LOADING ITEMS

    void LoadAll ()
    {
        isLoading = false;
        OnAllItemsLoad.Execute();
    }

    System.Collections.IEnumerator Load(int currentIndex = -1) {
        isLoading = true;
        orderList.Clear();
        for (int i = 0; i < questList.Count; i++)
        {
            var item = (orderList.getElement(i) as UIOrderItem);
            item.Set(questList.Get(i), string.Empty);

            // Each row waits AnimationTime divided by the count; 1 s over 4 quests gives 0.25 s
            // per row, so the whole list takes about AnimationTime.
            yield return new WaitForSeconds(AnimationTime / questList.Count);
        }
        LoadAll();

        // With no index given, the first ready quest is chosen; a -1 from IndexOf makes
        // SelectOrder use CurrentOrder.
        SelectOrder(currentIndex == -1 ? questList.IndexOf(x => x.ready) : currentIndex);
    }
    
    //Select order

    private int CurrentOrder () {
        // Position of the first quest that is both ready and has no time left, or 0 if none is.
        foreach (var quest in questList) {
            if (quest.ready && quest.time <= 0) {
                return questList.IndexOf(quest);
            }
        }
        return 0;
    }

    //Set Animation
    void SetAnimation(int index) {
        for (int i = 0; i < orderList.Count; i++) {
            (orderList[i] as UIOrderItem).SetAnimation(i == index);
        }
    }
    
    /// <summary>
    /// A negative index falls back to CurrentOrder, and a null quest from Get leaves the selection
    /// unchanged.
    /// </summary>
    public void SelectOrder (int index) {
        if (index < 0) 
            index = CurrentOrder();

        if (index == selected && !questList.IsInRange(index)) return;
        var currentQuest = questList.Get(index);
        if (currentQuest == null) return;
        selected = index;
        
        // Time zero or less shows the detail panel; a positive time shows the timer panel with the
        // list index.
        var ready = currentQuest.time <= 0;
        if (ready) {
            ShowDetail(currentQuest);
        } else {
            ShowTimer(currentQuest, index);
        }
        SetAnimation(index);
    }

    void ShowDetail (QuestInfo currentQuest) {
        timerPanel.SetActive(false);
        detailPanel.SetActive(true);
        detailPanel.Init(currentQuest);
    }
    
    void ShowTimer (QuestInfo currentQuest, int index) {
        timerPanel.SetActive(true);
        detailPanel.SetActive(false);

        timerPanel.Init(currentQuest, index);
    }
}
