/*
 * Holds serialized references to a tourist row's name, status, avatar and two task icons with
 * status images; Init has an empty body and sets none of them.
 */
using UnityEngine;
using UnityEngine.UI;
using Mimenia.SDK;

public class TouristLine : MonoBehaviour
{
    // Private
    [SerializeField] private Text touristName;
    [SerializeField] private Text touristStatus;
    [SerializeField] private Image touristAvatar;
    
    [SerializeField] private Image touristTaskFirst;
    [SerializeField] private Image touristTaskFirstStatus;
    [SerializeField] private Image touristTaskSecond;
    [SerializeField] private Image touristTaskSecondStatus;


    public void Init()
    {

    }

}
