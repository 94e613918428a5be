/*
 * Tests the bank window. The gem page's tiles fill in over a short time and list each bundle's
 * amount and price in slot order, and the coins tab swaps in coin bundles. A billing refusal
 * leaves gems unchanged, badges sit exactly on their slot, and an unknown page number leaves the
 * title alone. Each test loads the scene, opens the bank through UIBank.ShowGem or ShowCoin, and
 * reads screen lines or components by path.
 */
using System;
using System.IO;
using System.Linq;
using Mimenia.SDK.Plugins;
using UnityEngine;
using Xunit;

public class BankTests : SceneTest
{
    /// <summary>
    /// Keeps only the screen's text lines under the bank's item slots. Callers take the part
    /// between the first pair of double quotes as the shown value, so each bundle gives its amount
    /// and then its price, e.g. "10" and "$0.99".
    /// </summary>
    static string[] Tiles() => Program.Screen().Where(l => l.StartsWith("UIBank/items/") && l.Contains("Text")).ToArray();

    [Fact]
    public void PageListsItsBundlesInOrderAndTabsSwitchIt()
    {
        Load();
        UIBank.ShowGem(StatisticTag.DIRECT_FOLLOW);
        Wait(Time.deltaTime);
        // One frame in, only two text lines exist, so the tiles appear gradually. By 0.3 s all
        // three bundles are listed.
        Assert.Equal(2, Tiles().Length);
        Wait(0.3f);
        Assert.Equal(new[] { "10", "$0.99", "60", "$4.99", "150", "$9.99" }, Tiles().Select(l => l.Split('"')[1]));
        Assert.True(Shown("UIBank/items/1/bg/chest(Clone)"));
        Run("click UIBank/coinsTab/button");
        Wait(1);
        Assert.Equal("Coins", Text("UIBank/titleText"));
        Assert.Equal(new[] { "500", "$0.99", "3000", "$4.99" }, Tiles().Select(l => l.Split('"')[1]));
        Assert.Equal("coin", Program.Find("UIBank/items/0/typeImage").GetComponent<UnityEngine.UI.Image>().sprite.name);
    }

    [Fact]
    public void TileClickIsRefusedByBillingAndGrantsNothing()
    {
        Load();
        UIBank.ShowGem(StatisticTag.DIRECT_FOLLOW);
        Wait(1);
        var log = new StringWriter();
        // Standard error is redirected so the refusal message can be read. Gems stay at the loaded
        // 40.
        Console.SetError(log);
        Run("click UIBank/items/1");
        Assert.Contains("purchase refused: com.city.gems60", log.ToString());
        Assert.Equal(40, Count(1));
    }

    [Fact]
    public void BadgeSitsOnItsSlot()
    {
        Load();
        // The window is moved before opening, so a badge left at a fixed position would not match
        // its slot's position.
        Window<UIBank>().transform.localPosition = new Vector3(100, 50, 0);
        UIBank.ShowGem(StatisticTag.DIRECT_FOLLOW);
        Wait(1);
        var badge = Program.Find("UIBank/items/2/bagePlace/badge_popular(Clone)").transform;
        Assert.Equal(badge.parent.position, badge.position);
        Assert.False(Shown("UIBank/items/0/bagePlace/badge_best(Clone)"));
    }

    [Fact]
    public void UnknownPageKeepsTheTitle()
    {
        Load();
        UIBank.ShowCoin(StatisticTag.DIRECT_FOLLOW);
        // Page 99 matches no page, and the title set by ShowCoin stays "Coins".
        Window<UIBank>().showPage(99);
        Assert.Equal("Coins", Text("UIBank/titleText"));
    }
}
