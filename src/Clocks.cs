/*
 * Gives a Unix-seconds clock that advances with simulated time, and formats counts of seconds for
 * display.
 */
using System;
using UnityEngine;

namespace Mimenia.SDK.Tools
{
    public static class Clocks
    {
        static readonly long start = DateTimeOffset.UtcNow.ToUnixTimeSeconds() - (long)Time.time;

        /// <summary>Unix seconds: the real clock at start plus the simulated seconds since.</summary>
        public static long time => start + (long)Time.time;

        public static string SecToTime(float seconds)
        {
            var t = TimeSpan.FromSeconds(Math.Max(0, (long)seconds));
            // For example, 3725 seconds gives "1h 2m" and 65 gives "1m 5s"; negative counts are
            // clamped to "0s".
            if (t.TotalHours >= 1) return $"{(int)t.TotalHours}h {t.Minutes}m";
            return t.Minutes > 0 ? $"{t.Minutes}m {t.Seconds}s" : $"{t.Seconds}s";
        }

        public static string SecToTimeWithoutLetters(long seconds) => TimeSpan.FromSeconds(seconds).ToString(@"hh\:mm\:ss");
    }
}
