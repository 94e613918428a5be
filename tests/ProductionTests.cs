/*
 * Drives the loaded example scene through text commands, simulated time and item counts to check
 * production queues: timers counting down with their update, finish and begin events, the factory
 * and progress windows, speed-ups paid in item 1 or by an ad, buying queue slots, and the window
 * each entity kind opens on tap. Each test starts from Load, which rebuilds the scene from the
 * sample save, edited first when a lambda is given. Expected numbers come from that save, such as
 * the bakery's first job with 25 seconds left and a count of 3 for item 11.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Plugins;
using Xunit;

public class ProductionTests : SceneTest
{
    /// <summary>
    /// Returns the job queue component of the current player's entity with this id; tests call it
    /// again after actions instead of keeping a result across a Load.
    /// </summary>
    static ComponentJobQueueData Jobs(string id) => Me.Entities.list.Find(x => x.id == id).GetData<ComponentJobQueueData>();

    [Fact]
    public void QueueCountsDownFinishesAndBeginsTheNextInOrder()
    {
        Load();
        var events = new List<string>();
        var jobs = Jobs("bakery");
        // Handlers are attached after Load and before any Wait, so the list records every tick
        // from the first second on.
        jobs.OnProduceUpdate += (q, j) => events.Add("update " + j.Timer);
        jobs.OnProduceFinish += (q, j) => events.Add("finish " + j.Length);
        jobs.OnProduceBegin += (q, j) => events.Add("begin " + j.Timer);
        Wait(2);
        // The first job starts at 25 seconds, so two seconds give updates 24 and 23.
        Assert.Equal(new[] { "update 24", "update 23" }, events);
        Wait(23);
        // Updates 24 down to 1 fill indices 0 to 23, so index 23 holds the last update, followed
        // by the finished job's length and the next job starting at its full 60 seconds; the
        // finish takes item 11 from 3 to 4.
        Assert.Equal(new[] { "update 1", "finish 60", "begin 60" }, events.GetRange(23, 3));
        Assert.Equal(4, Count(11));
    }

    [Fact]
    public void FactoryTapShowsTheQueueAndSpeedUpPaysAndRefreshes()
    {
        Load();
        Run("tap bakery");
        Assert.Equal("bakery", Text("UIFactory/taskPanel/titleText"));
        Assert.Equal("25s", Text("UIFactory/taskPanel/TimerText"));
        Assert.Contains("UIFactory/taskPanel/SlotItemsList/0/icon [bread]", Program.Screen());
        Assert.True(Shown("UIFactory/taskPanel/SlotItemsList/1"));
        Wait(5);
        // Five seconds take the shown 25s to 20s.
        Assert.Equal("20s", Text("UIFactory/taskPanel/TimerText"));
        Run("click UIFactory/taskPanel/SpeedUpButton");
        // The speed-up costs 1 of item 1 (40 to 39) and completes the running job at once, so the
        // timer shows the next job's full minute and slot 0 no longer shows the bread icon.
        Assert.Equal(39, Count(1));
        Assert.Equal(4, Count(11));
        Assert.Equal("1m 0s", Text("UIFactory/taskPanel/TimerText"));
        Assert.DoesNotContain("UIFactory/taskPanel/SlotItemsList/0/icon [bread]", Program.Screen());
    }

    [Fact]
    public void SpeedUpShortOfGemsOpensTheBankAndChangesNothing()
    {
        // Zero of item 1 leaves nothing to pay the speed-up with.
        Load(p => p["items"]["counts"]["1"] = 0);
        Run("tap bakery");
        Run("click UIFactory/taskPanel/SpeedUpButton");
        Assert.True(Opened<UIBank>());
        // Both jobs stay queued and item 11 stays at 3.
        Assert.Equal(2, Jobs("bakery").GetJobs().Count);
        Assert.Equal(3, Count(11));
    }

    [Theory]
    [InlineData(3, 40, 4, 35, true)]
    [InlineData(3, 4, 3, 4, true)]
    [InlineData(5, 40, 5, 40, false)]
    public void BuySlotPaysForOneMoreWhileTheNextHasAPrice(int slots, int gems, int slotsAfter, int gemsAfter, bool row)
    {
        Load(p => { Entity(p, "bakery")["queue"]["slots"] = slots; p["items"]["counts"]["1"] = gems; });
        Run("tap bakery");
        Assert.Equal(row, Shown($"UIFactory/taskPanel/SlotItemsList/{slots + 1}/buyButton"));
        if (row) Run($"click UIFactory/taskPanel/SlotItemsList/{slots + 1}/buyButton");
        Assert.Equal(slotsAfter, Jobs("bakery").GetQueueSlots());
        Assert.Equal(gemsAfter, Count(1));
        // Only the row that cannot afford the slot opens the bank.
        Assert.Equal(gems == 4, Opened<UIBank>());
    }

    [Fact]
    public void AdSpeedUpFinishesAQueueOfFour()
    {
        // Replaces the bakery queue with four identical 60-second jobs of item 11.
        Load(p => Entity(p, "bakery")["queue"]["jobs"] = JsonNode.Parse("[" + string.Join(",", Enumerable.Repeat("{\"item\":11,\"length\":60,\"timer\":60}", 4)) + "]"));
        Run("tap bakery");
        Run("click UIFactory/taskPanel/AdsSpeedUpButton");
        Assert.Empty(Jobs("bakery").GetJobs());
        // All four finish at once, raising item 11 from 3 to 7, and the factory window closes.
        Assert.Equal(7, Count(11));
        Assert.False(Opened<UIFactory>());
    }

    [Fact]
    public void SkippedAdShowsANoticeAndCloses()
    {
        Load();
        // The flag is static and outlives the test, so the finally resets it even if a command
        // throws.
        Mimenia.SDK.Plugins.AdsMimenia.skipped = true;
        try
        {
            Run("tap bakery");
            Run("click UIFactory/taskPanel/AdsSpeedUpButton");
        }
        finally { Mimenia.SDK.Plugins.AdsMimenia.skipped = false; }
        Assert.Equal("The video was skipped", Text("SoaringText/text"));
        // Skipping grants nothing: both jobs remain.
        Assert.Equal(2, Jobs("bakery").GetJobs().Count);
        Assert.False(Opened<UIFactory>());
    }

    [Theory]
    [InlineData("station", typeof(UICarQuests))]
    [InlineData("port", typeof(UIOrdersInterface))]
    [InlineData("festival", typeof(UIProgressFestival))]
    [InlineData("stone1", typeof(UIGarbageInterface))]
    [InlineData("sawmill", typeof(UIProgressInterface))]
    [InlineData("bakery", typeof(UIFactory))]
    public void TapOpensTheWindowOfTheEntitysKind(string id, System.Type window)
    {
        Load();
        Run("tap " + id);
        Assert.Contains($"[{window.Name}]", Program.Screen());
    }

    [Fact]
    public void ProgressWindowTicksAndSpeedUpSelectsTheNextOfTheCategory()
    {
        // Adds a second Sawmill entity whose single job has 100 seconds left.
        Load(p => Entities(p).Add(JsonNode.Parse("{\"id\":\"sawmill2\",\"name\":\"Sawmill\",\"queue\":{\"jobs\":[{\"item\":13,\"length\":600,\"timer\":100}]}}")));
        Run("tap sawmill");
        Assert.Equal("Sawmill", Text("UIProgressInterface/titleText"));
        // 7m 10s is 430 seconds left; after 10 seconds the price shown is 7.
        Assert.Equal("7m 10s", Text("UIProgressInterface/timeText"));
        Wait(10);
        Assert.Equal("7m 0s", Text("UIProgressInterface/timeText"));
        Assert.Equal("7", Text("UIProgressInterface/priceText"));
        Run("click UIProgressInterface/speedUpButton");
        // Paying 7 of item 1 takes 40 to 33 and the window moves to sawmill2, whose 100 seconds
        // less the 10 waited show as 1m 30s; once those run out the window closes.
        Assert.Equal(33, Count(1));
        Assert.Equal("1m 30s", Text("UIProgressInterface/timeText"));
        Wait(90);
        Assert.False(Opened<UIProgressInterface>());
    }

    [Theory]
    [InlineData(null, "house3")]
    [InlineData("[{\"id\":2,\"count\":100}]", null)]
    public void BuilderSpeedUpReselectsItselfWithAFinalizePriceElseAnotherBuilder(string finalize, string next)
    {
        Load(p =>
        {
            Entity(p, "house2")["pack"] = JsonNode.Parse("{\"finalizePrice\":" + (finalize ?? "null") + "}");
            Entities(p).Add(JsonNode.Parse("{\"$type\":\"builder\",\"id\":\"house3\",\"name\":\"House\",\"queue\":{\"jobs\":[{\"length\":60,\"timer\":60}]}}"));
        });
        Run("tap house2");
        Run("click UIProgressInterface/speedUpButton");
        Assert.Equal(next != null, Opened<UIProgressInterface>());
        if (next != null) Assert.Equal("1m 0s", Text("UIProgressInterface/timeText"));
    }

    [Fact]
    public void MassSpeedUpListsJobsUntilTheBudgetIsPassedAndFinishesThem()
    {
        // Sets the sawmill's first job to 3000 seconds left.
        Load(p => Entity(p, "sawmill")["queue"]["jobs"][0]["timer"] = 3000);
        Run("tap sawmill");
        Run("close UIProgressInterface");
        Run("tap sawmill");
        // The mass speed-up offers three jobs, and the window's private effecList, read by
        // reflection, holds one entry for each.
        Assert.Equal("x3", Text("UIProgressInterface/massSpeedupCount"));
        var effects = (System.Collections.IList)typeof(UIProgressInterface).GetField("effecList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Window<UIProgressInterface>());
        Assert.Equal(3, effects.Count);
        Run("click UIProgressInterface/videoSpeedUpButton");
        // After one frame the jobs of house2 and sawmill and one of bakery's two are done, while
        // festival keeps its job.
        Wait(UnityEngine.Time.deltaTime);
        Assert.False(Jobs("house2").GotJob() || Jobs("sawmill").GotJob());
        Assert.Single(Jobs("bakery").GetJobs());
        Assert.True(Jobs("festival").GotJob());
    }
}
