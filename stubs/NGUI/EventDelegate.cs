// Stand-in for NGUI's EventDelegate, written for this project's host from the game's callers:
// a parameterless callback kept in a List<EventDelegate> (UIToggle.onChange) and run by Execute.
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    private Callback mCallback;

    public EventDelegate()
    {
    }

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    /// <summary>Runs the callback; false when there is none.</summary>
    public bool Execute()
    {
        if (mCallback == null)
            return false;
        mCallback();
        return true;
    }

    /// <summary>Adds the callback to the list unless an equal callback is already there (as NGUI does);
    /// returns the entry that holds it.</summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        if (list == null)
            return null;
        for (int i = 0; i < list.Count; i++)
        {
            EventDelegate d = list[i];
            if (d != null && d.mCallback != null && d.mCallback.Equals(callback))
                return d;
        }
        EventDelegate ed = new EventDelegate(callback);
        list.Add(ed);
        return ed;
    }

    /// <summary>Runs every entry of the list, in order (a copy of the list, so entries may add or remove).</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
            return;
        EventDelegate[] copy = list.ToArray();
        for (int i = 0; i < copy.Length; i++)
        {
            if (copy[i] != null)
                copy[i].Execute();
        }
    }
}
