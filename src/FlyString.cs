using UnityEngine;

/// <summary>
/// Destroy is public so it can be called as an end callback, for example from a tween.
/// </summary>
public class FlyString : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void Destroy()
	{
		Destroy(this.gameObject);
	}
}
