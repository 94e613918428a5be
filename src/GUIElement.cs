using System.Linq;
using UnityEngine;

namespace Mimenia.SDK.GUI
{
    public class GUIElement<T> : MonoBehaviour where T : MonoBehaviour
    {
        /// <summary>The element of exactly type U under GUIManager, shown or hidden.</summary>
        public static U GetElement<U>() where U : T =>
            GUIManager.Instance.GetComponentsInChildren<U>(true).FirstOrDefault(e => e.GetType() == typeof(U));
    }
}
