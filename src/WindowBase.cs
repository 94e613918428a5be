using System;
using Mimenia.SDK.Entities;

namespace Mimenia.SDK.GUI
{
    /// <summary>
    /// A window under GUIManager. Open runs TryOpen, shows it and runs OnOpen; Close runs OnClose and the
    /// close events, hides it, then lets GUIManager run its next queued call.
    /// </summary>
    public class WindowBase : GUIElement<WindowBase>
    {
        public static event Action<WindowBase> OnClosed;
        public event Action onThisClosed;

        protected float AnimationTime = 0.5f;
        protected bool isLoading;

        public bool IsOpened { get; private set; }

        protected virtual void Awake() { }
        protected virtual bool TryOpen() => true;
        public virtual void OnOpen() { }
        public virtual void OnClose() { }

        public bool Open()
        {
            if (IsOpened) return true;
            if (!TryOpen()) return false;
            IsOpened = true;
            gameObject.SetActive(true);
            OnOpen();
            GUIManager.WindowOpened(this);
            return true;
        }

        public virtual bool Open(EntityBase entity) => Open();

        public void Close()
        {
            if (!IsOpened) return;
            IsOpened = false;
            OnClose();
            onThisClosed?.Invoke();
            OnClosed?.Invoke(this);
            gameObject.SetActive(false);
            GUIManager.Instance.RunQueue();
        }

        public static void Close<T>() where T : WindowBase => GUIManager.Instance.GetWindow<T>().Close();
    }
}
