// Stand-in for NGUI's UIScrollView, written for this project's host from the game's callers.
// Nothing is drawn or dragged here, so resetting the scroll position has nothing to do.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public void ResetPosition()
    {
    }
}
