// Stand-in for NGUI's TweenPosition, written for this project's host from the game's callers:
// moves transform.localPosition from `from` to `to` over the tween's duration (see UITweener).
using UnityEngine;

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    /// <summary>Tweens go's local position from where it is now to pos over duration seconds,
    /// reusing the object's TweenPosition if it has one.</summary>
    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition comp = go.GetComponent<TweenPosition>();
        if (comp == null)
            comp = go.AddComponent<TweenPosition>();
        comp.from = go.transform.localPosition;
        comp.to = pos;
        comp.duration = duration;
        comp.ResetToBeginning();
        comp.enabled = true;
        return comp;
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        float f = factor;
        transform.localPosition = new Vector3(
            from.x + (to.x - from.x) * f,
            from.y + (to.y - from.y) * f,
            from.z + (to.z - from.z) * f);
    }
}
