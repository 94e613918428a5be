using System.Collections.Generic;
using System.Linq;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Plugins;
using UnityEngine;

/// <summary>
/// The delivery station on the map: its car quests, and the car, which is away while the station's
/// delivery job runs and brings the quest's rewards home when it ends.
/// </summary>
public class DeliveryStation : MonoBehaviour
{
    public static DeliveryStation Instance;

    public Transform car;
    [SerializeField] GameObject readySign;

    public List<CarQuestInfo> CarQuests => Player.Current.Quests.carQuests;
    static ComponentJobQueueData Jobs => Player.Current.Entities.GetEntities(EntityCategory.Delivery)[0].GetData<ComponentJobQueueData>();

    void Awake() => Instance = this;

    void Start()
    {
        Jobs.OnProduceFinish += (jobs, job) => CarBack();
        car.gameObject.SetActive(Player.Current.Quests.ActiveCarQuest == null);
        CheckQuestReady();
    }

    /// <summary>Shows the ready sign while a quest that isn't deleted can be sent.</summary>
    public void CheckQuestReady() => readySign.SetActive(CarQuests.Any(q => q.deletedUntil == 0 && q.IsReady()));

    /// <summary>Sends the car out with the active car quest.</summary>
    public void StartQuest()
    {
        Jobs.AddJob(GameData.Current.deliveryTime);
        car.gameObject.SetActive(false);
    }

    public void SpeedUp() => car.gameObject.SetActive(true);

    void CarBack()
    {
        var quest = Player.Current.Quests.ActiveCarQuest;
        if (quest == null) return;
        Player.Current.Quests.ActiveCarQuest = null;
        var items = Player.Current.Items;
        items.AddItem(items.Coins.id, quest.GetCoinReward(), StatisticTag.on_quest_take);
        items.AddItem(items.Experience.id, quest.GetExpReward(), StatisticTag.on_quest_take);
        SpeedUp();
    }
}
