/*
 * Reports whether the tutorial window is open, using GUIManager's window lookup.
 */
using Mimenia.SDK.GUI;

public class UITutorialInterface : WindowBase
{
    public static bool IsOpen() => GUIManager.Instance.GetWindow<UITutorialInterface>().IsOpened;
}
