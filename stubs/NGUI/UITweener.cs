// Stand-in for NGUI's UITweener, written for this project's host from the game's callers:
// a one-shot tween over `duration` seconds of simulated time (Time.deltaTime) that starts when the
// component is started or enabled, disables itself at the end and then, if set, sends
// callWhenFinished to eventReceiver (NGUI's legacy finish callback, still used by the game).
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    /// <summary>Seconds the tween takes.</summary>
    public float duration = 1f;

    /// <summary>Object that receives callWhenFinished by SendMessage when the tween ends.</summary>
    public GameObject eventReceiver;

    /// <summary>Name of the method called on eventReceiver when the tween ends.</summary>
    public string callWhenFinished;

    private float mElapsed;

    /// <summary>0..1 progress of the tween.</summary>
    public float tweenFactor
    {
        get
        {
            if (duration <= 0f)
                return 1f;
            float f = mElapsed / duration;
            return f < 0f ? 0f : (f > 1f ? 1f : f);
        }
    }

    /// <summary>Restarts the tween from its beginning.</summary>
    public void ResetToBeginning()
    {
        mElapsed = 0f;
    }

    void OnEnable()
    {
        mElapsed = 0f;
    }

    void Start()
    {
        mElapsed = 0f;
        OnUpdate(tweenFactor, false);
    }

    void Update()
    {
        mElapsed += Time.deltaTime;
        float factor = tweenFactor;
        bool finished = factor >= 1f;
        OnUpdate(factor, finished);
        if (finished)
        {
            enabled = false;
            if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
                eventReceiver.SendMessage(callWhenFinished);
        }
    }

    /// <summary>Applies the tween at the given 0..1 factor.</summary>
    protected abstract void OnUpdate(float factor, bool isFinished);
}
