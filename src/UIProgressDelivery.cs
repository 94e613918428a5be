/*
 * Shows the remaining time of a delivery job queue and lets the player pay gems to finish it. Open
 * subscribes to the entity's queue events, which drive the timer text and slider until the job
 * finishes and the window closes. OnOpen binds the speed-up button, and OnClose unbinds it and
 * drops the subscription.
 */
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Plugins;
using Mimenia.SDK.Tools;
using UnityEngine;
using UnityEngine.UI;

public class UIProgressDelivery : WindowBase
{
    [SerializeField] private Button speedUpButton;

    [SerializeField] private Text timeText;
    [SerializeField] private Text priceText;

    [SerializeField] private ExpSlider slider;

    private ComponentJobQueueData jobData;
    private int max = 60;

    public void SetMax(int _max)
    {
        max = _max;
    }

    public void SetProgress(int _seconds)
    {
        timeText.text = _seconds.SecToTime();
        // The slider fills as time runs out: with max 60 and 15 seconds left it shows (60 - 15) /
        // 60 = 0.75.
        slider.value = (float) (max - _seconds) /max;
    }

    public void Subscribe(ComponentJobQueueData _jobData)
    {
        // Detaches from any previous queue first, so only one queue's events drive the window.
        Unsubscribe();
        jobData = _jobData;
        if (jobData == null)
        {
            Debug.Log("Subscribe null jobData");
            Close();
            return;
        }
        jobData.OnProduceUpdate += JobUpdate;
        jobData.OnProduceBegin += JobBegin;
        jobData.OnProduceFinish += JobFinish;
        // Primes the display from the current job instead of waiting for the next begin event.
        JobBegin(jobData, jobData.GetCurrentJob());
    }

    public void Unsubscribe()
    {

        if (jobData == null)
            return;
        jobData.OnProduceUpdate -= JobUpdate;
        jobData.OnProduceBegin -= JobBegin;
        jobData.OnProduceFinish -= JobFinish;
        jobData = null;
    }

    private void JobFinish(ComponentJobQueueData _componentJobQueueData, EntityJob _entityJob)
    {
        SetProgress(0);
        Close();
    }

    private void JobBegin(ComponentJobQueueData _componentJobQueueData, EntityJob _entityJob)
    {
        // With no current job, max and the display stay as they were.
        if (_entityJob == null)
            return;
        SetMax(_entityJob.Length);
        JobUpdate(_componentJobQueueData, _entityJob);
    }

    private void JobUpdate(ComponentJobQueueData _componentJobQueueData, EntityJob _entityJob)
    {
        SetProgress(_entityJob.Timer);
    }

    private void SpeedUp()
    {
        if (CanSpeedUp())
        {
            jobData.DoCurrentJob();
            DeliveryStation.Instance.SpeedUp();
        }
        else
        {
            UIBank.ShowGem(StatisticTag.RECIPE_SPEEDUP);
        }
    }

    private bool CanSpeedUp()
    {
        var price = Mimenia.SDK.Player.Current.Quests.DeliverySpeedUpPrice;
        // The gems are taken through RemoveItem, and its result decides between finishing the job
        // and opening the gem bank.
        if (Mimenia.SDK.Player.Current.Items.RemoveItem(Mimenia.SDK.Player.Current.Items.Gems, price,
            DeliveryStation.Instance.car.gameObject, StatisticTag.RECIPE_SPEEDUP))
        {
            return true;
        }
        return false;
    }

    public override bool Open(EntityBase _entity)
    {
        if (_entity == null)
            return false;
        var jobData = _entity.GetData<ComponentJobQueueData>();
        if (jobData == null)
        {
            Debug.Log("Trying to init UIProgressInterface with null data");
            return false;
        }
        // Subscribes before base.Open. Returns false without opening when the entity or its job
        // queue is missing.
        Subscribe(jobData);

        priceText.text = Mimenia.SDK.Player.Current.Quests.DeliverySpeedUpPrice.ToString();

        return base.Open(_entity);
    }

    public override void OnClose()
    {
        speedUpButton.onClick.RemoveAllListeners();
        Unsubscribe();
    }

    public override void OnOpen()
    {
        speedUpButton.onClick.AddListener(SpeedUp);
    }
}
