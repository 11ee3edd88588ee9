/// <summary>
/// Game log: every message goes to the Unity console with a prefix naming its kind.
/// </summary>
public static class Log
{
    public static void Debug(string msg)
    {
        UnityEngine.Debug.Log("[Debug] " + msg);
    }

    public static void Error(string msg)
    {
        UnityEngine.Debug.Log("[Error] " + msg);
    }

    /// <summary>
    /// Takes any object (texts, widgets); it is printed with its ToString.
    /// </summary>
    public static void Write(object msg)
    {
        UnityEngine.Debug.Log("[Write] " + msg);
    }
}
