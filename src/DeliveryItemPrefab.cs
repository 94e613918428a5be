namespace Mimenia.SDK.Items
{
    /// <summary>An item a car quest needs: what the player has of it and how many.</summary>
    public class DeliveryItemPrefab : ItemPrefab
    {
        public void Init(Item item) => Init(item.id, Player.Current.Items.ItemCount(item.id) + "/" + item.Count);
    }
}
