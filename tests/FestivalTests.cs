/*
 * Tests the festival progress window, which shows the bonus, the added time, the speed-up price
 * and the time left. It closes on its own when the festival's job ends, and it closes when opened
 * for an entity that has no job queue.
 */
using Mimenia.SDK.Entities;
using Xunit;

public class FestivalTests : SceneTest
{
    static ComponentJobQueueData Jobs => Festival.Instance.GetData<ComponentJobQueueData>();

    /// <summary>
    /// With 40 gems the 10-gem price is paid (40 → 30), and the single job's timer becomes 120 s
    /// added plus the 30 s left, i.e. 150. With 9 gems nothing is paid, the timer stays 30 and the
    /// bank opens.
    /// </summary>
    [Theory]
    [InlineData(40, 30, 150)]
    [InlineData(9, 9, 30)]
    public void SpeedUpAddsTheTimeLeftToANewFestivalForItsPrice(int gems, int gemsAfter, int timer)
    {
        Load(p => { p["items"]["counts"]["1"] = gems; Entity(p, "festival")["queue"]["jobs"][0]["timer"] = 30; });
        Run("tap festival");
        Assert.Equal("+ 50%", Text("UIProgressFestival/bonusText"));
        Assert.Equal("+ 2m 0s", Text("UIProgressFestival/addedTimeText"));
        Assert.Equal("10", Text("UIProgressFestival/speedUpPriceText"));
        Assert.Equal("30s", Text("UIProgressFestival/timeText"));
        Run("click UIProgressFestival/speedUpButton");
        Assert.Equal(gemsAfter, Count(1));
        Assert.Single(Jobs.GetJobs());
        Assert.Equal(timer, Jobs.GetCurrentJob().Timer);
        Assert.Equal(gems == 9, Opened<UIBank>());
    }

    [Fact]
    public void WindowClosesWhenTheFestivalEnds()
    {
        // A 3 s job shows "1s" after 2 s, and the window is gone once the job reaches zero.
        Load(p => Entity(p, "festival")["queue"]["jobs"][0]["timer"] = 3);
        Run("tap festival");
        Wait(2);
        Assert.Equal("1s", Text("UIProgressFestival/timeText"));
        Wait(1);
        Assert.False(Opened<UIProgressFestival>());
    }

    [Fact]
    public void WindowOpenedForAnEntityWithoutAQueueCloses()
    {
        Load();
        // The Stone entity has no job queue.
        Window<UIProgressFestival>().Open(Me.Entities.GetEntity("Stone"));
        Run("close UIProgressFestival");
        Assert.False(Opened<UIProgressFestival>());
    }
}
