// Stand-in for the Unity engine's frame loop, clock, coroutines and small value types.
// Time is simulated: Time.Advance(seconds) is the one call that moves it, in frames of 0.1 s; each frame
// runs the pending Start messages, then every coroutine that is due (tweens run as coroutines too).
// Nothing sleeps.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        static int frames;
        public static float time => frames / 10f;
        /// <summary>
        /// Each frame here is a fixed 0.1 s, and time moves only through Advance; in Unity,
        /// deltaTime is the measured length of the last frame.
        /// </summary>
        public static float deltaTime => 0.1f;

        public static void Advance(float seconds)
        {
            for (int i = 0, n = (int)Math.Round(seconds * 10); i < n; i++)
            {
                frames++;
                Engine.Frame();
            }
        }
    }

    static class Engine
    {
        internal static readonly List<MonoBehaviour> starts = new List<MonoBehaviour>();
        static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because " + owner.name + " is inactive");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine };
            running.Add(c);
            Step(c);
            return c;
        }

        internal static void Stop(Predicate<Coroutine> match) => running.RemoveAll(match);

        static void Step(Coroutine c)
        {
            if (!c.routine.MoveNext())
            {
                running.Remove(c);
                return;
            }
            // Any yield other than WaitForSeconds, a yielded Coroutine included, resumes on the
            // next frame; Unity makes a yielded Coroutine wait until that coroutine has finished.
            c.wake = Time.time + (c.routine.Current is WaitForSeconds w ? w.seconds : 0.05f);
        }

        internal static void Frame()
        {
            var due = starts.ToList();
            starts.Clear();
            foreach (var m in due) m.RunStart();
            foreach (var c in running.ToList())
                if (running.Contains(c) && c.wake <= Time.time + 0.001f) Step(c);
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float wake;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("error: " + message);
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public override string ToString() => $"({x}, {y}, {z})";
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
    }

    public class PropertyAttribute : Attribute { }
    public sealed class SerializeField : Attribute { }
    public sealed class HideInInspector : Attribute { }
    public sealed class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    public sealed class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string tooltip) { } }

    /// <summary>A blank placeholder: the art is missing, only the name is kept.</summary>
    public sealed class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public sealed class Canvas : Behaviour { }

    /// <summary>Records the state it was told to cross-fade to.</summary>
    public class Animator : Behaviour
    {
        public string state;
        public void CrossFade(string stateName, float transitionDuration) => state = stateName;
    }

    /// <summary>Records the clip played; a clip plays for a fixed second of simulated time.</summary>
    public sealed class Animation : Behaviour
    {
        public string clip;
        float until;
        public bool isPlaying => Time.time < until;
        public void Stop() => until = 0;

        public bool Play(string animation)
        {
            clip = animation;
            until = Time.time + 1;
            return true;
        }
    }

    /// <summary>Records that it played.</summary>
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }
}
