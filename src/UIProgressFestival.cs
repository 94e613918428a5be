/*
 * Festival countdown window showing the bonus percent, the time a speed-up adds and its gem price.
 * Open opens the window, then Init binds to the entity's job queue, so update events refresh the
 * timer and the finish event closes the window. Speed-up, bound once in Awake, pays gems, ends the
 * running job and queues a longer one.
 */
using DG.Tweening;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Plugins;
using Mimenia.SDK.Tools;
using UnityEngine;
using UnityEngine.UI;

public class UIProgressFestival : WindowBase
{
    [SerializeField] private Button speedUpButton;
    [SerializeField] private Button closeButton;
    [SerializeField] private Text speedUpPriceText;
    [SerializeField] private Text bonusText;
    [SerializeField] private Text addedTimeText;

    [SerializeField] private Text timeText;

    private ComponentJobQueueData jobData;

    /// <summary>
    /// Set in Awake to the last instance that woke.
    /// </summary>
    public static UIProgressFestival Instance;

    public void Init(EntityBase entityBase)
    {
        Init(entityBase.GetData<ComponentJobQueueData>());
    }

    public void Init(ComponentJobQueueData _jobData)
    {
        if (_jobData == null)
        {
            Debug.Log("Trying to init UIProgressInterface with null data");
            return;
        }

        // Shows the multiplier as a percent gain: a multiplier of 1.5 gives "+ 50%".
        bonusText.text = "+ " + (CBQuestManager.currentFestivalMultiplier - 1) * 100 + "%";
        addedTimeText.text = "+ " + Mimenia.SDK.Player.Current.Quests.addedFestivalTime.SecToTime();

        speedUpPriceText.text = Mimenia.SDK.Player.Current.Quests.FestivalSpeedUp.ToString();

        jobData = _jobData;
        jobData.OnProduceFinish += JobFinish;
        jobData.OnProduceUpdate += OnUpdate;
        OnUpdate(jobData, jobData.GetCurrentJob());
    }

    public void SetProgress(int _seconds)
    {
        timeText.text = _seconds.SecToTime();
    }

    private void OnUpdate(ComponentJobQueueData _componentJobQueueData, EntityJob _entityJob)
    {
        if (_entityJob != null) SetProgress(_entityJob.Timer);
    }

    private void JobFinish(ComponentJobQueueData _componentJobQueueData, EntityJob _entityJob)
    {
        Close();
    }

    private bool CanSpeedUp()
    {
        var price = Mimenia.SDK.Player.Current.Quests.FestivalSpeedUp;
        if (Mimenia.SDK.Player.Current.Items.RemoveItem(Mimenia.SDK.Player.Current.Items.Gems, price,
            Festival.Instance.ViewGameObject, StatisticTag.RECIPE_SPEEDUP))
        {
            return true;
        }
        return false;
    }

    private void SpeedUp()
    {
        if (CanSpeedUp())
        {
            // The timer is read before DoCurrentJob ends the job, and the new job carries it over:
            // 120 s left plus 600 s added queues a 720 s job.
            var t = jobData.GetCurrentJob().Timer;
            jobData.DoCurrentJob();
            jobData.AddJob(Mimenia.SDK.Player.Current.Quests.addedFestivalTime + t);
        }
        else
        {
            // Failure opens the gem bank tagged RECIPE rather than RECIPE_SPEEDUP.
            UIBank.ShowGem(StatisticTag.RECIPE);
        }
    }

    public override void OnClose()
    {
        // Init returns before setting jobData for an entity without a job queue.
        if (jobData != null)
        {
            jobData.OnProduceFinish -= JobFinish;
            jobData.OnProduceUpdate -= OnUpdate;
        }
        closeButton.onClick.RemoveAllListeners();
        // Deactivates the object after unbinding the close button; the speed-up listener from
        // Awake stays bound.
        gameObject.SetActive(false);
    }

    public override void OnOpen()
    {
        closeButton.onClick.AddListener(() => { Close(); });
    }

    public override bool Open(EntityBase _entity)
    {
        // Opens first and stops if that fails, so Init binds events only on a window that opened.
        if (!Open())
            return false;

        Init(_entity);
        return true;
    }


    protected override void Awake()
    {
        Instance = this;
        speedUpButton.onClick.AddListener(SpeedUp);
    }
}
