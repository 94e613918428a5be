using UnityEngine;
using UnityEngine.UI;

namespace Mimenia.SDK.GUI
{
    /// <summary>The home button: one sprite at home, the other away.</summary>
    public class MagicButtonAnim : MonoBehaviour
    {
        [SerializeField] Image image;
        [SerializeField] Sprite[] sprites = new Sprite[2];

        public void SetSprite(bool home) => image.sprite = sprites[home ? 0 : 1];
    }
}
