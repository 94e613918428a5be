/*
 * Progress window for any entity's job queue, offering a single speed-up paid at its price and a
 * mass speed-up unlocked by a reward video. Open subscribes to the queue, so its events update the
 * timer, slider and price, and the finish event closes the window. OnOpen gathers entities with
 * running jobs under a gem cap, shows the mass panel and lights those entities up. OnClose
 * despawns the effects, unbinds the buttons and drops the subscription. A successful single
 * speed-up moves selection to another entity that has work.
 */
using System.Collections.Generic;
using DG.Tweening;
using Mimenia.SDK;
using Mimenia.SDK.DebugTools;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Plugins;
using Mimenia.SDK.Tools;
using UnityEngine;
using UnityEngine.UI;

public class UIProgressInterface : WindowBase
{
    [SerializeField] private Button speedUpButton;
    [SerializeField] private Text titleText;

    [SerializeField] private Text timeText;
    [SerializeField] private Text priceText;

    [SerializeField] private MainSlider slider;

    [SerializeField]
    [Header("Mass speedup")]
    private RectTransform massSpeedupPanel;

    [SerializeField] private Image massSpeedupIcon;
    [SerializeField] private Text massSpeedupCount;
    [SerializeField] private Button videoSpeedUpButton;
    [SerializeField]
    [Header("Mass speedup Options")]
    private string massSpeedupEffect = "castSuccess";
    [SerializeField] private string lightupEffect = "lightup";
    /// <summary>
    /// Caps the summed speed-up prices when mass speed-up entities are gathered. The check runs
    /// before each add, so the total can exceed the cap.
    /// </summary>
    [SerializeField]
    [Tooltip("Максимум рубинов, необходимых для ускорения сущностей, попавших в массовое ускорения")] private int maxGemSpeedup = 50;

    private ComponentJobQueueData jobData;
    private int max = 60;
    /// <summary>
    /// Filled on each OnOpen, and read later by the video callback and the light-up effects.
    /// </summary>
    private List<EntityBase> massSpeedUpEntities = new List<EntityBase>();
    /// <summary>
    /// Spawned light-up effects, returned to the particles pool on close.
    /// </summary>
    private List<Transform> effecList = new List<Transform>();

    public void SetMax(int _max)
    {
        max = _max;
    }

    public void SetProgress(int _seconds)
    {
        timeText.text = _seconds.SecToTime();
        // Fill is elapsed time over total: max 60 with 15 s left gives 0.75. The price is
        // recomputed from the current job on each tick.
        slider.value = (float) (max - _seconds) / max;
        if (jobData != null)
        {
            priceText.text = GamePricing.SpeedUpPrice(jobData.GetCurrentJob()).ToString();
        }
    }

    public void Subscribe(ComponentJobQueueData _jobData)
    {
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
        if (!CanSpeedUp())
        {
            UIBank.ShowGem(StatisticTag.RECIPE_SPEEDUP);
        }
    }

    public bool CanSpeedUp()
    {
        // Nothing to speed up counts as success, so SpeedUp shows no gem bank.
        if (jobData == null || jobData.Entity == null || !jobData.GotJob())
            return true;
        var prev = jobData.Entity;
        // The next entity by category is looked up before jobData.SpeedUp changes the queue.
        var next = _ComponentJobQueueDataHelper.GetNextByCategory(prev, true);
        if (!jobData.SpeedUp())
            return false;
        if (prev is EntityBuilder)
        {
            // A builder with a finalize price is reselected to show that step. Otherwise selection
            // jumps to another builder with a running job, and if there is none, nothing is
            // selected.
            if ((prev as EntityBuilder).Pack.FinalizePrice != null && (prev as EntityBuilder).Pack.FinalizePrice.Count > 0)
            {
                prev.GetData<ComponentMapObjectData>().OnObjectSelect();
            }
            else
            {
                next = Mimenia.SDK.Player.Current.Entities.GetEntities<EntityBuilder>()
                    .Find(x =>
                        x != prev && x.GetData<ComponentJobQueueData>() != null &&
                        x.GetData<ComponentJobQueueData>().GotJob());
                if (next != null)
                    next.GetData<ComponentMapObjectData>().OnObjectSelect();
            }

        }
        else if (next != null)
        {
            // Non-builders move selection to the next entity of the category, if there is one.
            next.GetData<ComponentMapObjectData>().OnObjectSelect();
        }
        return true;
    }

