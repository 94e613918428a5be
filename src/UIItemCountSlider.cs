/*
 * Shows the experience count against the next level's threshold, as text and as a slider fraction.
 * It redraws on each item update once Init has subscribed, and on each level-up while enabled.
 */
using Mimenia.SDK.Plugins;
using Mimenia.SDK.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace Mimenia.SDK.GUI
{
    /// <summary>The HUD's experience bar toward the next level; follows the items and the level once drawn.</summary>
    public class UIItemCountSlider : MonoBehaviour
    {
        [SerializeField] Text countText;
        [SerializeField] MainSlider slider;

        void OnEnable() => PlayerExperience.LevelUpEvent += Draw;
        void OnDisable() => PlayerExperience.LevelUpEvent -= Draw;

        public void Init()
        {
            // Removing the handler before adding it keeps repeated Init calls from subscribing
            // twice.
            Player.Current.Items.ItemsUpdatedEvent -= ItemsUpdated;
            Player.Current.Items.ItemsUpdatedEvent += ItemsUpdated;
            Draw();
        }

        void ItemsUpdated(int id, int count, StatisticTag tag) => Draw();

        void Draw()
        {
            var player = Player.Current;
            var levels = GameData.Current.levels;
            int count = player.Items.Experience.Count;
            // The player's level indexes the thresholds, clamped to the last entry; for example,
            // level 7 with five thresholds reads levels[4].
            int next = levels[System.Math.Min(player.level, levels.Length - 1)];
            countText.text = count + "/" + next;
            // A zero threshold shows the bar full instead of dividing by zero.
            slider.value = next == 0 ? 1 : (float)count / next;
        }
    }
}
