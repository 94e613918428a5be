/*
 * Opens the friends window through the GUIManager singleton's OpenWindow.
 */
using Mimenia.SDK.GUI;

public class UIFriendsInterface : WindowBase
{
    public static void Show() => GUIManager.Instance.OpenWindow<UIFriendsInterface>();
}
