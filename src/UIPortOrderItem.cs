/*
 * Port order slot whose button reports its index and itself to the caller's onClick. Set hides the
 * slot when inactive. Otherwise an opened slot shows as complete with the check mark, a slot
 * already done stays in its Done look and returns early, and any other slot resets to the open
 * view. Complete and Done run the top fade and check-mark tweens in opposite directions, and Done
 * also hides the label, list and icon.
 */
using Mimenia.SDK.Items;
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIPortOrderItem : GUIItem {
    [SerializeField] private Button button;
    [SerializeField] private Text label;
    [SerializeField] private Image icon;
    [SerializeField] private Image box;
    [SerializeField] private Image top;
    [SerializeField] private Image list;

    [SerializeField] private TweenAlpha topAlphaTweener;

    [SerializeField] private TweenScale checkMarkScaleTweener;

    private Action<int, UIPortOrderItem> onClick;
    public bool done = false;

    private void Awake () {
        // The lambda reads the onClick field on each click, so a later Set replaces the handler
        // without rewiring the button.
        button.onClick.AddListener(()=> onClick?.Invoke(index,this));
        checkMarkScaleTweener.duration = .2f;
        checkMarkScaleTweener.method = UITweener.Method.BounceIn;
        topAlphaTweener.duration = .2f;
    }

    public void Set (bool active, bool opened = false, bool highlighted = false, Sprite icon = null, int amount = 1, Action<int, UIPortOrderItem> onClick = null) {
        if (!active) {
            gameObject.SetActive(false);
            return;
        }

        gameObject.SetActive(true);

        label.text = amount.ToString();

        if (opened) {
            Complete();
        }
        else {
            // No path in Set turns done back to false once Done has set it, so a done slot keeps
            // its Done look through later Set calls that aren't opened.
            if (done) {
                Done();
                // The early return keeps the earlier sprite and click handler.
                return;
            }
            else {
                done = false;
                label.enabled = true;
                list.enabled = true;
                this.icon.enabled = true;
                topAlphaTweener.PlayReverse();
                checkMarkScaleTweener.PlayReverse();
            }
        }

        this.icon.sprite = icon;
        this.onClick = onClick;
    }

    public void Complete () {
        label.enabled = true;
        list.enabled = true;
        icon.enabled = true;
        topAlphaTweener.PlayReverse();
        checkMarkScaleTweener.PlayForward();
    }

    public void Done () {
        done = true;
        topAlphaTweener.PlayForward();
        checkMarkScaleTweener.PlayReverse();
        label.enabled = false;
        list.enabled = false;
        icon.enabled = false;
    }

    public void Highlight () {

    }
}
