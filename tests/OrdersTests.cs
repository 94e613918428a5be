/*
 * Tests the port's order board. Tapping the port checks a level gate and collects the airship's
 * return reward. It reports the airship as busy while unavailable and otherwise opens the board.
 * Sending an order takes its items, makes it current and starts a 300 s trip, and rejecting an
 * order starts a ten-minute cooldown before a new order fills the slot.
 */
using Mimenia.SDK.Quests;
using Mimenia.SDK.Tools;
using Xunit;

public class OrdersTests : SceneTest
{
    static QuestManagerBoard Board => Me.BoardQuests;

    [Fact]
    public void PortOpensPastItsGatesInOrder()
    {
        // At level 3 the port shows the level-4 gate. At level 4 with ReturnTime already past, a
        // tap collects 100 coins (800 → 900) instead of opening the board.
        Load(p => { p["level"] = 3; p["boardQuests"]["current"] = 0; p["boardQuests"]["available"] = false; });
        Run("tap port");
        Assert.Equal("Reach level 4", Text("SoaringText/text"));
        SoaringText.instance.Hide();
        Me.level = 4;
        Board.ReturnTime = Clocks.time - 1;
        Run("tap port");
        Assert.Equal(900, Count(2));
        Assert.False(Opened<UIOrdersInterface>());
        Run("tap port");
        Assert.Equal("The airship is busy", Text("SoaringText/text"));
        Board.available = true;
        Run("tap port");
        Assert.True(Opened<UIOrdersInterface>());
        Assert.Equal(900, Count(2));
    }

    [Fact]
    public void BoardListsOrdersAndSendMakesTheOrderCurrent()
    {
        Load();
        Run("tap port");
        Wait(1);
        Assert.Equal("100", Text("UIOrdersInterface/orderList/0/rewardList/0/countText"));
        // The first order is preselected and shows 3 held against 2 needed.
        Assert.Equal("3/2", Text("UIOrdersInterface/detailPanel/needList/0/countText"));
        Run("click UIOrdersInterface/orderList/1");
        Assert.Equal("0/1", Text("UIOrdersInterface/detailPanel/needList/0/countText"));
        Run("click UIOrdersInterface/detailPanel/needList/0");
        Assert.Equal("Planks", Text("SoaringText/text"));
        Run("click UIOrdersInterface/orderList/0");
        Run("click UIOrdersInterface/detailPanel/sendButton");
        Assert.Equal(1, Count(11));
        Assert.Same(Board.ActiveQuests[0], Board.CurrentQuest);
        // The return time is set 300 s ahead, so a second later the timer reads 5m 0s or 4m 59s
        // depending on the tick.
        Assert.Equal(Clocks.time + 300, Board.ReturnTime);
        Assert.False(Opened<UIOrdersInterface>());
        Run("tap port");
        Wait(1);
        Assert.Contains(Text("UIOrdersInterface/detailPanel/timer/timeText"), new[] { "5m 0s", "4m 59s" });
        Run("click UIOrdersInterface/orderList/2");
        // While the airship is out, sending another order is refused. Send on the current order
        // costs 5 gems (40 → 35).
        Run("click UIOrdersInterface/detailPanel/sendButton");
        Assert.Equal("The airship is busy", Text("SoaringText/text"));
        Run("click UIOrdersInterface/orderList/0");
        Run("click UIOrdersInterface/detailPanel/sendButton");
        Assert.Equal(35, Count(1));
        Run("tap port");
        // These taps collect the 100 coins and advance next to 1.
        Run("tap port");
        Assert.Equal(900, Count(2));
        Assert.Equal(1, Board.next);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void RejectedOrderCoolsDownThenANewOrderTakesItsSlot(bool paid)
    {
        Load();
        Run("tap port");
        Wait(1);
        Run("click UIOrdersInterface/orderList/1");
        Run("click UIOrdersInterface/detailPanel/deleteButton");
        Wait(1);
        // Rejecting an order starts a 10-minute cooldown priced at 10 gems.
        Assert.Contains(Text("UIOrdersInterface/timerPanel/timeText"), new[] { "10m 0s", "9m 59s" });
        Assert.Equal("10", Text("UIOrdersInterface/timerPanel/priceText"));
        if (paid) Run("click UIOrdersInterface/timerPanel/speedUpButton");
        else Wait(600);
        // Either paying 10 gems (40 → 30) or waiting the full 600 s clears the cooldown, and the
        // slot then holds a new order needing item 11.
        Assert.Equal(paid ? 30 : 40, Count(1));
        Assert.Equal(0, Board.ActiveQuests[1].time);
        Assert.Equal(11, Board.ActiveQuests[1].tasks[0].itemID);
    }
}
