using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Offers to move a building dropped on the storage; closing it puts the building back.</summary>
public class UIMoveBuildingsInStorage : WindowBase
{
    [SerializeField] Button closeButton;

    protected override void Awake() => closeButton.onClick.AddListener(Close);

    public static void Show(EntityBase entity) => GUIManager.Instance.OpenWindow<UIMoveBuildingsInStorage>();

    public override void OnClose()
    {
        var hud = UIMainInterface.MainInterface;
        hud.StartCoroutine(hud.ResetObject(true));
    }
}
