// Stand-in for UFPS's vp_Timer, written for this project's host from the game's callers:
// delayed and repeating callbacks driven by the engine's frames. A hidden MonoBehaviour on a
// GameObject made on demand ("vp_Timers") fires the due timers in its Update, by Time.time.
// iterations -1 repeats forever (the delay is also the time between repeats), n fires n times.
// A Handle follows one timer: Active, Duration (seconds since it started), Cancel.
using System;
using System.Collections.Generic;
using UnityEngine;

public class vp_Timer : MonoBehaviour
{
    public delegate void Callback();
    public delegate void ArgCallback(object args);

    // Tolerance for the simulated clock's float sums (50 steps of 0.02 may give 0.9999999).
    private const float Epsilon = 0.0001f;

    private static readonly List<TimerEvent> events = new List<TimerEvent>();
    private static vp_Timer runner;

    /// <summary>Calls callback once after delay seconds.</summary>
    public static void In(float delay, Callback callback, Handle timerHandle)
    {
        Schedule(delay, callback, null, null, 1, timerHandle);
    }

    /// <summary>Calls callback after delay seconds, iterations times (-1: forever), delay apart.</summary>
    public static void In(float delay, Callback callback, int iterations, Handle timerHandle = null)
    {
        Schedule(delay, callback, null, null, iterations, timerHandle);
    }

    /// <summary>As In, handing arguments back to the callback unchanged.</summary>
    public static void In(float delay, ArgCallback callback, object arguments, int iterations, Handle timerHandle)
    {
        Schedule(delay, null, callback, arguments, iterations, timerHandle);
    }

    /// <summary>Stopwatch: the handle becomes Active and its Duration counts up until it is cancelled.</summary>
    public static void Start(Handle timerHandle)
    {
        if (timerHandle == null)
            return;
        timerHandle.Cancel();
        TimerEvent e = new TimerEvent();
        e.StartTime = Time.time;
        e.Stopwatch = true;
        e.Iterations = -1;
        e.Handle = timerHandle;
        timerHandle.Event = e;
        events.Add(e);
        EnsureRunner();
    }

    /// <summary>Cancels every timer whose callback method has this name.</summary>
    public static void CancelAll(string methodName)
    {
        TimerEvent[] all = events.ToArray();
        for (int i = 0; i < all.Length; i++)
        {
            if (all[i].MethodName == methodName)
                all[i].Cancel();
        }
    }

    private static void Schedule(float delay, Callback callback, ArgCallback argCallback, object arguments, int iterations, Handle handle)
    {
        if (callback == null && argCallback == null)
            return;
        if (iterations == 0)
            return;
        if (handle != null)
            handle.Cancel();
        TimerEvent e = new TimerEvent();
        e.Function = callback;
        e.ArgFunction = argCallback;
        e.Arguments = arguments;
        e.Iterations = iterations < 0 ? -1 : iterations;
        e.Interval = delay < 0f ? 0f : delay;
        e.StartTime = Time.time;
        e.DueTime = e.StartTime + e.Interval;
        e.Handle = handle;
        if (handle != null)
            handle.Event = e;
        events.Add(e);
        EnsureRunner();
    }

    private static void EnsureRunner()
    {
        if (runner != null)
            return;
        GameObject go = new GameObject("vp_Timers");
        UnityEngine.Object.DontDestroyOnLoad(go);
        runner = go.AddComponent<vp_Timer>();
    }

    void Update()
    {
        if (runner != this)
            return;
        float now = Time.time;
        TimerEvent[] all = events.ToArray();
        for (int i = 0; i < all.Length; i++)
        {
            TimerEvent e = all[i];
            if (e.Done || e.Stopwatch)
                continue;
            // A long frame may owe several firings; a zero interval fires once a frame.
            int guard = 0;
            while (!e.Done && now + Epsilon >= e.DueTime && guard < 10000)
            {
                guard++;
                e.Fire();
                if (e.Done)
                    break;
                if (e.Iterations > 0)
                {
                    e.Iterations--;
                    if (e.Iterations == 0)
                    {
                        e.Finish();
                        break;
                    }
                }
                e.DueTime += e.Interval;
                if (e.Interval <= 0f)
                {
                    e.DueTime = now + Epsilon * 2f;
                    break;
                }
            }
        }
    }

    void OnDestroy()
    {
        if (runner == this)
            runner = null;
    }

    internal sealed class TimerEvent
    {
        public Callback Function;
        public ArgCallback ArgFunction;
        public object Arguments;
        public int Iterations;
        public float Interval;
        public float StartTime;
        public float DueTime;
        public bool Stopwatch;
        public bool Done;
        public Handle Handle;

        public string MethodName
        {
            get
            {
                if (Function != null)
                    return Function.Method.Name;
                if (ArgFunction != null)
                    return ArgFunction.Method.Name;
                return null;
            }
        }

        public void Fire()
        {
            try
            {
                if (Function != null)
                    Function();
                else if (ArgFunction != null)
                    ArgFunction(Arguments);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("Exception: " + ex);
            }
        }

        public void Finish()
        {
            Done = true;
            events.Remove(this);
            if (Handle != null && Handle.Event == this)
                Handle.Event = null;
        }

        public void Cancel()
        {
            Finish();
        }
    }

    /// <summary>Follows the timer it was last passed to In/Start with.</summary>
    public class Handle
    {
        internal TimerEvent Event;

        /// <summary>True while the timer is scheduled (not finished or cancelled).</summary>
        public bool Active
        {
            get { TimerEvent e = Event; return e != null && !e.Done; }
        }

        /// <summary>Seconds since the timer was started (0 when none is active).</summary>
        public float Duration
        {
            get { TimerEvent e = Event; return e != null && !e.Done ? Time.time - e.StartTime : 0f; }
        }

        /// <summary>Cancels the timer.</summary>
        public void Cancel()
        {
            TimerEvent e = Event;
            if (e != null)
                e.Cancel();
            Event = null;
        }

        /// <summary>Cancels the timer (same as Cancel).</summary>
        public void CancelAll()
        {
            Cancel();
        }
    }
}
