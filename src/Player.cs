/*
 * Holds a city's level, name, items, entities and quests as plain fields that the save serializes.
 * It also carries static events announcing loads, changes to the new-building list and switches of
 * the city on screen. Population is recomputed from the entities on each read.
 */
using System;
using System.Collections.Generic;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Items;
using Mimenia.SDK.Quests;

namespace Mimenia.SDK
{
    /// <summary>
    /// A player's city as the save holds it. Current is the player's own city, Active the one on screen.
    /// </summary>
    public class Player
    {
        public static Player Current;
        public static Player Active;

        public static event Action<Player, bool> OnLoaded;
        public static event Action NewBuildingListUpdate;
        public static event Action<Player> OnActiveChanged;

        public static int FBLevel => GameData.Current.fbLevel;
        /// <summary>
        /// Compares the player's own level, not that of a visited city, with the game data's
        /// threshold.
        /// </summary>
        public static bool FBAvailible => Current.level >= FBLevel;

        /// <summary>
        /// New players start at level 1; PlayerExperience raises it and uses it as an index into
        /// the level thresholds.
        /// </summary>
        public int level = 1;
        public string cityName = "";
        public List<string> newBuildings = new List<string>();
        public PlayerItems Items = new PlayerItems();
        public PlayerEntities Entities = new PlayerEntities();
        public PlayerQuests Quests = new PlayerQuests();
        public QuestManagerBoard BoardQuests = new QuestManagerBoard();

        public Population Population => Population.Of(Entities.GetEntities());

        /// <summary>
        /// A reference comparison, so another Player object holding the same data does not count as
        /// current.
        /// </summary>
        public bool IsCurrent() => this == Current;

        public static void Loaded(bool firstLoad) => OnLoaded?.Invoke(Current, firstLoad);
        public static void NewBuildingsChanged() => NewBuildingListUpdate?.Invoke();
        public static void ActiveChanged() => OnActiveChanged?.Invoke(Active);
    }
}
