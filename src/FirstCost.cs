using UnityEngine;

public class FirstCost : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Hides only this popup; nothing here brings it back.
    /// </summary>
    public void CloseTap()
    {
        this.gameObject.SetActive(false);
    }
}
