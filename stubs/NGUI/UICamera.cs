// Stand-in for NGUI's UICamera, written for this project's host from the game's callers:
// currentCamera (the camera of the current touch), plus the host's input helpers Press and Click,
// which deliver to a widget what NGUI's UICamera sends for a touch on it.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    /// <summary>The camera that saw the current touch (made on demand by Press/Click).</summary>
    public static Camera currentCamera;

    /// <summary>A touch going down (pressed true) or up (false) on go: sends OnPress(pressed) to every
    /// component of go. Nothing happens when go is missing, inactive, or has a UIButton whose
    /// isEnabled is false. The touch (Input.mousePosition and touch 0) is at go's position, which the
    /// stand-in camera maps 1:1 between screen and world.</summary>
    public static void Press(GameObject go, bool pressed)
    {
        if (!Touch(go))
            return;
        go.SendMessage("OnPress", pressed);
    }

    /// <summary>A tap on go: Press(true), Press(false), then OnClick to every component of go
    /// (each step checked again, as the game may disable or hide the widget on the way).</summary>
    public static void Click(GameObject go)
    {
        Press(go, true);
        Press(go, false);
        if (!Touch(go))
            return;
        go.SendMessage("OnClick");
    }

    // Sets the camera and the touch position; false when go cannot take the touch.
    private static bool Touch(GameObject go)
    {
        if (go == null || !go.activeInHierarchy)
            return false;
        UIButton button = go.FindComponent(typeof(UIButton)) as UIButton;
        if (button != null && !button.isEnabled)
            return false;
        if (currentCamera == null)
        {
            GameObject camera = new GameObject("UICamera");
            Object.DontDestroyOnLoad(camera);
            currentCamera = camera.AddComponent<Camera>();
        }
        Vector3 p = go.transform.position;
        Input.mousePosition = p;
        Input.SetTouch(new Vector2(p.x, p.y));
        return true;
    }
}
