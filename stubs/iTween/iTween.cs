// Stand-in for the iTween plug-in, written for this project's host from the game's callers:
// MoveTo glides an object to x/y/z over "time" seconds (linear) and then sends "oncomplete" to
// "oncompletetarget" (or to the moved object). One iTween component per object does the moving;
// a new MoveTo on the same object replaces the move in progress.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear
    }

    private Vector3 mFrom;
    private Vector3 mTo;
    private float mTime;
    private float mElapsed;
    private bool mLocal;
    private bool mRunning;
    private string mOnComplete;
    private GameObject mOnCompleteTarget;

    /// <summary>Keys: "x", "y", "z" (missing ones keep the current value), "time" (seconds, default 1),
    /// "islocal" (move localPosition instead of position), "oncomplete", "oncompletetarget", "easeType"
    /// (linear only).</summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        if (target == null)
            return;
        if (args == null)
            args = new Hashtable();
        iTween tween = target.GetComponent<iTween>();
        if (tween == null)
            tween = target.AddComponent<iTween>();

        bool isLocal = args.ContainsKey("islocal") && Convert.ToBoolean(args["islocal"]);
        Vector3 from = isLocal ? target.transform.localPosition : target.transform.position;
        tween.mLocal = isLocal;
        tween.mFrom = from;
        tween.mTo = new Vector3(
            args.ContainsKey("x") ? Convert.ToSingle(args["x"]) : from.x,
            args.ContainsKey("y") ? Convert.ToSingle(args["y"]) : from.y,
            args.ContainsKey("z") ? Convert.ToSingle(args["z"]) : from.z);
        tween.mTime = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
        tween.mElapsed = 0f;
        tween.mOnComplete = args.ContainsKey("oncomplete") ? args["oncomplete"] as string : null;
        tween.mOnCompleteTarget = args.ContainsKey("oncompletetarget") ? args["oncompletetarget"] as GameObject : target;
        tween.mRunning = true;
        tween.enabled = true;
    }

    void Update()
    {
        if (!mRunning)
            return;
        mElapsed += Time.deltaTime;
        float f = mTime > 0f ? mElapsed / mTime : 1f;
        if (f > 1f) f = 1f;
        Vector3 p = new Vector3(
            mFrom.x + (mTo.x - mFrom.x) * f,
            mFrom.y + (mTo.y - mFrom.y) * f,
            mFrom.z + (mTo.z - mFrom.z) * f);
        if (mLocal)
            transform.localPosition = p;
        else
            transform.position = p;
        if (f >= 1f)
        {
            mRunning = false;
            enabled = false;
            if (!string.IsNullOrEmpty(mOnComplete) && mOnCompleteTarget != null)
                mOnCompleteTarget.SendMessage(mOnComplete);
        }
    }
}
