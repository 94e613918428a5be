using UnityEngine;

namespace Mimenia.SDK.GUI
{
    /// <summary>A GUIList of plain objects.</summary>
    public class GroupLayoutPool : GUIList
    {
        public GameObject getElement(int index) => Element(index);
    }
}
