/*
 * Holds the button, image and label that UIInfo fills for one button.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIInfoButton : MonoBehaviour
{
    public Button Button;
    public Image Image;
    public Text Text;
}
