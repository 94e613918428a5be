/*
 * Tests the debris-clearing panel. It is gated by a player level and an optional required quest,
 * each refusal shown as a floating hint. Dragging the tool icon across debris clears the pieces it
 * can with tools in hand, then offers to buy the missing tools on release.
 */
using Mimenia.SDK;
using Mimenia.SDK.QuestComponents;
using Xunit;

public class GarbageTests : SceneTest
{
    /// <summary>
    /// Counts a piece as present only if it has both an entity record and a scene root with that
    /// id.
    /// </summary>
    static bool InCity(string id) => Me.Entities.list.Exists(e => e.id == id) && Scene.roots.Find(r => r.name == id);

    [Fact]
    public void LevelAndQuestGateThePanel()
    {
        Load();
        var window = Window<UIGarbageInterface>();
        // The private levelRequired field is set to 9 to trigger the level gate, then back to 1 so
        // the quest gate is the one that blocks.
        Scene.Set(window, "levelRequired", 9);
        Run("tap stone1");
        Assert.Equal("Reach level 9", Text("SoaringText/text"));
        Assert.False(Opened<UIGarbageInterface>());
        SoaringText.instance.Hide();
        Scene.Set(window, "levelRequired", 1);
        window.IsQuestRequired = true;
        window.QuestRequired = new QuestData { id = "clean_up" };
        window.OnBlockedMessage = new StringLocale { Tag = "quest_blocked" };
        Run("tap stone1");
        Assert.Equal("Finish the quest first (level 1)", Text("SoaringText/text"));
        Me.Quests.quests.Add("clean_up");
        Run("tap stone1");
        // Once the quest is done, the panel opens listing 2 saws as the cost.
        Assert.Equal("2", Text("UIGarbageInterface/RecieptItems/0/countText"));
        Assert.Contains("UIGarbageInterface/RecieptItems/0/image [saw]", Program.Screen());
    }

    [Fact]
    public void DragCollectsWithToolsInHandAndBuysTheMissingOnesOnRelease()
    {
        Load();
        Run("tap stone1");
        // Both saws go on stone1 and stone2, and stump1 stays. stone3, crossed twice, is left
        // waiting for a third tool. Buying it from the need window costs 3 gems (40 → 37) and
        // clears stone3.
        Run("drag UIGarbageInterface/RecieptItems/0 stone1 stump1 stone2 stone3 stone3");
        Assert.False(InCity("stone1") || InCity("stone2"));
        Assert.True(InCity("stone3") && InCity("stump1"));
        Assert.Equal(0, Count(10));
        Assert.False(Opened<UIGarbageInterface>());
        Assert.Equal("0/1", Text("UIDefaultNeedItem/itemsList/0/countText"));
        Run("click UIDefaultNeedItem/itemsList/0/buyButton");
        Run("click UIDefaultNeedItem/okButton");
        Assert.False(InCity("stone3"));
        Assert.Equal(0, Count(10));
        Assert.Equal(37, Count(1));
    }

    [Fact]
    public void FirstMoveTakesOnlyTheTappedDebris()
    {
        Load();
        Run("tap stone1");
        // Though the drag starts on stone2, only the tapped stone1 is cleared, using one saw (2 →
        // 1).
        Run("drag UIGarbageInterface/RecieptItems/0 stone2 stone1");
        Assert.True(InCity("stone2"));
        Assert.False(InCity("stone1"));
        Assert.Equal(1, Count(10));
    }
}
