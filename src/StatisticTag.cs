/*
 * Lists the reasons an item change can be tagged with; item-update listeners receive one alongside
 * the item id and count.
 */
namespace Mimenia.SDK.Plugins
{
    /// <summary>Why items were spent or gained.</summary>
    public enum StatisticTag
    {
        OTHER_JOB_FOR_GEMS,
        SLOTBUY,
        on_open,
        on_quest_take,
        on_склад_product,
        DIRECT_FOLLOW,
        OTHER_FLYINGSHIP_FOR_GEMS,
        OTHER_FLYINGSHIP,
        RECIPE_SPEEDUP,
        RECIPE,
    }
}
