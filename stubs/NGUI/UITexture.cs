// Stand-in for NGUI's UITexture, written for this project's host from the game's callers:
// the texture it draws and its tint (UIWidget.color in NGUI).
using UnityEngine;

public class UITexture : MonoBehaviour
{
    private Texture mTexture;
    private Color mColor = Color.white;

    public Texture mainTexture
    {
        get { return mTexture; }
        set { mTexture = value; }
    }

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }
}
