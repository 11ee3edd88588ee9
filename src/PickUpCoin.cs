using UnityEngine;

/// <summary>
/// Pick-up marker on the "pickUpCoin" object: a tapped coin moves it to where the coin was.
/// </summary>
public class PickUpCoin : MonoBehaviour
{
    public void clickCoin(Vector3 worldPosition)
    {
        transform.position = worldPosition;
    }
}
