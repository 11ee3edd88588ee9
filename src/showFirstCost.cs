/*
 * Drives a shop panel that sells three hero packs in a fixed sequence, plus several diamond packs,
 * through a native payment library. Awake hands the Android activity to the library. Start records
 * layout positions, parks all panel pieces off-screen, spawns heroes already owned and picks the
 * current pack from the first, second and thred flags. A purchase call (payOne, payTwo, payThree
 * or Buy) starts a native payment and sets buyHero or buyDiam; the reply arrives in PayResult,
 * which calls Request to grant rewards and advance witch. Escape asks the library for an exit
 * dialog whose answer reaches ExitResult.
 */
using UnityEngine;
using System.Collections;
using System.Runtime.InteropServices;
using W3b.Sine;


public class showFirstCost : MonoBehaviour {

	/// <summary>
	/// Entry points of the native payment library. Every call takes the current Android activity as
	/// a raw pointer, fetched the same way Awake does, and each gameObject/method string pair names
	/// where the reply is sent back.
	/// </summary>
	[DllImport("sfunityoffline")]
	private static extern void onInit(System.IntPtr context);
	
	[DllImport("sfunityoffline")]
	private static extern void onInit_listener(System.IntPtr context, string gameObject, string listener);
	
	[DllImport("sfunityoffline")]
	private static extern void onExit(System.IntPtr context);
	
	[DllImport("sfunityoffline")]
	private static extern void onExitWithUI(System.IntPtr context, string gameObject, string runtimeScriptMethod);
	
	[DllImport("sfunityoffline")]
	private static extern void pay(System.IntPtr context, string id, string gameObject, string runtimeScriptMethod);
	
	[DllImport("sfunityoffline")]
	private static extern int isPaid(System.IntPtr context, string id);
	
	[DllImport("sfunityoffline")]
	private static extern void viewMoreGames(System.IntPtr context);
	
	[DllImport("sfunityoffline")]
	private static extern int isMusicEnabled(System.IntPtr context);
	
	[DllImport("sfunityoffline")]
	private static extern void onPause(System.IntPtr context);
	
	[DllImport("sfunityoffline")]
	private static extern void onResume(System.IntPtr context);
	
	[DllImport("sfunityoffline")]
	private static extern void setPaid(System.IntPtr context, string id);
	
	[DllImport("sfunityoffline")]
	private static extern void extend(System.IntPtr context, string data, string gameObject, string listener);



	public GameObject mingren;
	public GameObject zuozhu;
	public GameObject liudao;
	public Vector3 copyNow;
	/// <summary>
	/// Diamond amount set by Buy and granted by Request once a diamond payment succeeds; for
	/// example, Item5 sets 600.
	/// </summary>
	BigNum howMany = 0;
	/// <summary>
	/// Index 0 to 2 of the hero pack on offer. witchOne chooses it from the ownership flags, and
	/// Request advances it by one after each hero purchase.
	/// </summary>
	private int witch;
	/// <summary>
	/// Local position of cost[0], reused by ShowTap as the on-screen spot for every cost panel.
	/// </summary>
	public Vector3 a;
	public Vector3 iconPos;
	/// <summary>
	/// first, second and thred mark which hero packs are owned; getHero spawns one hero per true
	/// flag, and witchOne reads them in order.
	/// </summary>
	public bool first;
	public bool second;
	public bool thred;
	/// <summary>
	/// Set by Request on a Success message and cleared again inside each hero branch, so only one
	/// hero branch runs per call.
	/// </summary>
	public bool paySuccess;
	public bool buyDiam;

	public GameObject playerGu;
	/// <summary>
	/// buyHero and buyDiam record which kind of purchase is pending so Request knows what to grant.
	/// buyHero is set by the pay methods and cleared on grant, on a failed reply or by DoNotBuy.
	/// </summary>
	public bool buyHero;
	public GameObject backGround;
	public GameObject Main;


