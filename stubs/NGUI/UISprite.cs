// Stand-in for NGUI's UISprite, written for this project's host from the game's callers:
// only the name of the atlas sprite it shows.
using UnityEngine;

public class UISprite : MonoBehaviour
{
    private string mSpriteName;

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value; }
    }
}
