using UnityEngine;

namespace Mimenia.SDK.Tools
{
    /// <summary>A progress bar; value runs from 0 to 1.</summary>
    public class MainSlider : MonoBehaviour
    {
        public float value;
    }
}
