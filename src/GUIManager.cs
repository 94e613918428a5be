/*
 * Finds windows among its own children, hides those that are not open at start, and runs queued
 * calls in order only while no window is open. CallInQueue enqueues a call and tries to drain the
 * queue at once. RunQueue is internal, so a queue blocked by an open window resumes only when it
 * is called again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Mimenia.SDK.GUI
{
    /// <summary>Holds every window as a child and runs queued calls once no window is open.</summary>
    public class GUIManager : MonoBehaviour
    {
        public static GUIManager Instance;
        public static event Action<WindowBase> OnWindowOpened;

        readonly Queue<Action> queue = new Queue<Action>();

        void Awake() => Instance = this;

        void Start()
        {
            // Passing true includes inactive children, so windows that are already hidden are
            // visited too.
            foreach (var window in GetComponentsInChildren<WindowBase>(true))
                if (!window.IsOpened) window.gameObject.SetActive(false);
        }

        public T GetWindow<T>() where T : WindowBase => GUIElement<WindowBase>.GetElement<T>();

        /// <summary>Returns the window even when it refused to open.</summary>
        public T OpenWindow<T>() where T : WindowBase
        {
            var window = GetWindow<T>();
            window.Open();
            return window;
        }

        public T OpenWindowQueued<T>() where T : WindowBase
        {
            var window = GetWindow<T>();
            // The window is looked up now but opened later, so the returned window may still be
            // closed.
            CallInQueue(() => window.Open());
            return window;
        }

        public void CallInQueue(Action call)
        {
            queue.Enqueue(call);
            RunQueue();
        }

        public bool AnyWindowsOpened(bool includeHidden) => GetComponentsInChildren<WindowBase>(includeHidden).Any(w => w.IsOpened);

        /// <summary>
        /// The check runs before each call, so a call that opens a window holds back the rest until
        /// RunQueue runs again; passing true counts hidden open windows as open too.
        /// </summary>
        internal void RunQueue()
        {
            while (queue.Count > 0 && !AnyWindowsOpened(true)) queue.Dequeue()();
        }

        internal static void WindowOpened(WindowBase window) => OnWindowOpened?.Invoke(window);
    }
}
