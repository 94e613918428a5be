/*
 * A general message window with a title, a text, an optional item list and a row of buttons
 * described by ButtonInfo values. Show opens the window through GUIManager and fills it, and
 * ShowQueued defers Show to GUIManager's queue. Each button clears the pending close actions, runs
 * its own action and closes the window. The actions of CallOnClose buttons are also gathered in
 * onClose, which OnClose runs when the window closes without a button press, such as by the close
 * button.
 */
using System;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public partial class UIInfo : WindowBase
{
    public Text TitleText;
    public Text DialogText;
    public GroupLayoutPool Buttons;
    [SerializeField] protected GUIList itemsList;
    /// <summary>
    /// Indexed by the ButtonType value, so it needs an entry for each of the three types.
    /// </summary>
    [HideInInspector] public Sprite[] ButtonSprites;
    private Action onClose;

    private void Init(string _title, string _dialog, IList<Item> _items, params ButtonInfo[] _buttons)
    {
        TitleText.text = _title;
        DialogText.text = _dialog;
        itemsList.Clear();

        if (_items != null)
        {
            for (int i = 0; i < _items.Count; i++)
            {
                ItemPrefab prefab = (ItemPrefab) itemsList.getElement(i);
                prefab.Init(_items[i].id, _items[i].Count.ToString());
            }
        }

        Buttons.Clear();

        for (int i = 0; i < _buttons.Length; i++)
        {
            UIInfoButton _button = Buttons.getElement(i).GetComponent<UIInfoButton>();
            var info = _buttons[i];

            if (info.CallOnClose && info.OnPressed != null)
            {
                // Each loop pass has its own copy of info, so every closure keeps its own button's
                // action.
                onClose += () => { info.OnPressed(); };
            }

            _button.Button.onClick.RemoveAllListeners();
            // Listener order matters. Clearing onClose first keeps a pressed button's action from
            // running a second time in OnClose.
            _button.Button.onClick.AddListener(() => { onClose = null; });
            if (info.OnPressed != null)
                _button.Button.onClick.AddListener(info.OnPressed);
            _button.Button.onClick.AddListener(() => Close());

            // For example, ButtonType.Red casts to 2 and takes the third sprite.
            _button.Image.sprite = ButtonSprites[(int) info.Type];
            _button.Text.text = info.Text;
        }

        closeButton.onClick.RemoveAllListeners();
        closeButton.onClick.AddListener(() => Close());
    }

    public override void OnClose()
    {
        onClose.Execute();
        // Reset so that the next Init starts with no leftover close actions.
        onClose = null;
        closeButton.onClick.RemoveAllListeners();
    }

    public static void Show(string _title, string _dialog, params ButtonInfo[] _buttons)
    {
        GUIManager.Instance.OpenWindow<UIInfo>().Init(_title, _dialog, null, _buttons);
    }

    public static void Show(string _title, string _dialog, IList<Item> _items, params ButtonInfo[] _buttons)
    {
        UIInfo info = GUIManager.Instance.OpenWindow<UIInfo>();

        // Init runs only when the window reports IsOpened after the open request.
        if (info.IsOpened)
        {
            info.Init(_title, _dialog, _items, _buttons);
        }
    }
    
    public static void ShowQueued(string _title, string _dialog, params ButtonInfo[] _buttons)
    {
        ShowQueued(_title, _dialog, null, _buttons);
    }

    public static void ShowQueued(string _title, string _dialog, IList<Item> _items, params ButtonInfo[] _buttons)
    {
        GUIManager.Instance.CallInQueue(() =>
        {
            Show(_title, _dialog, _items, _buttons);
        });
    }
}

public partial class UIInfo
{
    public enum ButtonType
    {
        Default,
        Blue,
        Red,
    }

    public struct ButtonInfo
    {
        public string Text;
        public UnityAction OnPressed;
        public ButtonType Type;
        public bool CallOnClose;

        public ButtonInfo(string _text, UnityAction _onPressed = null, ButtonType _type = ButtonType.Default,
            bool _callOnClose = false)
        {
            Text = _text;
            OnPressed = _onPressed;
            Type = _type;
            CallOnClose = _callOnClose;
        }
    }

    [SerializeField] private Button closeButton;
}
