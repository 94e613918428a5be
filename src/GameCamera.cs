using System;
using Mimenia.SDK.Entities;
using UnityEngine;

namespace Mimenia.SDK
{
    /// <summary>The city camera: it turns the host's taps into selections of map objects and its drags into
    /// moves of them.</summary>
    public class GameCamera : MonoBehaviour
    {
        [Flags]
        public enum Restriction
        {
            None = 0,
            ProgressWindow = 1,
        }

        public static GameCamera instance;

        public event Action preClick;
        public event Action<Transform> OnDragStart;
        public event Action onDragEnd;

        /// <summary>What the camera may not do now; nothing restricts it yet.</summary>
        public static Restriction GetRestrictions() => Restriction.None;

        void Awake() => instance = this;

        public void Click(GameObject target)
        {
            preClick?.Invoke();
            target.GetComponent<EntityView>()?.Entity.GetData<ComponentMapObjectData>().OnObjectSelect();
        }

        public void Drag(Transform target, Vector3 position)
        {
            OnDragStart?.Invoke(target);
            target.position = position;
            onDragEnd?.Invoke();
        }
    }
}
