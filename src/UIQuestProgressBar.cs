/*
 * Countdown bar for a board quest that is still waiting. Init stores the quest and regen time,
 * draws once, binds the gem speed-up and starts a redraw every second. SetProgress takes the quest
 * time minus Clocks.time as the remaining seconds, fills the slider to the elapsed fraction and
 * updates the price. A paid speed-up passes the quest and its list index to BoardQuests.
 */
using Mimenia.SDK;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using Mimenia.SDK.Quests;
using Mimenia.SDK.Tools;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIQuestProgressBar : MonoBehaviour
{
    [SerializeField] private Text timeText;
    [SerializeField] private Text priceText;
    [SerializeField] private MainSlider slider;
    [SerializeField] private Button speedUpButton;

    QuestInfo questInfo;

    float max;
    long delta;

    int myIndex = -1;

    public void Init (QuestInfo questInfo, int index)
    {
        this.questInfo = questInfo;
        max = Player.Current.BoardQuests.GetTastRegenTime;
        myIndex = index;
        SetProgress(questInfo.time);
        speedUpButton.onClick.RemoveAllListeners();
        speedUpButton.onClick.AddListener(SpeedUp);
        StopCoroutine(UpdateProgress());
        StartCoroutine(UpdateProgress());
    }

    void SpeedUp () {

        Payment.Pay(new Item(Player.Current.Items.Gems.id, 
                            GamePricing.SpeedUpPrice(QuestType.CURRENT, questInfo.time)),
            StatisticTag.OTHER_JOB_FOR_GEMS, () => {
                Player.Current.BoardQuests.SpeedUpQuest(questInfo, myIndex);
            }, null, FlyingShip.instance.gameObject);
    }

    void SetProgress (long _seconds) {
        delta = _seconds - Clocks.time;
        timeText.text = Clocks.SecToTime(delta);
        // Elapsed fraction of the regen time; with max 600 and delta 150, it gives (600 - 150) /
        // 600 = 0.75, computed in float because max is a float.
        slider.value = ((max - delta) / max);
        if (questInfo != null)
        {
            priceText.text = GamePricing.SpeedUpPrice(QuestType.CURRENT, questInfo.time).ToString();
        }
    }

    IEnumerator UpdateProgress () {
        // The loop ends once no time remains; each redraw comes after the wait, so the draw in
        // Init covers the first second.
        while (delta > 0) {
            yield return new WaitForSeconds(1);
            SetProgress(questInfo.time);
        }
    }

    public void SetActive (bool active) {
        gameObject.SetActive(active);
    }

}
