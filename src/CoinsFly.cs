/*
 * Moves a coin over 1.1 seconds to a random x between minX and maxX at a y of -38. It then waits 3
 * seconds, or for a click, before flying the coin to the player's gold display. The flight credits
 * the gold and shows a rising text with the amount, and when the 0.8-second tween ends the coin is
 * destroyed.
 */
using UnityEngine;
using System.Collections;
using W3b.Sine;

public class CoinsFly : MonoBehaviour {

	private Transform playerGold;
	public BigNum gold;
	
	public int maxX = 300,minX = -300;

	// Use this for initialization
	void Start () 
	{
		var ngui = BSingleton<NGUIManager>.Instance.GetNGUIScript<NGUI_Main>("NGUI_Main");
		if (null != ngui)
		{
			playerGold = ngui.playerGoldObject;
		}

		Init();
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	void Init()
	{
		var x = UnityEngine.Random.Range(minX,maxX);
		var y = -38;
		var z = transform.localPosition.z;
		Hashtable args = new Hashtable();
		args.Add("easeType", iTween.EaseType.linear);
		args.Add("time", 1.1f);
		
		args.Add("x", x); 
		args.Add("y", y); 
		args.Add("z", z); 
		// iTween calls DropEnd by name on this object when the move finishes.
		args.Add("oncomplete","DropEnd");
		args.Add("oncompletetarget",this.gameObject);
		iTween.MoveTo(this.gameObject, args);
	}
	
	void DropEnd()
	{
		var playerTime = UnityEngine.Random.RandomRange(2.2f,3.5f);
		Invoke("CoinsFlyToPlayerGold",3);
		
		UIEventListener.Get(this.gameObject).onClick = (GameObject o) =>
		{
			// Cancelling the pending Invoke keeps a click from crediting gold a second time.
			CancelInvoke("CoinsFlyToPlayerGold");
			CoinsFlyToPlayerGold();
		};
	}
	
	void CoinsFlyToPlayerGold()
	{
		// The click handler is removed first, so a click during the flight cannot start it again.
		UIEventListener.Get(this.gameObject).onClick = null;
		Hashtable args = new Hashtable();
		args.Add("easeType", iTween.EaseType.linear);
		args.Add("time", 0.8f);
		
		args.Add("x", playerGold.localPosition.x); 
		args.Add("y", playerGold.localPosition.y); 
		args.Add("z", playerGold.localPosition.z); 
		args.Add("oncomplete","goldFly");
		args.Add("oncompletetarget",this.gameObject);
		addGoldTxt();
		iTween.MoveTo(this.gameObject, args);
		
		BSingleton<PlayerData>.Instance.GoldAdd(gold);
	}
	
	void addGoldTxt()
	{
		var content = BSingleton<LoaderControlRes>.Instance.LoadByName("CoinsFlyString");
		GameObject go = Instantiate(content) as GameObject;
		go.transform.parent = transform.parent;
		// The text starts 20 units to the right of and 30 above the coin, and its TweenPosition
		// then lifts it another 120.
		go.transform.localPosition = new Vector3(transform.localPosition.x + 20, transform.localPosition.y + 30, transform.localPosition.z);
		go.GetComponent<UILabel>().text = BigMathTool.GetBigNumDes(gold);
		TweenPosition tp = go.GetComponent<TweenPosition>();
		
		tp.from = go.transform.localPosition;
		tp.to = new Vector3(go.transform.localPosition.x,go.transform.localPosition.y+120,go.transform.localPosition.z);
		go.SetActive(true);
	}
	
	/// <summary>
	/// This is named as the oncomplete of the flight tween; the gold was already credited when the
	/// flight began.
	/// </summary>
	void goldFly()
	{
		Destroy(this.gameObject);
	}
}
