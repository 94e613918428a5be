using UnityEngine;
using UnityEngine.UI;

namespace Mimenia.SDK.GUI
{
    /// <summary>Flashes the HUD's people icon in a colour.</summary>
    public class PeopleIndicator : MonoBehaviour
    {
        [SerializeField] Image image;

        public void StartTween(Color color) => image.color = color;
    }
}
