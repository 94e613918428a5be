/*
 * Lets any caller open the settings window through GUIManager's OpenWindow.
 */
using Mimenia.SDK.GUI;

public class UISettingsInterface : WindowBase
{
    public static void Show() => GUIManager.Instance.OpenWindow<UISettingsInterface>();
}