    private void MassSpeedUp()
    {
        AdsMimenia.ShowRewardVideo(isOk =>
        {
            if (isOk)
            {
                // Jobs finish after a 0.1 s delay, while the window closes right away.
                GUIManager.Instance.CallTimeout(() =>
                {
                    foreach (var ent in massSpeedUpEntities)
                    {
                        var jobData = ent.GetData<ComponentJobQueueData>();
                        jobData.DoCurrentJob();
                        var effect = ClickerObjectBase.PlayPuff(ent.ViewObjectPosition, massSpeedupEffect);
                        var mapData = ent.GetData<ComponentMapObjectData>();
                        // Scales the puff to the entity's map size, or to unit scale when there is
                        // no map data.
                        effect.transform.localScale = mapData != null ? mapData.MapSize : Vector3.one;
                    }
                }, 0.1f);
                Close();
            }
            else
            {
                // A skipped or failed video shows a floating notice and closes without speeding
                // anything up.
                SoaringText.instance.Init(Language.Get("ads_skipped"));
                Close();
            }

        });
    }

    private void RefreshMassSpeedUpEntities()
    {
        massSpeedUpEntities.Clear();
        int sum = 0;
        foreach (var ent in Mimenia.SDK.Player.Current.Entities.GetEntities())
        {
            var jobData = ent.GetData<ComponentJobQueueData>();
            // Example with a cap of 50 and prices 30, 15, 20: the sums at each check are 0, 30 and
            // 45, so all three join and the total reaches 65; later entities are skipped.
            if (jobData != null && jobData.GotJob() && sum <= maxGemSpeedup)
            {
                massSpeedUpEntities.Add(ent);
                sum += GamePricing.SpeedUpPrice(jobData.GetCurrentJob());
            }
        }
    }

    private void LightUpMassSpeedUp()
    {
        SpawnPool pool = PoolManager.Pools["particles"];

        foreach (var ent in massSpeedUpEntities)
        {
            var effect = pool.Spawn(lightupEffect);
            var mapData = ent.GetData<ComponentMapObjectData>();
            effect.transform.position = ent.ViewObjectPosition;
            // Plays every child particle system, including inactive ones.
            foreach (ParticleSystem system in effect.GetComponentsInChildren<ParticleSystem>(true))
            {
                system.Play();
            }

            effect.transform.localScale = mapData != null ? mapData.MapSize : Vector3.one;
            effecList.Add(effect);
        }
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
        Subscribe(jobData);
        // The title is the entity's data name passed through CapitalLocalize.
        titleText.text =_entity.EntityData.name.CapitalLocalize();

        return base.Open(_entity);
    }

    public override void OnClose()
    {
        speedUpButton.onClick.RemoveAllListeners();
        videoSpeedUpButton.onClick.RemoveAllListeners();
        SpawnPool pool = PoolManager.Pools["particles"];
        foreach (var item in effecList)
        {
            pool.Despawn(item);
        }
        effecList.Clear();

        Unsubscribe();
    }

    public override void OnOpen()
    {
        speedUpButton.onClick.AddListener(SpeedUp);
        RefreshMassSpeedUpEntities();

        // The panel needs more than one entity and a ready video, while the light-up needs only
        // the video. The count shows as "x3" for three entities.
        massSpeedupPanel.gameObject.SetActive(massSpeedUpEntities.Count > 1 && AdsMimenia.RewardVideoReady());
        if (AdsMimenia.RewardVideoReady())
        {
            LightUpMassSpeedUp();
        }

        massSpeedupCount.text = "x" + massSpeedUpEntities.Count;
        videoSpeedUpButton.onClick.AddListener(MassSpeedUp);
    }
}
