using UnityEngine;
using Mimenia.SDK;
using Mimenia.SDK.Entities;

/// <summary>
/// Adds nothing to UINeedBuyItem.
/// </summary>
public class UIDefaultNeedItem : UINeedBuyItem
{
}
