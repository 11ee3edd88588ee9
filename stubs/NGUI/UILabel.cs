// Stand-in for NGUI's UILabel, written for this project's host from the game's callers:
// only the text the label shows (read and written by the game, printed by the host).
using UnityEngine;

public class UILabel : MonoBehaviour
{
    private string mText = "";

    /// <summary>The label's text; never null (null is stored as "").</summary>
    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }
}
