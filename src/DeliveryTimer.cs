/*
 * Shows a deleted car quest's remaining time, refreshing once a second, and hides itself when the
 * clock passes deletedUntil. ShowPanel stops any earlier countdown first, so only one runs at a
 * time.
 */
using System.Collections;
using Mimenia.SDK.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace Mimenia.SDK.GUI
{
    /// <summary>Counts down a deleted car quest until it returns.</summary>
    public class DeliveryTimer : MonoBehaviour
    {
        [SerializeField] Text timeText;

        public void ShowPanel(CarQuestInfo quest)
        {
            gameObject.SetActive(true);
            StopAllCoroutines();
            StartCoroutine(Count(quest));
        }

        IEnumerator Count(CarQuestInfo quest)
        {
            while (quest.deletedUntil > Clocks.time)
            {
                timeText.text = Clocks.SecToTime(quest.deletedUntil - Clocks.time);
                yield return new WaitForSeconds(1);
            }
            gameObject.SetActive(false);
        }
    }
}
