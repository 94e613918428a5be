/*
 * One required item in the order details, showing owned/required counts in the good or bad colour
 * and popping a check mark once enough is owned.
 */
using UnityEngine;
using UnityEngine.UI;
using Mimenia.SDK.Items;

public class UIOrderTaskItem : ClickableItemPrefab {
    [SerializeField] private TweenScale checkMarkScaleTweener;
    private void Awake () {
        checkMarkScaleTweener.duration = 0.4f;
        checkMarkScaleTweener.method = UITweener.Method.Linear;
    }

    public void Set (int index, int id, int availableAmount, int requiredAmount, Sprite icon) {
        var ready = availableAmount >= requiredAmount;
        myId = id;
        image.sprite = icon;
        countText.text = string.Format("{0}/{1}", availableAmount, requiredAmount);
        countText.color = ready ? GoodColor : BadColor;
        checkMarkScaleTweener.gameObject.SetActive(ready);
        if (ready) {
            // Delay grows by 0.1 s per index after a 0.15 s base, so the marks appear in sequence;
            // index 2 starts after 0.35 s.
            checkMarkScaleTweener.delay = .15f + index * .1f;
            checkMarkScaleTweener.ResetToBeginning();
            checkMarkScaleTweener.PlayForward();
        }
        showHint = true;
    }
}
