/*
 * Shows one floating text label, either a localized level-needed message or a given string, then
 * plays a color and scale tween on it. Init works only while the label is hidden. It hooks
 * AnimStart to the camera's pre-click event and starts WaitStart, so a click or the end of the
 * delay, whichever comes first, starts both tweens. When the scale tween finishes, Hide raises
 * hideMessage, deactivates the label and drops the click hook and the timer. Opening any GUI
 * window while the component is enabled also calls Hide.
 */
using Mimenia.SDK;
using Mimenia.SDK.GUI;
using Language = Mimenia.SDK.Language;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SoaringText : MonoBehaviour
{
    public delegate void HideMessage();

    public event HideMessage hideMessage;

    [SerializeField] private Text text;
    [SerializeField] private TweenColor colorTweener;
    [SerializeField] private TweenScale scaleTweener;

    /// <summary>
    /// Length in seconds of both tweens. Only the level overload of Init sets it; the string
    /// overload keeps the last value.
    /// </summary>
    private float duration = 1f;
    public float delay;

    private int prevLvl;
    /// <summary>
    /// The pending delay coroutine, kept so that Init, Hide and AnimStart can stop it.
    /// </summary>
    private IEnumerator waitStart;

    private const string needLevelKey = "Level_needed";

    public static SoaringText instance;

    public void Init(int level, float duration = 1f)
    {
        // While a message is showing, further Init calls are ignored, so the first message stays
        // until it is hidden.
        if (!text.gameObject.activeSelf)
        {
            // Removing before adding keeps AnimStart registered once, even if an earlier hook is
            // still in place.
            GameCamera.instance.preClick -= AnimStart;
            GameCamera.instance.preClick += AnimStart;

            text.gameObject.SetActive(true);
            text.gameObject.transform.localScale = Vector3.one;
            text.color = Color.white;
            text.text = string.Format(Language.Get(needLevelKey), level);
            this.duration = duration;

            if (waitStart != null) StopCoroutine(waitStart);
            StartCoroutine(waitStart = WaitStart());
        }
    }

    public void Init(string pText)
    {
        if (!text.gameObject.activeSelf)
        {
            GameCamera.instance.preClick -= AnimStart;
            GameCamera.instance.preClick += AnimStart;

            text.gameObject.SetActive(true);
            text.gameObject.transform.localScale = Vector3.one;
            text.color = Color.white;
            text.text = pText;

            if (waitStart != null) StopCoroutine(waitStart);
            StartCoroutine(waitStart = WaitStart());
        }
    }

    public void UpdateText(string pText)
    {
        text.text = pText;
    }

    public bool IsActive()
    {
        return text.gameObject.activeSelf;
    }

    public void Hide()
    {
        if (hideMessage != null)
        {
            hideMessage();
        }

        text.gameObject.SetActive(false);
        scaleTweener.enabled = false;
        colorTweener.enabled = false;

        GameCamera.instance.preClick -= AnimStart;
        if (waitStart != null) StopCoroutine(waitStart);
    }

    private void OnEnable()
    {
        GUIManager.OnWindowOpened += GuiManagerOnOnWindowOpened;
    }

    private void OnDisable()
    {
        GUIManager.OnWindowOpened -= GuiManagerOnOnWindowOpened;
    }

    private void GuiManagerOnOnWindowOpened(WindowBase windowBase)
    {
        Hide();
    }

    void Awake()
    {
        instance = this;
    }

    void AnimStart()
    {
        // The finished list is replaced rather than appended to, so Hide runs once per completed
        // scale tween.
        scaleTweener.onFinished = new List<EventDelegate>() { new EventDelegate(() => Hide()) };
        colorTweener.duration = duration;
        scaleTweener.duration = duration;

        scaleTweener.ResetToBeginning();
        colorTweener.ResetToBeginning();
        colorTweener.PlayForward();
        scaleTweener.PlayForward();

        // Unhooks itself and stops the delay, so neither a later click nor the delay restarts the fade.
        GameCamera.instance.preClick -= AnimStart;
        if (waitStart != null) StopCoroutine(waitStart);
    }

    private IEnumerator WaitStart()
    {
        yield return new WaitForSeconds(delay);
        AnimStart();
    }
}
