/*
 * Extension helpers used across the game: delegate calls that do nothing on null, locale lookups
 * through Language, time formatting through Clocks, bounds-checked list reads, and delayed actions
 * run as coroutines on a MonoBehaviour.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Mimenia.SDK;
using Mimenia.SDK.Tools;
using UnityEngine;

public static class Extensions
{
    public static void Execute(this Action action) => action?.Invoke();
    public static void Execute<T>(this Action<T> action, T arg) => action?.Invoke(arg);

    public static string Localize(this string key) => Language.Get(key);

    public static string CapitalLocalize(this string key)
    {
        var text = Language.Get(key);
        // An empty translation comes back as it is; otherwise only the first character is
        // upper-cased, so "shop" becomes "Shop".
        return text.Length == 0 ? text : char.ToUpper(text[0]) + text.Substring(1);
    }

    public static string SecToTime(this int seconds) => Clocks.SecToTime(seconds);

    /// <summary>The element at index, or the default when out of range.</summary>
    public static T Get<T>(this List<T> list, int index) => list.IsInRange(index) ? list[index] : default;
    /// <summary>
    /// Rejects negative indexes as well as those at or past Count, which is what lets Get fall back
    /// to the default.
    /// </summary>
    public static bool IsInRange<T>(this List<T> list, int index) => index >= 0 && index < list.Count;
    public static int IndexOf<T>(this List<T> list, Predicate<T> match) => list.FindIndex(match);

    /// <summary>
    /// The delay runs as one of owner's coroutines, so it stops if owner is destroyed or its object
    /// is deactivated before the time is up.
    /// </summary>
    public static void CallTimeout(this MonoBehaviour owner, Action action, float seconds) => owner.StartCoroutine(Timeout(action, seconds));

    static IEnumerator Timeout(Action action, float seconds)
    {
        yield return new WaitForSeconds(seconds);
        action();
    }
}
