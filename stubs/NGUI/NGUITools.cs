// Stand-in for NGUI's NGUITools, written for this project's host from the game's callers:
// only AddChild, which the game uses to clone a list row template under the row's parent.
using UnityEngine;

public static class NGUITools
{
    /// <summary>Instantiates prefab as a new child of parent. The copy keeps the prefab's name and its
    /// local position, rotation (euler angles) and scale (the callers rename the rows and let UIGrid lay them out).</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab) as GameObject;
        if (go == null)
            return null;
        go.name = prefab.name;
        if (parent != null)
        {
            Transform src = prefab.transform;
            Vector3 localPosition = src.localPosition;
            Vector3 localEulerAngles = src.localEulerAngles;
            Vector3 localScale = src.localScale;
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = localPosition;
            t.localEulerAngles = localEulerAngles;
            t.localScale = localScale;
        }
        return go;
    }
}
