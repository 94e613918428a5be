/*
 * Tests the main HUD. It shows gems, coins, people, city name and experience on load and updates
 * them as items change, and it marks the population red when built or building houses pass the
 * people limit. Its buttons open their windows behind level gates, and dragging a building onto
 * the storage asks to store it. Level-up, daily bonus and rating windows appear on timers, the
 * hide and show clips play, and the floating hint hides or fades. Counts here start at 40 gems,
 * 800 coins, 165 experience and level 7.
 */
using System.IO;
using Mimenia.SDK;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Plugins;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HudTests : SceneTest
{
    /// <summary>
    /// Path prefix of the HUD's elements on screen.
    /// </summary>
    const string Hud = "UIMainInterface/";

    [Fact]
    public void ShowsTheCityOnLoadAndSpendingOrGainingUpdatesIt()
    {
        Load();
        Assert.Equal("40", Text(Hud + "crystalCountText"));
        Assert.Equal("800", Text(Hud + "coinsCountText"));
        Assert.Equal("30", Text(Hud + "peopleCount"));
        Assert.Equal("Riverside", Text(Hud + "cityNameText"));
        Assert.Equal("165/170", Text(Hud + "expSlider/countText"));
        Assert.Equal("2", Text(Hud + "newItemsBadge/newItemsInShopCountText"));
        Me.Items.RemoveItem(Me.Items.Coins, 300, null, StatisticTag.RECIPE);
        Assert.Equal("500", Text(Hud + "coinsCountText"));
        Me.Items.AddItem(2, 60, StatisticTag.RECIPE);
        Me.Items.AddItem(3, 6, StatisticTag.RECIPE);
        Assert.Equal("560", Text(Hud + "coinsCountText"));
        // Six experience takes 165 past the cap of 170 to 171, so the player levels up and the
        // next cap is 230.
        Assert.Equal("171/230", Text(Hud + "expSlider/countText"));
    }

    [Fact]
    public void TwoHousesUnderConstructionThatTogetherPassTheLimitTurnThePopulationRed()
    {
        // The first house is removed and house2 is cloned as house3, giving two houses under
        // construction whose people together pass the limit.
        Load(p =>
        {
            Remove(p, "house");
            var second = Entity(p, "house2").DeepClone();
            second["id"] = "house3";
            Entities(p).Add(second);
        });
        Assert.Equal("MaxPeople", Program.Find(Hud + "peopleImage").GetComponent<Image>().sprite.name);
    }

    /// <summary>
    /// Removing the fountain puts people over the limit, which marks both the attention icon and
    /// red. Removing house2 marks neither. With nothing removed, only red shows, because the house
    /// under construction would pass the limit.
    /// </summary>
    [Theory]
    [InlineData(new[] { "fountain" }, true, true)]
    [InlineData(new[] { "house2" }, false, false)]
    [InlineData(new string[0], false, true)]
    public void PopulationTurnsRedOverTheLimitOrWhenTheHouseUnderConstructionPassesIt(string[] removed, bool attention, bool red)
    {
        Load(p => Remove(p, removed));
        Assert.Equal(attention, Program.Find(Hud + "peopleAttentionImage").GetComponent<Image>().enabled);
        Assert.Equal(red, Program.Find(Hud + "peopleCount").GetComponent<Text>().color.Equals(Mimenia.SDK.Items.ItemPrefab.BadColor));
        Assert.Equal(red ? "MaxPeople" : "People", Program.Find(Hud + "peopleImage").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void ButtonsOpenTheirWindows()
    {
        Load(p => Remove(p, "house"));
        Run("click " + Hud + "friendsButton");
        // Friends is refused below level 8.
        Assert.Equal("Reach level 8", Text("SoaringText/text"));
        Run("click " + Hud + "settingsButton");
        Run("click " + Hud + "addCoinsButton");
        Assert.Equal("Coins", Text("UIBank/titleText"));
        Run("click " + Hud + "addCrystalButton");
        Assert.Equal("Gems", Text("UIBank/titleText"));
        Run("click " + Hud + "peopleButton");
        // The people button opens the hint window while the settings window is still open.
        Assert.True(Opened<UISettingsInterface>() && Opened<UIHintInterface>());
        Run("click " + Hud + "shopButton");
        Assert.True(Opened<ShopWindow>());
        // Opening the shop clears the new-items badge.
        Assert.False(Shown(Hud + "newItemsBadge"));
        // Five experience reaches 170 and level 8, so the friends button now opens its windows.
        Me.Items.AddItem(3, 5, StatisticTag.RECIPE);
        Run("click " + Hud + "fbButton");
        Run("click " + Hud + "friendsButton");
        Assert.True(Opened<UISuperFriendly>());
        Assert.True(Opened<UIFriendsInterface>());
    }

    [Fact]
    public void ShopButtonTakesThePlayerHomeDuringTheTutorial()
    {
        Load();
        // With another Player active during the tutorial, the shop button does not open the shop.
        // Instead it switches back to Me and raises OnActiveChanged once.
        Player.Active = new Player();
        int changed = 0;
        Player.OnActiveChanged += p => changed++;
        GUIManager.Instance.OpenWindow<UITutorialInterface>();
        Run("click " + Hud + "shopButton");
        Assert.False(Opened<ShopWindow>());
        Assert.Same(Me, Player.Active);
        Assert.Equal(1, changed);
    }

    [Fact]
    public void PeopleAtTheLimitReopenTheShopOnTheBonusCategory()
    {
        // Without the fountain people sit at the limit. The people button closes the shop and,
        // after 0.5 s, reopens it on the Bonus category with the no-room message.
        Load(p => Remove(p, "fountain"));
        ShopWindow.Show();
        Run("click " + Hud + "peopleButton");
        Assert.False(Opened<ShopWindow>());
        Wait(0.5f);
        Assert.True(Opened<ShopWindow>() && Opened<NeedPeopleMessages>());
        Assert.Equal(EntityCategory.Bonus, ShopWindow.instance.category);
        Assert.Equal("No room for more people", Text("NeedPeopleMessages/titleText"));
    }

    /// <summary>
    /// A blank name counts as empty, so the city keeps "Riverside". Either way, the shown name is
    /// what quitting saves.
    /// </summary>
    [Theory]
    [InlineData("New Town", "New Town")]
    [InlineData(" ", "Riverside")]
    public void RenameSetsTheCityNameUnlessEmptyAndKeepsItInTheSave(string typed, string name)
    {
        Load();
        Run("click " + Hud + "renameCityButton");
        Run("type BillboardInterface/inputField " + typed);
        Run("click BillboardInterface/okButton");
        Assert.False(Opened<BillboardInterface>());
        Assert.Equal(name, Text(Hud + "cityNameText"));
        Run("quit");
        Assert.Contains($"\"cityName\": \"{name}\"", File.ReadAllText(savePath));
    }

    [Theory]
    [InlineData(2.5f, true)]
    [InlineData(3f, false)]
    public void DroppingOnTheStorageAsksToStoreAndClosingPutsTheBuildingBack(float x, bool asked)
    {
        Load();
        // Dropping the house at x 2.5 asks to store it, while x 3 does not. Closing the question
        // puts the house back at x 6 one frame later.
        Run($"move house {x} 0");
        Assert.Equal(asked, Opened<UIMoveBuildingsInStorage>());
        if (!asked) return;
        Run("click UIMoveBuildingsInStorage/closeButton");
        Wait(Time.deltaTime);
        Assert.Equal(6, Me.Entities.GetEntity("House").ViewObjectPosition.x);
    }

    [Theory]
    [InlineData("road")]
    [InlineData("house2")]
    public void RoadsAndBuildingsUnderConstructionDoNotStartTheDrag(string id)
    {
        Load();
        // Neither a road nor a building under construction becomes the dragged object.
        Run($"move {id} 1 1");
        Assert.Null(UIMainInterface.MainInterface.draggedObject);
        Assert.False(Opened<UIMoveBuildingsInStorage>());
    }

    [Fact]
    public void LevelUpOpensItsWindowOnceTheOthersCloseAndUnlocksFacebook()
    {
        Load();
        var settings = GUIManager.Instance.OpenWindow<UISettingsInterface>();
        Assert.False(Shown(Hud + "fbButton"));
        Me.Items.AddItem(3, 5, StatisticTag.RECIPE);
        Assert.Equal(8, Me.level);
        Assert.True(Shown(Hud + "fbButton"));
        // The level-up window waits while settings is open and appears within 0.2 s of it closing.
        Wait(0.2f);
        Assert.False(Opened<UILevelUpInterface>());
        settings.Close();
        Wait(0.2f);
        Assert.True(Opened<UILevelUpInterface>());
    }

    [Theory]
    [InlineData(4, true)]
    [InlineData(3, false)]
    public void DailyBonusOpensAfterTwoSecondsAboveLevelThree(int level, bool opens)
    {
        // The bonus never shows before 1.9 s. By 2.1 s it has opened at level 4 but not at level
        // 3.
        Load(p => p["level"] = level, s => s["daily"] = false);
        Wait(1.9f);
        Assert.False(Opened<UIDailyBonus>());
        Wait(0.2f);
        Assert.Equal(opens, Opened<UIDailyBonus>());
    }

    [Theory]
    [InlineData(5, 100, false)]
    [InlineData(6, 9, false)]
    [InlineData(6, 10, true)]
    public void RatingIsAskedAtLevelSixWithTenExperience(int level, int experience, bool asked)
    {
        // At 5.1 s the rating prompt shows only at level 6 with 10 experience. Level 5 with 100
        // and level 6 with 9 both get no prompt.
        Load(p => { p["level"] = level; p["items"]["counts"]["3"] = experience; });
        Wait(5.1f);
        Assert.Equal(asked, Opened<UIVoteInterface>());
    }

    [Fact]
    public void RatingIsAskedOnceEvenAfterAReload()
    {
        Load(p => p["level"] = 6);
        Wait(5.1f);
        Run("click UIVoteInterface/rateButton");
        Run("quit");
        // After rating, quitting and rebuilding from the save, further progress brings no new
        // prompt, and the save keeps "v": true.
        Scene.Build(savePath);
        Me.Items.AddItem(11, 1, StatisticTag.RECIPE);
        Wait(6);
        Assert.False(Opened<UIVoteInterface>());
        Assert.Contains("\"v\": true", File.ReadAllText(savePath));
    }

    [Fact]
    public void HideAndShowPlayTheirClips()
    {
        Load();
        var clips = Program.Find(Hud + "hideAnimation").GetComponent<Animation>();
        UIEventManager.needShowMainUI(false);
        Assert.Equal("hideMain", clips.clip);
        UIEventManager.needShowMainUI(true);
        Assert.Equal("showMain", clips.clip);
        // After a rebuild, hiding plays no clip, so the last clip is still showMain.
        Scene.Build(savePath);
        UIEventManager.needShowMainUI(false);
        Assert.Equal("showMain", clips.clip);
    }

    [Fact]
    public void FloatingHintHidesWhenAWindowOpensAndFadesOnTheNextClick()
    {
        Load();
        SoaringText.instance.Init("hello");
        GUIManager.Instance.OpenWindow<UISettingsInterface>();
        Assert.False(SoaringText.instance.IsActive());
        // A numeric hint shown before a road tap is still active 0.9 s after the tap and gone by
        // 1.1 s.
        SoaringText.instance.Init(9);
        Run("tap road");
        Wait(0.9f);
        Assert.True(SoaringText.instance.IsActive());
        Wait(0.2f);
        Assert.False(SoaringText.instance.IsActive());
    }

    [Fact]
    public void FloatingHintDelayNeitherRestartsAClickedFadeNorOutlivesAHide()
    {
        Load();
        // With a 1 s delay, the tap at 0.5 s starts the fade, and the delay ending later does not
        // restart it, so the hint is gone by 1.6 s.
        SoaringText.instance.delay = 1;
        SoaringText.instance.Init("hello");
        Wait(0.5f);
        Run("tap road");
        Wait(1.1f);
        Assert.False(SoaringText.instance.IsActive());
        int hides = 0;
        SoaringText.instance.hideMessage += () => hides++;
        SoaringText.instance.Init("again");
        GUIManager.Instance.OpenWindow<UISettingsInterface>();
        Run("close UISettingsInterface");
        Run("tap road");
        // The hint is hidden by the window opening and then tapped again, yet hideMessage fires
        // only once.
        Wait(2.5f);
        Assert.Equal(1, hides);
    }
}
