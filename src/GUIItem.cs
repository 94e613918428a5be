using UnityEngine;

/// <summary>An element of a GUIList; index is its place in the list.</summary>
public class GUIItem : MonoBehaviour
{
    public int index;
}
