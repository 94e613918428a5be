using System;
using Mimenia.SDK.GUI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The rating prompt; its rate button runs the callback it was shown with.</summary>
public class UIVoteInterface : WindowBase
{
    [SerializeField] Button rateButton;
    Action onRate;

    protected override void Awake() => rateButton.onClick.AddListener(() =>
    {
        onRate();
        Close();
    });

    public static void Show(Action onRate)
    {
        var window = GUIManager.Instance.GetWindow<UIVoteInterface>();
        window.onRate = onRate;
        window.Open();
    }
}
