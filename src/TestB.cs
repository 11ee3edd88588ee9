using UnityEngine;

/// <summary>
/// On "PlayerBtn": isOk is true while the "player level-up" tutorial step is not done yet.
/// </summary>
public class TestB : MonoBehaviour
{
    public bool isOk;
}
