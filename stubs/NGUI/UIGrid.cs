// Stand-in for NGUI's UIGrid, written for this project's host from the game's callers:
// the children in name order (ordinal; inactive ones left out unless hideInactive is off), and
// Reposition laying them out in a column.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    /// <summary>Distance between two rows laid out by Reposition.</summary>
    public float cellHeight = 200f;

    /// <summary>Whether inactive children are left out (NGUI's default) or listed too.</summary>
    public bool hideInactive = true;

    /// <summary>The (active) children of this object, sorted by name (ordinal).</summary>
    public List<Transform> GetChildList()
    {
        Transform t = transform;
        List<Transform> result = new List<Transform>();
        for (int i = 0; i < t.childCount; i++)
        {
            Transform child = t.GetChild(i);
            if (child != null && (!hideInactive || child.gameObject.activeSelf))
                result.Add(child);
        }
        // A stable sort keeps the child order among equal names.
        List<Transform> sorted = new List<Transform>(result.Count);
        for (int i = 0; i < result.Count; i++)
        {
            int at = sorted.Count;
            while (at > 0 && string.CompareOrdinal(sorted[at - 1].name, result[i].name) > 0)
                at--;
            sorted.Insert(at, result[i]);
        }
        return sorted;
    }

    /// <summary>Lays the active children out top to bottom, one cellHeight apart.</summary>
    public void Reposition()
    {
        List<Transform> children = GetChildList();
        for (int i = 0; i < children.Count; i++)
        {
            Transform child = children[i];
            Vector3 p = child.localPosition;
            child.localPosition = new Vector3(0f, -i * cellHeight, p.z);
        }
    }
}
