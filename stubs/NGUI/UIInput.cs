// Stand-in for NGUI's UIInput, written for this project's host from the game's callers:
// the typed value, shown by (and read back from) its label. The host types by setting value.
using UnityEngine;

public class UIInput : MonoBehaviour
{
    /// <summary>The label that shows the text (a view file sets it with @path).</summary>
    public UILabel label;

    private string mValue = "";

    public string value
    {
        get { return label != null ? label.text : mValue; }
        set
        {
            mValue = value ?? "";
            if (label != null)
                label.text = mValue;
        }
    }
}
