/*
 * Buy-items window variant that adds no behavior to UINeedBuyItem.
 */
using Mimenia.SDK.Items;

public class UINeedQuestItem : UINeedBuyItem

{
    public UINeedQuestItem()
    {
    }
}
