/*
 * Declares the building shop window. It is reached through a static instance set on Awake, opens
 * through GUIManager (optionally preset to a category) and clears the player's new-building list
 * each time it opens.
 */
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using UnityEngine;

public enum SpritesEnum
{
    People,
    MaxPeople,
}

/// <summary>The building shop. Opening it clears the save's list of new buildings.</summary>
public class ShopWindow : WindowBase
{
    public static ShopWindow instance;

    [SerializeField] Sprite[] priceSprites = new Sprite[2];
    public EntityCategory category;

    protected override void Awake() => instance = this;

    public static void Show() => GUIManager.Instance.OpenWindow<ShopWindow>();

    /// <summary>
    /// The category is set before opening, so OnOpen and anything after it already see it; instance
    /// must have been set by Awake first.
    /// </summary>
    public static void Show(EntityCategory category)
    {
        instance.category = category;
        Show();
    }

    /// <summary>
    /// The enum value is the array index: People reads slot 0 and MaxPeople reads slot 1.
    /// </summary>
    public static Sprite GetPriceSprite(SpritesEnum sprite) => instance.priceSprites[(int)sprite];

    public int GetCountOfNew() => Player.Current.newBuildings.Count;

    public override void OnOpen()
    {
        Player.Current.newBuildings.Clear();
        Player.NewBuildingsChanged();
    }
}
