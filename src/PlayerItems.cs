/*
 * Keeps a count for each item id the player holds, in a dictionary the save serializes. Every
 * change goes through Change, which raises ItemsUpdatedEvent and, when experience is gained,
 * checks for level-ups. Gems, Coins and Experience return fresh Item snapshots of the ids named in
 * the game data, not live references.
 */
using System;
using System.Collections.Generic;
using Mimenia.SDK.Plugins;
using UnityEngine;

namespace Mimenia.SDK.Items
{
    /// <summary>The player's count of each item id; every change raises ItemsUpdatedEvent with the signed amount.</summary>
    public class PlayerItems
    {
        public Dictionary<int, int> counts = new Dictionary<int, int>();

        public event Action<int, int, StatisticTag> ItemsUpdatedEvent;

        public Item Gems => Get(GameData.Current.gems);
        public Item Coins => Get(GameData.Current.coins);
        public Item Experience => Get(GameData.Current.experience);

        Item Get(int id) => new Item(id, ItemCount(id));

        /// <summary>
        /// Ids the player has never held read as 0.
        /// </summary>
        public int ItemCount(int id) => counts.GetValueOrDefault(id);

        /// <summary>Refuses, changing nothing, when the player holds fewer than count.</summary>
        public bool RemoveItem(Item item, int count, GameObject source, StatisticTag tag)
        {
            if (ItemCount(item.id) < count) return false;
            Change(item.id, -count, tag);
            return true;
        }

        public void AddItem(int id, int count, StatisticTag tag) => Change(id, count, tag);

        void Change(int id, int count, StatisticTag tag)
        {
            // The new total is stored before the event is raised, so handlers read the updated
            // count.
            counts[id] = ItemCount(id) + count;
            ItemsUpdatedEvent?.Invoke(id, count, tag);
            // Only gains trigger the check, and it always runs on Player.Current, whichever
            // PlayerItems changed.
            if (id == GameData.Current.experience && count > 0) PlayerExperience.Check(Player.Current);
        }
    }
}
