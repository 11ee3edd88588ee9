// Stand-in for NGUI's UIToggle, written for this project's host from the game's callers:
// a checkbox / tab. In a group (> 0) at most one toggle is on; onChange runs when value changes,
// with UIToggle.current set to the toggle that changed. A click turns a grouped toggle on and
// flips an ungrouped one.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    /// <summary>The toggle whose onChange is running (null outside of it).</summary>
    public static UIToggle current;

    // Live toggles (registered on Awake, so prefab assets are not in it).
    private static readonly List<UIToggle> list = new List<UIToggle>();

    /// <summary>Toggles sharing a group number above 0 are exclusive.</summary>
    public int group = 0;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    /// <summary>The inspector's starting state: a toggle that starts active turns on at Start.</summary>
    public bool startsActive;

    private bool mIsActive;

    public bool value
    {
        get { return mIsActive; }
        set { Set(value); }
    }

    /// <summary>The live, enabled toggle of the group that is on, or null.</summary>
    public static UIToggle GetActiveToggle(int group)
    {
        for (int i = 0; i < list.Count; i++)
        {
            UIToggle t = list[i];
            if (t != null && t.group == group && t.mIsActive && t.IsLive())
                return t;
        }
        return null;
    }

    void Awake()
    {
        if (onChange == null)
            onChange = new List<EventDelegate>();
        if (!list.Contains(this))
            list.Add(this);
    }

    void Start()
    {
        if (startsActive)
            Set(true);
    }

    void OnDestroy()
    {
        list.Remove(this);
    }

    void OnClick()
    {
        if (!enabled)
            return;
        if (group != 0)
            value = true;
        else
            value = !value;
    }

    private bool IsLive()
    {
        return enabled && gameObject.activeInHierarchy;
    }

    private void Set(bool state)
    {
        if (mIsActive == state)
            return;

        if (state && group != 0)
        {
            UIToggle[] others = list.ToArray();
            for (int i = 0; i < others.Length; i++)
            {
                UIToggle t = others[i];
                if (t != null && t != this && t.group == group && t.mIsActive && t.IsLive())
                    t.Set(false);
            }
        }

        mIsActive = state;

        UIToggle previous = current;
        current = this;
        try
        {
            EventDelegate.Execute(onChange);
        }
        finally
        {
            current = previous;
        }
    }
}
