// Stand-in for NGUI's UISlider, written for this project's host from the game's callers:
// the bar's fill value (UIProgressBar.value in NGUI), kept within 0..1 as NGUI does.
using UnityEngine;

public class UISlider : MonoBehaviour
{
    private float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            float v = value;
            if (float.IsNaN(v) || v < 0f) v = 0f;
            else if (v > 1f) v = 1f;
            mValue = v;
        }
    }
}