	System.DateTime now;
	public GameObject b;
	public GameObject[] cost = new GameObject[3];
	public GameObject[] icons = new GameObject[3];
	public GameObject[] copyIcons = new GameObject[3];
	public string payMessage = "ff";
	/// <summary>
	/// Lets Update delete the NGUI_Achievement panel once, on the first frame after Start adds it.
	/// </summary>
	public bool isFirst = true;
	
	/// <summary>
	/// Order id passed to the analytics charge request and reused for the matching charge-success
	/// call in Request.
	/// </summary>
	public string order = string.Empty;


	public TDGAAccount account;
	/// <summary>
	/// Position the panel returns to in Update; it is captured in Start before the panel is moved
	/// away.
	/// </summary>
	public Vector3 AllPos = new Vector3();

	public bool show = true;

	/// <summary>
	/// Fixed message PayResult hands to Request on a status of "0"; Request grants rewards only for
	/// "Success".
	/// </summary>
	public string results="Success";

	string goodName = string.Empty;
	string desc = string.Empty;
	string paytype = string.Empty;
	private int money;
	public bool isQuerying = false;
	private string str = "show result";

	public bool isDebug = false;
	
	public bool isPause = false;
	public bool isFocus = false;
	
	public ArrayList orderIds = new ArrayList();

