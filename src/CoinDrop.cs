/*
 * Throws a dropped coin upward at a random speed and pulls it down and sideways with a constant
 * random force on each physics step. After fallbacktime seconds, or at once when clicked, it hands
 * the coin to AnimationNGUIPath and shows the gold text, except for offline gold.
 */
using UnityEngine;
using System;
using W3b.Sine;

public class CoinDrop : MonoBehaviour {
	
	public GameObject cube;
	private Vector3 Forcedirection = new Vector3();
	public float fallbacktime = 3f;
	public GoldDropNumType type;
	public BigNum gold = 0;
	public bool Guid = true;
	
	void Start()
	{
		cube = GameObject.Find("pickUpCoin");
		
		rigidbody.velocity = Vector3.up * UnityEngine.Random.Range(500f, 900f);
		Forcedirection.x = UnityEngine.Random.Range(-500f, 500f);
		Forcedirection.y = UnityEngine.Random.Range(-1600f, -1800f);
		
		UIEventListener.Get(transform.gameObject).onClick = (GameObject o)=>
		{
			fallbacktime = 0;
			cube.GetComponent<PickUpCoin>().clickCoin(this.gameObject.transform.position);
		};
	}

	void Update()
	{
		fallbacktime -= Time.deltaTime;
		
		if(fallbacktime < 0)
		{
			transform.GetComponent<AnimationNGUIPath>().enabled = true;
			// Disabling itself stops Update, so the gold text is added only once.
			transform.GetComponent<CoinDrop>().enabled = false;
			if(type != GoldDropNumType.OfflineGold)
			{
				NGUI_Main.addGoldTxt(gold, this.gameObject, type);
			}
		}
	}
	
    void FixedUpdate()
	{
		rigidbody.AddForce(Forcedirection);
	}
	
	

}
