/*
 * Shows a building's job queue: the running job's icon, count and countdown, the waiting jobs in
 * slot items, empty slots, and a slot that can be bought when it has a price. Open wires the gem
 * and rewarded-ad speed-up buttons, and Close removes those listeners. Init rebuilds the whole
 * view from the queue data, and Refresh reruns Init with the last data. While a job runs, a
 * coroutine redraws the timer and boost price every second until the queue has no current job. A
 * paid gem speed-up finishes the current job and then calls Refresh.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Items;
using Mimenia.SDK.Tools;
using Mimenia.SDK;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Plugins;
using Mimenia.SDK.Saves;
using Mimenia.SDK.Data;
using Mimenia.SDK.Utils;

public class TaskPanel : MonoBehaviour {
    public Button SpeedUpButton;
    public Button AdsSpeedUpButton;
    public Text titleText;
    public Image CurrentJobImage;
    public Text CurrentJobCountText;
    public Text TimerText;
    public Text EmptyText;
    public Text boostPrice;
    public GUIList SlotItemsList;

    /// <summary>
    /// Last data passed to Init; Refresh reuses it, so calling Refresh before any Init does
    /// nothing.
    /// </summary>
    private ComponentJobQueueData _jobData;
    public void Refresh () {
        if (this._jobData != null)
            this.Init(this._jobData);
    }
    public void Init (ComponentJobQueueData jobData) {
        SlotItemsList.Clear();
        _jobData = jobData;
        // One less than the queue size because the running job is drawn apart from the slot list;
        // for example, 4 queue slots give 3 slot items.
        int slots = _jobData.GetQueueSlots() - 1;
        if (_jobData.GetCurrentJob() != null) {
            SpeedUpButton.gameObject.SetActive(true);
            AdsSpeedUpButton.gameObject.SetActive(AdsMimenia.RewardVideoReady());
            this.CurrentJobImage.enabled = true;
            this.EmptyText.enabled = false;
            EntityJob jobInfo = _jobData.GetCurrentJob();
            if (jobInfo == null) return;
            this.CurrentJobImage.sprite = jobInfo.AsItem.icon;
            int count = _jobData.GetCurrentJob().Count;
            if (count > 1) {
                this.CurrentJobCountText.enabled = true;
                this.CurrentJobCountText.text = "x" + count;
            } else {
                this.CurrentJobCountText.enabled = false;
            }
            int i = 0;
            // The running job is dequeued from a new queue built from GetJobs, so only this view
            // drops it, and the remaining waiting jobs fill slot items from index 0 in queue
            // order.
            var jobs = new Queue<EntityJob>(_jobData.GetJobs());
            jobs.Dequeue();
            foreach (var j in jobs)
            {
                (SlotItemsList.getElement(i) as TaskItem).Init(j.AsItem.icon);
                i++;
            }

            // Slots past the waiting jobs get the empty Init; with 3 slots and 1 waiting job,
            // items 1 and 2 are drawn empty.
            if(i < slots)
            {
                for (; i < slots; i++)
                {
                    (SlotItemsList.getElement(i) as TaskItem).Init();
                }
            }

            // The timer coroutine is started only while the panel is active in the hierarchy,
            // since Unity cannot start coroutines on an inactive object.
            if (gameObject.activeInHierarchy && _jobData != null) {
                StartCoroutine(UpdateTimer());
            } else {
                StopCoroutine(UpdateTimer());
            }
        } else {
            SpeedUpButton.gameObject.SetActive(false);
            AdsSpeedUpButton.gameObject.SetActive(false);
            this.CurrentJobImage.enabled = false;
            this.EmptyText.enabled = true;
            this.CurrentJobCountText.enabled = false;
            this.TimerText.enabled = false;
            for (int i = 0; i < slots; i++) {
                (SlotItemsList.getElement(i) as TaskItem).Init();
            }
        }
        titleText.text = jobData.Entity.EntityData.name.Localize();
        
        // slots + 2 equals GetQueueSlots() + 1, the next slot number, which is the one InitSlotUp
        // prices; a price above zero shows the buy item.
        bool addButton = _jobData.SlotPrice(slots + 2) > 0;
        if (addButton)
            InitSlotUp();
    }
    /// <summary>
    /// Pays gems at the GamePricing price for the current job; on success the job completes and the
    /// panel rebuilds.
    /// </summary>
    private void SpeedUp () {
        Payment.Pay(new Item(Player.Current.Items.Gems.id, GamePricing.SpeedUpPrice(_jobData.GetCurrentJob())),
            StatisticTag.OTHER_JOB_FOR_GEMS, () => {
                _jobData.DoCurrentJob();
                Refresh();
            }, null, _jobData.Entity.ViewGameObject);
    }

    /// <summary>
    /// Runs DoCurrentJob once for each job counted at the start, so one rewarded ad finishes the
    /// whole queue.
    /// </summary>
    private void AdsSpeedUp()
    {
        int count = _jobData.GetJobs().Count;

        for (int i = 0; i < count; i++)
        {
            _jobData.DoCurrentJob();
        }
    }

    /// <summary>
    /// A successful purchase rebuilds the panel to show the new slot; a failed one opens the gem
    /// shop.
    /// </summary>
    private void BuySlot () {
        if (_jobData.SlotPurchase()) {
            this.Refresh();
        } else {
            UIBank.ShowGem(StatisticTag.SLOTBUY);
        }
    }
    private void InitSlotUp () {
        // Next slot number, one past the current count, also used as the list index of the buy
        // item; with 4 slots, element 5 is priced with SlotPrice(5).
        int slots = _jobData.GetQueueSlots() + 1;
        int price = _jobData.SlotPrice(slots);
        TaskItem item = SlotItemsList.getElement(slots) as TaskItem;
        item.Init(BuySlot, price);
    }

    void SetTimer () {
        // Remaining seconds, formatted by SecToTime; at zero or below the text is hidden instead.
        float restTime = _jobData.GetCurrentJob().Timer;
        if (restTime > 0) {
            this.TimerText.text = Clocks.SecToTime(restTime);
        } else {
            this.TimerText.enabled = false;
        }

        boostPrice.text = GamePricing.SpeedUpPrice(_jobData.GetCurrentJob()).ToString();
    }

    /// <summary>
    /// TimerText is enabled after the first SetTimer, which can re-show text that call just hid;
    /// the loop ends and hides the text once the queue has no current job.
    /// </summary>
    IEnumerator UpdateTimer () {
        WaitForSeconds sec = new WaitForSeconds(1);
        SetTimer();
        TimerText.enabled = true;
        while (_jobData.GetCurrentJob() != null) {
            SetTimer();
            yield return sec;
        }
        this.TimerText.enabled = false;
    }
    
    /// <summary>
    /// Listeners are added on every Open and removed only by Close, so Open and Close must be
    /// called in pairs to keep each button to one handler.
    /// </summary>
    public void Open()
    {
        SpeedUpButton.onClick.AddListener(SpeedUp);

        // After the rewarded video, a success finishes every queued job, a skip shows a floating
        // message, and both outcomes close the UIFactory window.
        AdsSpeedUpButton.onClick.AddListener(() => AdsMimenia.ShowRewardVideo(isOk => {
            if (isOk) {
                AdsSpeedUp();
                GUIElement<WindowBase>.GetElement<UIFactory>().Close();
            } else {
                SoaringText.instance.Init(Language.Get("ads_skipped"));
                GUIElement<WindowBase>.GetElement<UIFactory>().Close();
            }
        }));

        gameObject.SetActive(true);
    }
    public void Close()
    {
        SpeedUpButton.onClick.RemoveAllListeners();
        AdsSpeedUpButton.onClick.RemoveAllListeners();
        gameObject.SetActive(false);
    }
}
