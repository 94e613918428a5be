/*
 * Hotel window whose Awake binds the close button to Close and the upgrade button to UpgradeHotel,
 * which has an empty body, before running the WindowBase Awake.
 */
using UnityEngine;
using Mimenia.SDK.GUI;
using SRF;

using UnityEngine.UI;

public class UIHotelInterface : WindowBase
{
    [SerializeField]
    private Button closeButton;
    [SerializeField]
    private Button upgradeButton;

    protected override void Awake()
    {
        closeButton.onClick.AddListener(CloseWindow);
        upgradeButton.onClick.AddListener(UpgradeHotel);
        base.Awake();
    }

    private void CloseWindow()
    {
        Close();
    }

    private void UpgradeHotel()
    {
           
    }

}
