using UnityEngine;
using Mimenia.SDK;
using Mimenia.SDK.Entities;

/// <summary>
/// The need window of a short payment; ok closes it, which lets the payment go through.
/// </summary>
public class UIDefaultNeedItem : UINeedBuyItem
{
    public override void OkButtonClick()
    {
        Close();
    }
}
