/*
 * Tests the delivery station's quest window and car trip. Sending a ready quest takes its items,
 * makes it the active quest, refills its slot, starts a 120 s job and hides the car. Sending short
 * of items opens the need window and changes nothing. Deleting a quest hides it for five minutes.
 * The car's return pays its rewards once, and a speed-up costs a fixed 5 gems or opens the bank
 * when gems run short.
 */
using System.Reflection;
using Mimenia.SDK.Entities;
using Xunit;

public class DeliveryTests : SceneTest
{
    /// <summary>
    /// Job queue of the first Delivery entity. The tests use it to see whether a trip is running
    /// and how much time it has left.
    /// </summary>
    static ComponentJobQueueData StationJobs => Me.Entities.GetEntities(EntityCategory.Delivery)[0].GetData<ComponentJobQueueData>();

    [Fact]
    public void StationListsItsQuestsAndSelectsTheFirstReadyOne()
    {
        // Item 11 set to 0 leaves the first quest unfillable while 2 of item 12 fill the second,
        // so the window preselects the second quest and shows 2/2.
        Load(p => { p["items"]["counts"]["11"] = 0; p["items"]["counts"]["12"] = 2; });
        Run("tap station");
        Assert.Equal("1. Bread for the market", Text("UICarQuests/CarQuestItems/0/QuestName"));
        Assert.Equal("2. Milk for the school", Text("UICarQuests/QuestText"));
        Assert.Equal("50", Text("UICarQuests/CoinsText"));
        Assert.Equal("2/2", Text("UICarQuests/QuestItems/0/countText"));
        // Clicking the first row switches the selection to quest 1. After 3 s the delivery guy's
        // animator is back in its idle state.
        Run("click UICarQuests/CarQuestItems/0");
        Assert.Equal("1", Text("UICarQuests/QuestNumber"));
        Wait(3);
        Assert.Equal("idle", Program.Find("UICarQuests/deliveryGuy").GetComponent<UnityEngine.Animator>().state);
    }

    [Fact]
    public void SendPaysRefillsTheSlotAndSendsTheCar()
    {
        // Two of item 11 make the first quest ready, and sending takes both, dropping the count to
        // 0.
        Load(p => p["items"]["counts"]["11"] = 2);
        Run("tap station");
        var sent = Window<UICarQuests>().SelectedQuest.QuestInfo;
        Run("click UICarQuests/SendButton");
        Assert.Equal(0, Count(11));
        Assert.Same(sent, Me.Quests.ActiveCarQuest);
        Assert.DoesNotContain(sent, Me.Quests.carQuests);
        Assert.Equal("car_bread", Me.Quests.carQuests[0].name);
        // The station's job runs 120 s for this quest.
        Assert.Equal(120, StationJobs.GetCurrentJob().Timer);
        Assert.False(DeliveryStation.Instance.car.gameObject.activeSelf);
        Assert.False(Opened<UICarQuests>());
        Assert.DoesNotContain(DeliveryStation.Instance.GetComponentsInChildren<UnityEngine.Transform>(), t => t.name == "readySign");
    }

    [Fact]
    public void SendShortOfItemsChangesNothing()
    {
        Load();
        Run("tap station");
        // On the default load the second quest needs more of item 12 than the 1 held. Send
        // therefore opens the need window, and closing it leaves no active quest, no job and the
        // item count unchanged.
        Run("click UICarQuests/CarQuestItems/1");
        Run("click UICarQuests/SendButton");
        Assert.True(Opened<UIDefaultNeedItem>());
        Run("click UIDefaultNeedItem/closeButton");
        Assert.Null(Me.Quests.ActiveCarQuest);
        Assert.False(StationJobs.GotJob());
        Assert.Equal(1, Count(12));
    }

    [Fact]
    public void DeletedQuestReturnsAfterItsCountdownAndTheActiveOneStays()
    {
        Load();
        Run("tap station");
        // With the first quest marked active, Delete on it does nothing and deletedUntil stays 0.
        Me.Quests.ActiveCarQuest = Me.Quests.carQuests[0];
        Run("click UICarQuests/DeleteButton");
        Assert.Equal(0, Me.Quests.carQuests[0].deletedUntil);
        Run("click UICarQuests/CarQuestItems/1");
        Run("click UICarQuests/DeleteButton");
        // Deleting the second quest shows a 5m 0s countdown and hides the quest details. After 301
        // s its deletedUntil is back to 0 and its deleted mark is gone.
        Assert.Equal("5m 0s", Text("UICarQuests/deliveryTimer/timeText"));
        Assert.False(Shown("UICarQuests/QuestInfo"));
        Wait(301);
        Assert.Equal(0, Me.Quests.carQuests[1].deletedUntil);
        Assert.False(Shown("UICarQuests/CarQuestItems/1/deletedMark"));
        Run("close UICarQuests");
        Run("tap station");
        Run("close UICarQuests");
        // After the window is reopened and closed, the private OnQuestEnabled event holds no
        // handlers.
        Assert.Null(typeof(Mimenia.SDK.PlayerQuests).GetField("OnQuestEnabled", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Me.Quests));
    }

    [Fact]
    public void CarReturnPaysTheRewardsOnceAndSpeedUpTakesTheFixedPrice()
    {
        Load();
        Run("tap station");
        Run("click UICarQuests/SendButton");
        Run("tap station");
        // Speed-up price is 5 gems. After 20 s of the 120 s job, 100 s remain and show as 1m 40s.
        Assert.Equal("5", Text("UIProgressDelivery/priceText"));
        Wait(20);
        Assert.Equal("1m 40s", Text("UIProgressDelivery/timeText"));
        Run("click UIProgressDelivery/speedUpButton");
        // Gems go 40 − 5 = 35, and the rewards raise coins from 800 to 860 and experience from 165
        // to 171.
        Assert.Equal(35, Count(1));
        Assert.Equal(860, Count(2));
        Assert.Equal(171, Count(3));
        Assert.True(DeliveryStation.Instance.car.gameObject.activeSelf);
        Assert.False(Opened<UIProgressDelivery>());
        // Another job finishing pays nothing more, so coins stay at 860.
        StationJobs.AddJob(1);
        Wait(1);
        Assert.Equal(860, Count(2));
    }

    [Fact]
    public void DeliverySpeedUpShortOfGemsOpensTheBank()
    {
        // With 4 gems, one below the 5 price, the speed-up opens the bank and the job keeps
        // running.
        Load(p => p["items"]["counts"]["1"] = 4);
        Run("tap station");
        Run("click UICarQuests/SendButton");
        Run("tap station");
        Run("click UIProgressDelivery/speedUpButton");
        Assert.True(Opened<UIBank>() && StationJobs.GotJob());
    }
}
