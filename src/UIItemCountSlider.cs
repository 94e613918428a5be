using Mimenia.SDK.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace Mimenia.SDK.GUI
{
    /// <summary>The HUD's experience bar toward the next level.</summary>
    public class UIItemCountSlider : MonoBehaviour
    {
        [SerializeField] Text countText;
        [SerializeField] MainSlider slider;

        public void Init()
        {
            var player = Player.Current;
            var levels = GameData.Current.levels;
            int count = player.Items.Experience.Count;
            int next = levels[System.Math.Min(player.level, levels.Length - 1)];
            countText.text = count + "/" + next;
            slider.value = next == 0 ? 1 : (float)count / next;
        }
    }
}
