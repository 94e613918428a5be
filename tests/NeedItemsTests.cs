/*
 * Tests the windows that ask for missing items. A short payment lists only the items still
 * lacking, lets each be bought for gems, and pays once all are held; closing it short fails the
 * payment. UIInfo runs a button's action on close and queues a second info until the first closes.
 * Repair, tame, quest-need, plain-need and gift windows show their titles and item rows. The
 * player starts with 3 of item 11, 1 of item 12 and 40 gems.
 */
using System.Collections.Generic;
using Mimenia.SDK;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using Xunit;

public class NeedItemsTests : SceneTest
{
    [Fact]
    public void ShortPaymentListsTheMissingItemsAndGoesThroughOnceBought()
    {
        Load();
        int paid = 0;
        // Item 11 is covered (3 ≥ 2), so only item 12 is listed at 1/3 and the second row stays
        // hidden. OK does nothing while short.
        Payment.Pay(new List<Item> { new Item(11, 2), new Item(12, 3) }, StatisticTag.RECIPE, () => paid++, null, null);
        Assert.True(Opened<UIDefaultNeedItem>());
        Assert.Equal("1/3", Text("UIDefaultNeedItem/itemsList/0/countText"));
        Assert.False(Shown("UIDefaultNeedItem/itemsList/1"));
        Run("click UIDefaultNeedItem/okButton");
        Assert.True(Opened<UIDefaultNeedItem>());
        // Buying the missing 2 of item 12 costs 4 gems (40 → 36) and fills the row to 3/3. OK then
        // pays 3 of item 12 and 2 of item 11 and runs the callback once.
        Run("click UIDefaultNeedItem/itemsList/0/buyButton");
        Assert.Equal(36, Count(1));
        Assert.Equal("3/3", Text("UIDefaultNeedItem/itemsList/0/countText"));
        Run("click UIDefaultNeedItem/okButton");
        Assert.Equal(1, paid);
        Assert.Equal(0, Count(12));
        Assert.Equal(1, Count(11));
        Assert.False(Opened<UIDefaultNeedItem>());
    }

    [Fact]
    public void ClosingTheNeedWindowShortFailsThePayment()
    {
        Load();
        int failed = 0;
        // Closing short runs the fail callback once and leaves the 1 held item 12 in place.
        Payment.Pay(new Item(12, 3), StatisticTag.RECIPE, null, () => failed++, null);
        Run("click UIDefaultNeedItem/closeButton");
        Assert.Equal(1, failed);
        Assert.Equal(1, Count(12));
    }

    [Fact]
    public void InfoButtonMarkedCallOnCloseRunsOnceOnCloseAndNotAfterAPress()
    {
        Load();
        int calls = 0;
        // Closing the window runs the action once. Pressing the button runs it once more and
        // closes, for two calls in all.
        var button = new UIInfo.ButtonInfo("Ok", () => calls++, UIInfo.ButtonType.Blue, true);
        UIInfo.Show("Title", "Text", new List<Item> { new Item(11, 4) }, button);
        Assert.Equal("Ok", Text("UIInfo/Buttons/0/Text"));
        Assert.Equal("4", Text("UIInfo/itemsList/0/countText"));
        Run("click UIInfo/closeButton");
        Assert.Equal(1, calls);
        UIInfo.Show("Title", "Text", button);
        Run("click UIInfo/Buttons/0/Button");
        Assert.Equal(2, calls);
        Assert.False(Opened<UIInfo>());
    }

    [Fact]
    public void QueuedInfoLeavesTheOpenOneAsItIsAndShowsOnceItCloses()
    {
        Load();
        UIInfo.Show("First", "Text", new UIInfo.ButtonInfo("Ok"));
        // The queued info does not replace the open one and appears only after that one closes.
        UIInfo.ShowQueued("Second", "Text", new UIInfo.ButtonInfo("Ok"));
        Assert.Equal("First", Text("UIInfo/TitleText"));
        Run("click UIInfo/closeButton");
        Assert.True(Opened<UIInfo>());
        Assert.Equal("Second", Text("UIInfo/TitleText"));
    }

    [Fact]
    public void RepairOkRunsItsActionBeforeClosing()
    {
        Load();
        bool openWhenRun = false;
        // The action records whether the window is still open while it runs.
        UIRepairShip.Show(new List<Item> { new Item(11, 1) }, () => openWhenRun = Opened<UIRepairShip>(), StatisticTag.RECIPE, null);
        Assert.Equal("Repair the airship", Text("UIRepairShip/titleText"));
        Run("click UIRepairShip/okButton");
        Assert.True(openWhenRun);
        Assert.False(Opened<UIRepairShip>());
    }

    [Theory]
    [InlineData(typeof(UIRepairDelivery), "Repair the station")]
    [InlineData(typeof(UIRepairFestival), "Repair the stage")]
    [InlineData(typeof(UIRepairRailway), "Repair the railway")]
    [InlineData(typeof(UITamePets), null)]
    [InlineData(typeof(UINeedQuestItem), null)]
    public void NeedWindowsOpenWithTheirTitlesAndRows(System.Type type, string title)
    {
        Load();
        // Finds the need window of this exact type among all windows, inactive ones included.
        // SetItems opens it showing 1/2, since one of the two needed item 12 is held.
        var window = (UINeedBuyItem)System.Array.Find(Mimenia.SDK.GUI.GUIManager.Instance.GetComponentsInChildren<UINeedBuyItem>(true), w => w.GetType() == type);
        window.SetItems(new List<Item> { new Item(12, 2) }, StatisticTag.RECIPE, null);
        Assert.True(window.IsOpened);
        Assert.Equal("1/2", Text(type.Name + "/itemsList/0/countText"));
        if (title != null) Assert.Equal(title, Text(type.Name + "/titleText"));
    }

    [Fact]
    public void PlainNeedWindowsListIdsAndCountsAndClose()
    {
        Load();
        UINeedItem.Show(new List<Item> { new Item(13, 5) }, "Need", StatisticTag.RECIPE, null);
        Assert.Equal("5", Text("UINeedItem/itemsList/0/countText"));
        Run("click UINeedItem/okButton");
        Assert.False(Opened<UINeedItem>());
        var resources = Window<UINeedResourcesInterface>();
        resources.Open();
        // Set shows the price and the needed count alone. Set with a null list closes the window.
        resources.Set(new List<Item> { new Item(13, 2) }, 7, StatisticTag.RECIPE, null);
        Assert.Equal("7", Text("UINeedResourcesInterface/priceText"));
        Assert.Equal("2", Text("UINeedResourcesInterface/itemsList/0/countText"));
        resources.Set(null, 0, StatisticTag.RECIPE, null);
        Assert.False(resources.IsOpened);
    }

    [Fact]
    public void GiftWindowListsTheGifts()
    {
        Load();
        // Each gift's count shows in list order.
        UIGiftInterface.Show(new List<Item> { new Item(2, 50), new Item(12, 2) });
        Assert.Equal("50", Text("UIGiftInterface/items/0/countText"));
        Assert.Equal("2", Text("UIGiftInterface/items/1/countText"));
    }
}
