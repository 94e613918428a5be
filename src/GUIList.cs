using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A list of copies of one prefab, children of this object named by their index. Elements are made as
/// they are asked for and reused after Clear, which hides them all.
/// </summary>
public class GUIList : MonoBehaviour
{
    public GameObject prefab;
    readonly List<GameObject> elements = new List<GameObject>();

    public int Count => elements.Count;
    public GUIItem this[int index] => elements[index].GetComponent<GUIItem>();

    /// <summary>Makes any missing element up to index (hidden) and shows element index.</summary>
    protected GameObject Element(int index, bool active = true)
    {
        while (elements.Count <= index)
        {
            var element = Instantiate(prefab);
            element.name = elements.Count.ToString();
            element.SetActive(false);
            element.transform.SetParent(transform);
            elements.Add(element);
        }
        elements[index].SetActive(active);
        return elements[index];
    }

    public GUIItem getElement(int index, bool active = true, bool setIndex = true)
    {
        var item = Element(index, active).GetComponent<GUIItem>();
        if (setIndex) item.index = index;
        return item;
    }

    /// <summary>The first hidden element after the given one (from the start when null), or a new one.</summary>
    public GUIItem GetItem(GUIItem after)
    {
        int i = elements.FindIndex(after == null ? 0 : after.index + 1, e => !e.activeSelf);
        return getElement(i < 0 ? elements.Count : i);
    }

    public void Clear()
    {
        foreach (var element in elements) element.SetActive(false);
    }
}