	public static bool bLogined = false;
	struct OderId{
		public int retry;	//当前已重试次数
		public string orderId;
	}
	void Awake()
	{
		// The native init needs the Java activity, so it runs only on Android. The using blocks
		// release the Java references once the pointer has been passed.
		if(Application.platform == RuntimePlatform.Android)
		{
			using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					onInit(jo.GetRawObject());
				}
			}
		}
	}
	
	// Use this for initialization
	void Start () {
		TalkingDataGA.OnStart("YOUR_TALKINGDATA_APP_ID", "xm");
		// Registers an anonymous analytics account keyed by device id, named after the player and
		// levelled at the current gate; each purchase method refreshes that level.
		account = TDGAAccount.SetAccount(TalkingDataGA.GetDeviceId());
		account.SetAccountType(AccountType.ANONYMOUS);
		account.SetAccountName(BSingleton<PlayerData>.Instance.PlayerName);
		account.SetLevel(BSingleton<PlayerStage>.Instance.CurGate);

		// Update puts this local position back once the guide reports the hero step done. Until
		// then the panel sits at (1000,1000,1000), the spot this class uses for hiding.
		AllPos = gameObject.transform.localPosition;
		gameObject.transform.position = new Vector3 (1000, 1000, 1000);
		BSingleton<NGUIManager>.Instance.Add<NGUI_Achievement> ("NGUI_Achievement");
		Main = GameObject.Find ("Main");

		// Reference positions are read from element 0 before the loop parks every element;
		// otherwise they would all be (1000,1000,1000). One position per array serves all three
		// items.
		copyNow = copyIcons[0].transform.localPosition;
		iconPos = icons[0].transform.localPosition;
		a = cost[0].transform.localPosition;
		for(int i = 0; i < 3; i++){
			ClosTap(cost[i]);
			ClosTap(icons[i]);
			ClosTap(copyIcons[i]);
		}
		// Owned heroes are spawned before witchOne picks the next offer. With thred set, all three
		// packs are owned, so the panel and background are hidden.
		getHero();
		if(thred == true){
			gameObject.transform.localPosition = new Vector3(1000,1000,1000);
			backGround.SetActive(false);
		}
		witchOne();
	}

	void Update(){
		// On Escape the native library shows an exit dialog and reports back to ExitResult on the
		// object named firstCost.
		if (Input.GetKeyUp (KeyCode.Escape)) {
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity")) {
					onExitWithUI (jo.GetRawObject (), "firstCost", "ExitResult");
				}
			}
		}
		// show makes this a one-shot: the panel moves back to AllPos on the first frame the guide
		// flag is true and is not repositioned again.
		if (Main.GetComponent <GuidLog>().playerGetHeroDone == true && show) {
			gameObject.transform.position = AllPos;
			show = false;
		}
		if (isFirst) {
			BSingleton<NGUIManager>.Instance.Delete("NGUI_Achievement");
			isFirst = false;
		}

	}
	/// <summary>
	/// Shows the cost panel for the current witch; the other cost panels stay parked from Start.
	/// </summary>
	public void ShowCost(){
		ShowTap(cost[witch]);
	}
	public void ClosTap(GameObject tap){
		tap.transform.localPosition = new Vector3 (1000, 1000, 1000);
	}
	public void ShowTap(GameObject tap){
		tap.transform.localPosition = a;
	}
	public void ShowIcon(GameObject ic,Vector3 Pos){
		ic.transform .localPosition = Pos;
	}
	/// <summary>
	/// Maps the flags to the next unbought pack: first false gives 0, first true with second false
	/// gives 1, and both true gives 2. For example, first=true, second=false, thred=false shows
	/// icons[1] and copyIcons[1]. With thred true nothing is on offer and the whole panel is
	/// parked.
	/// </summary>
	public void witchOne(){
		 Debug.Log (first + "gggg");

		if(thred == false){
			if(first == false){
				witch = 0 ;
			}else {
				if(second == false){
					witch = 1;
				}else{
					witch = 2;
				}
			}
			
			ShowIcon (icons[witch],iconPos);
			ShowIcon (copyIcons[witch],copyNow);
		
			print(witch);
		}else{
			gameObject.transform.localPosition = new Vector3(1000,1000,1000);
		}
	}
	/// <summary>
	/// Starts payment for product id "0" and records an analytics charge request. Rewards are
	/// granted not here but in Request when the reply arrives; buyHero marks that a hero pack is
	/// pending.
	/// </summary>
	public void payOne(){
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
				pay (jo.GetRawObject (), "0", "firstCost", "PayResult");
				order = BSingleton<PlayerData>.Instance.PlayerName +"mingren";
				TDGAVirtualCurrency.OnChargeRequest(order,"mingren",18,"CNY",360,"xiaomi");
				account.SetLevel(BSingleton<PlayerStage>.Instance.CurGate);
				buyHero = true;
			}
		}
	}
	/// <summary>
	/// Same flow as payOne with product id "1"; Request grants it only when witch is 1.
	/// </summary>
	public void payTwo(){
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
				pay (jo.GetRawObject (), "1", "firstCost", "PayResult");
				order = BSingleton<PlayerData>.Instance.PlayerName +"zuozhu";
				TDGAVirtualCurrency.OnChargeRequest(order,"zuozhu",60,"CNY",1,"xiaomi");
				account.SetLevel(BSingleton<PlayerStage>.Instance.CurGate);
				buyHero = true;
			}
		}
	}
	/// <summary>
	/// Same flow with product id "2", matched by the witch == 2 branch in Request.
	/// </summary>
	public void payThree(){
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
				pay (jo.GetRawObject (), "2", "firstCost", "PayResult");
				order = BSingleton<PlayerData>.Instance.PlayerName +"peien";
				TDGAVirtualCurrency.OnChargeRequest(order,"peien",90,"CNY",2,"xiaomi");
				account.SetLevel(BSingleton<PlayerStage>.Instance.CurGate);
				buyHero = true;
			}
		}
	}
	//消费项


	public void Buy(string name){
		// Each recognised name maps to one product id ("3" to "11") and a diamond amount stored in
		// howMany for Request to grant; a name that matches none of these does nothing. The order
		// id appends the current time, so repeated diamond purchases get distinct ids.
		if(name == "Item4"){
			buyDiam = true;
			howMany = 100;
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
					pay (jo.GetRawObject (), "3", "firstCost", "PayResult");
					now = System.DateTime.Now;
					order = BSingleton<PlayerData>.Instance.PlayerName +"zuanshi" + now;
					account.SetLevel(BSingleton<PlayerStage>.Instance.CurGate);
					TDGAVirtualCurrency.OnChargeRequest(order,"zuanshi",0.1,"CNY",100,"xiaomi");
				}
			}
		}
		if(name == "Item5"){
			buyDiam = true;
			howMany = 600;
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
					pay (jo.GetRawObject (), "4", "firstCost", "PayResult");
					now = System.DateTime.Now;
					order = BSingleton<PlayerData>.Instance.PlayerName +"zuanshi" + now;
					account.SetLevel(BSingleton<PlayerStage>.Instance.CurGate);
					TDGAVirtualCurrency.OnChargeRequest(order,"zuanshi",25,"CNY",600,"xiaomi");
				}
			}
		}
		if(name == "Item6"){
			buyDiam = true;
			howMany = 1200;
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
					pay (jo.GetRawObject (), "5", "firstCost", "PayResult");
					now = System.DateTime.Now;
					order = BSingleton<PlayerData>.Instance.PlayerName +"zuanshi" + now;
					account.SetLevel(BSingleton<PlayerStage>.Instance.CurGate);
					TDGAVirtualCurrency.OnChargeRequest(order,"zuanshi",50,"CNY",1200,"xiaomi");
				}
			}
		}
		if(name == "Item7"){
			buyDiam = true;
			howMany = 3000;
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
					pay (jo.GetRawObject (), "6", "firstCost", "PayResult");
					now = System.DateTime.Now;
					order = BSingleton<PlayerData>.Instance.PlayerName +"zuanshi" + now;
					account.SetLevel(BSingleton<PlayerStage>.Instance.CurGate);
					TDGAVirtualCurrency.OnChargeRequest(order,"zuanshi",100,"CNY",3000,"xiaomi");
				}
			}
		}
		if(name == "Item8"){
			buyDiam = true;
			howMany = 12000;
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
					pay (jo.GetRawObject (), "7", "firstCost", "PayResult");
					now = System.DateTime.Now;
					order = BSingleton<PlayerData>.Instance.PlayerName +"zuanshi" + now;
					account.SetLevel(BSingleton<PlayerStage>.Instance.CurGate);
					TDGAVirtualCurrency.OnChargeRequest(order,"zuanshi",200,"CNY",12000,"xiaomi");
				}
			}
		}
		if(name == "One"){
			buyDiam = true;
			howMany = 100;
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
					pay (jo.GetRawObject (), "8", "firstCost", "PayResult");
					now = System.DateTime.Now;
					order = BSingleton<PlayerData>.Instance.PlayerName +"zuanshi" + now;
					account.SetLevel(BSingleton<PlayerStage>.Instance.CurGate);
					TDGAVirtualCurrency.OnChargeRequest(order,"zuanshi",3,"CNY",8,"xiaomi");
				}
			}
		}
		if(name == "Two"){
			buyDiam = true;
			howMany = 200;
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
					pay (jo.GetRawObject (), "9", "firstCost", "PayResult");
					now = System.DateTime.Now;
					order = BSingleton<PlayerData>.Instance.PlayerName +"zuanshi" + now;
					account.SetLevel(BSingleton<PlayerStage>.Instance.CurGate);
					TDGAVirtualCurrency.OnChargeRequest(order,"zuanshi",6,"CNY",9,"xiaomi");
				}
			}
		}
		if(name == "Three"){
			buyDiam = true;
			howMany = 300;
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
					pay (jo.GetRawObject (), "10", "firstCost", "PayResult");
					now = System.DateTime.Now;
					order = BSingleton<PlayerData>.Instance.PlayerName +"zuanshi" + now;
					account.SetLevel(BSingleton<PlayerStage>.Instance.CurGate);
					TDGAVirtualCurrency.OnChargeRequest(order,"zuanshi",9,"CNY",10,"xiaomi");
				}
			}
		}
		if(name == "Four"){
			buyDiam = true;
			howMany = 400;
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
					pay (jo.GetRawObject (), "11", "firstCost", "PayResult");
					now = System.DateTime.Now;
					order = BSingleton<PlayerData>.Instance.PlayerName +"zuanshi" + now;
					account.SetLevel(BSingleton<PlayerStage>.Instance.CurGate);
					TDGAVirtualCurrency.OnChargeRequest(order,"zuanshi",10,"CNY",11,"xiaomi");
				}
			}
		}
	}

	/// <summary>
	/// Spawns one prefab per owned pack. The flags are checked independently, so up to three
	/// prefabs can be created.
	/// </summary>
	public void getHero(){
		if(first == true){
			Instantiate(mingren);
		}
		
		if(second == true){
			Instantiate(zuozhu);
		}

		if(thred == true){
			Instantiate(liudao);
		}
	}	
	/// <summary>
	/// Reply handler named in every pay call. It parses the JSON and treats a "result" of "0" as
	/// success, passing results to Request; any other status leaves the pending flags as they are.
	/// </summary>
	private void PayResult(string result) {
		Debug.Log("------------PayResult="+result);
		SFJSONObject json = new SFJSONObject(result);
		string status = (string)json.get("result");
		string customParams=(string)json.get("customParams");
		if("0" == status){
			Request(results);
		}
	}
	
	void Add(BigNum a){
		BSingleton<PlayerData>.Instance.DiamondAdd(a);
	}

	/// <summary>
	/// Grants the pending purchase when a is "Success". The hero branches are checked in order 0,
	/// 1, 2 and each increments witch, so clearing paySuccess inside a branch stops the next branch
	/// from also running. After payOne with witch 0, witch becomes 1, but the witch == 1 branch
	/// then sees paySuccess false. Diamond purchases are granted separately through buyDiam and
	/// howMany.
	/// </summary>
	public void Request(string a){
		payMessage = a;
		if(payMessage=="Success"){
			paySuccess = true;
			if(witch == 0 && paySuccess == true && buyHero == true){
				ClosTap (icons[witch]);
				witch++;
				Instantiate(mingren);
				paySuccess = false;
				Add(360);
				BSingleton<PlayerData>.Instance.RedHeartAdd(3);
				playerGu.GetComponent<playerGuid>().main.GetComponent<GuidLog>().PlayerHasPayOneDone();
				TDGAVirtualCurrency.OnChargeSuccess(order);
				buyHero = false;
			}
			if(witch == 1 && paySuccess == true && buyHero == true){
				ClosTap (icons[witch]);
				witch++;
				Instantiate(zuozhu);
				paySuccess = false;
				Add (1200);
				BSingleton<PlayerData>.Instance.RedHeartAdd(6);
				playerGu.GetComponent<playerGuid>().main.GetComponent<GuidLog>().PlayerHasPayTwoDone();
				TDGAVirtualCurrency.OnChargeSuccess(order);
				buyHero = false;
			}
			// The last pack hides the whole panel by parking it, rather than calling ClosTap on
			// its icon.
			if(witch == 2 && paySuccess == true && buyHero == true){
				witch ++ ;
				Instantiate(liudao);
				paySuccess = false;
				Add (1800);
				BSingleton<PlayerHero>.Instance.HeroWeaponUpgrade((uint)10);
				playerGu.GetComponent<playerGuid>().main.GetComponent<GuidLog>().playerHasPayThreeDone();
				gameObject.transform.localPosition = new Vector3(1000,1000,1000);
				buyHero = false;
				TDGAVirtualCurrency.OnChargeSuccess(order);
			}
			if(buyDiam){
				Add(howMany);
				buyDiam =false;
				TDGAVirtualCurrency.OnChargeSuccess(order);
			}
			// Shows the icon at the advanced witch. For a diamond-only purchase witch is
			// unchanged, so the current icon is simply placed again.
			ShowIcon(icons[witch],iconPos);
		}else{
			// A reply other than Success clears buyHero, so a later success cannot grant a hero
			// pack.
			buyHero = false;
		}
		
	}
	// 显示图片
	public void showPoint(){
		b.SetActive (true);
	}
	/// <summary>
	/// Lets the UI cancel a pending hero purchase, so a later Success reply grants no hero.
	/// </summary>
	public void DoNotBuy(){
		buyHero = false;
	}
	/// <summary>
	/// Called back by the native exit dialog; it quits the application whatever result string
	/// arrives.
	/// </summary>
	private void ExitResult(string result) {
		Debug.Log("ExitResult:"+tag+" result:"+result);
		Debug.Log("ExitResult ####### Application.Quit ");
		Application.Quit();
	}
	
}
