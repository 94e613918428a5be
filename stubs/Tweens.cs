// Stand-in for the NGUI-style tweens: a tween waits its delay, runs for its duration on the simulated
// clock and then calls onFinished; it animates nothing, as there is no renderer.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();
    readonly Callback callback;
    public EventDelegate(Callback call) { callback = call; }
    public void Execute() => callback();
}

public class UITweener : MonoBehaviour
{
    public enum Method { Linear, BounceIn }

    public float duration = 1f;
    public float delay;
    public Method method;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    public void ResetToBeginning() => StopAllCoroutines();
    public void PlayForward() => Play(true);
    public void PlayReverse() => Play(false);

    void Play(bool forward)
    {
        enabled = true;
        StopAllCoroutines();
        if (gameObject.activeInHierarchy) StartCoroutine(Run());
    }

    IEnumerator Run()
    {
        yield return new WaitForSeconds(delay + duration);
        if (!enabled) yield break;
        foreach (var call in onFinished.ToList()) call.Execute();
    }
}

public class TweenColor : UITweener { }
public class TweenScale : UITweener { }
public class TweenAlpha : UITweener { }
