using System;

namespace Mimenia.SDK
{
    public static class PlayerExperience
    {
        public static event Action LevelUpEvent;

        /// <summary>Raises a level for each threshold of the game data that the experience reaches.</summary>
        internal static void Check(Player player)
        {
            var levels = GameData.Current.levels;
            while (player.level < levels.Length && player.Items.Experience.Count >= levels[player.level])
            {
                player.level++;
                LevelUpEvent?.Invoke();
            }
        }
    }
}
