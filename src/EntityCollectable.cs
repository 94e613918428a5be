using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using UnityEngine;

namespace Mimenia.SDK.Entities
{
    /// <summary>Something a tool clears from the city.</summary>
    public class EntityCollectable : EntityBase
    {
        public ItemData ItemRequired => ItemDatabase.instance[EntityData.tool];

        /// <summary>Takes one tool (unless already paid for: force) and removes the entity from the city;
        /// false, changing nothing, without a tool.</summary>
        public bool Collect(bool force = false)
        {
            var items = Player.Current.Items;
            if (!force && !items.RemoveItem(new Item(ItemRequired, 1), 1, ViewGameObject, StatisticTag.on_склад_product))
                return false;
            Player.Current.Entities.list.Remove(this);
            Object.Destroy(ViewGameObject);
            return true;
        }
    }
}
