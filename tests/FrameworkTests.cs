/*
 * Tests shared pieces of the framework. Quitting writes item counts to the save file, and a window
 * refused by TryOpen stays inactive. Closing a window runs its close handler and then the actions
 * queued with CallInQueue. Payment takes items or opens the bank, and a port order cell keeps its
 * done state.
 */
using System.IO;
using System.Linq;
using Mimenia.SDK;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FrameworkTests : SceneTest
{
    [Fact]
    public void ExampleShowsTheCityAndQuitSaves()
    {
        Load();
        Assert.Contains("UIMainInterface/crystalCountText \"40\"", Program.Screen());
        // 40 + 5 gives 45 gems, which quitting writes to the save file under key "1".
        Me.Items.AddItem(1, 5, StatisticTag.on_open);
        Run("wait 5");
        Run("quit");
        Assert.Contains("\"1\": 45", File.ReadAllText(savePath));
    }

    [Fact]
    public void WindowOpensThroughTryOpenAndClosesThenRunsTheQueue()
    {
        Load(p => p["level"] = 2);
        var orders = Window<UIOrdersInterface>();
        // At level 2 the orders window refuses to open and stays inactive.
        Assert.False(orders.Open());
        Assert.False(orders.gameObject.activeSelf);

        var settings = GUIManager.Instance.OpenWindow<UISettingsInterface>();
        int closed = 0;
        settings.onThisClosed += () => closed++;
        // Queued actions wait while a window is open and run after Close. By then the window
        // already reports closed, and its onThisClosed handler has run exactly once.
        GUIManager.Instance.CallInQueue(() => Assert.False(settings.IsOpened));
        bool queued = false;
        GUIManager.Instance.CallInQueue(() => queued = true);
        Assert.False(queued);
        settings.Close();
        Assert.Equal(1, closed);
        Assert.True(queued);
        Assert.False(settings.gameObject.activeSelf);
    }

    [Fact]
    public void PaymentTakesOrRefuses()
    {
        Load();
        int paid = 0;
        // Two of item 11 are taken from 3, leaving 1, and the success callback runs once. 500 gems
        // exceed the 40 held, so nothing is taken, the callback does not run and the bank opens.
        Payment.Pay(new Item(11, 2), StatisticTag.RECIPE, () => paid++, null, null);
        Assert.Equal(1, paid);
        Assert.Equal(1, Count(11));
        Payment.Pay(new Item(1, 500), StatisticTag.RECIPE, () => paid++, null, null);
        Assert.Equal(1, paid);
        Assert.Equal(40, Count(1));
        Assert.True(Opened<UIBank>());
    }

    [Fact]
    public void PortOrderCellKeepsDoneAndHidesWhenInactive()
    {
        Load();
        var cell = Scene.Make<UIPortOrderItem>("cell");
        // Done is called before Set, and Set keeps the done flag and disables the count label
        // while still writing "3" into it.
        cell.Done();
        cell.Set(true, false, false, new Sprite("bread"), 3);
        var label = cell.transform.GetChild(1).GetComponent<Text>();
        Assert.True(cell.done);
        Assert.False(label.enabled);
        Assert.Equal("3", label.text);
        cell.Set(false);
        Assert.False(cell.gameObject.activeSelf);
    }
}
