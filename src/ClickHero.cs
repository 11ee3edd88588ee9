using UnityEngine;

/// <summary>
/// On "HeroBtn": isOk is true while the "get a hero" tutorial step is not done yet.
/// </summary>
public class ClickHero : MonoBehaviour
{
    public bool isOk;
}
