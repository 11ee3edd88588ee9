// Stand-in for NGUI's UIButton, written for this project's host from the game's callers:
// only isEnabled. A disabled button takes no touch: UICamera.Press/Click deliver nothing to its object.
using UnityEngine;

public class UIButton : MonoBehaviour
{
    private bool mIsEnabled = true;

    public bool isEnabled
    {
        get { return mIsEnabled; }
        set { mIsEnabled = value; }
    }
}
