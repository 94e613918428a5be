/*
 * A dialog that renames the city. Opening it wires the close and OK buttons, and OK passes the
 * input text to CityBillboard and closes. Closing removes both listeners, so repeated opens don't
 * stack handlers.
 */
using Mimenia.SDK.GUI;
using Mimenia.SDK.WebService;
using UnityEngine;
using UnityEngine.UI;

public class BillboardInterface : WindowBase
{
    [SerializeField]
    Button closeButton;
    [SerializeField]
    Button okButton;
    [SerializeField]
    InputField inputField;

    void RenameCity()
    {
        // The text is passed exactly as typed; nothing here checks it for length or emptiness.
        string name = inputField.text;
        CityBillboard.Instance.SetCityName(name);
        Close();
    }

    public override void OnOpen()
    {
        closeButton.onClick.AddListener(() => { Close(); });
        okButton.onClick.AddListener(RenameCity);

        base.OnOpen();
    }

    public override void OnClose()
    {
        closeButton.onClick.RemoveAllListeners();
        okButton.onClick.RemoveAllListeners();

        base.OnClose();
    }

    internal static void Show()
    {
        GUIManager.Instance.GetWindow<BillboardInterface>().Open();
    }
}
