/*
 * Runs the in-game tutorial. Each frame it hides the hero, player, artifact and shop buttons once
 * they are found. Then, keyed on the current gate from PlayerStage, it shows the fight guide, the
 * two-step player level-up guide and the two-step hero guide, each only while its GuidLog flag
 * read in Start is unset. Steps advance through public calls (CloseFightGuid,
 * PlayerLevelUpGuid_2/_3, GetHeroGuid_2/_3), which move guide objects on or off screen and record
 * completion in GuidLog. Update also raises the boss HP multiplier once per boss encounter.
 */
using UnityEngine;
using W3b.Sine;

public class playerGuid : MonoBehaviour {

	public GameObject costCtr;	//用于管理 第一购买出现的效果
	public bool begin;      	//是否开始
	private GameObject monseterNum;
	private GameObject _login;
	public GameObject main;
	public bool stopSch;		//停止关卡前进

	private GameObject buttonPlayer;        //玩家升级按钮
	private GameObject ArtifactBtn;         //神器按钮
	private GameObject shop;                //购买按钮
	private GameObject buttonHero;          //英雄按钮
	

	public GameObject fight_Guid;           //点击攻击的引导

	public static int stageS = 0;
	public GameObject clickButton;
	/// <summary>
	/// Compared against the Cur_progress label text; the level-up guide waits until the label reads
	/// exactly this value.
	/// </summary>
	private string levelUpGuideProgress = "5/10";

	public int nowID;			//当前的ID
	int _go = 0;
	/// <summary>
	/// Guides are hidden by moving them to this point and shown by moving them to Vector3.zero,
	/// instead of being deactivated.
	/// </summary>
	private Vector3 closeGuid = new Vector3(1000, 1000, 1000); //移除到相机外

	//玩家升级的引导
	public GameObject[] player_LevelUpGuid = new GameObject[2];
	private bool guidSwitch = true;
	//英雄获取的引导
	public GameObject[] get_HeroGuid = new GameObject[2];
	private bool heroGuid = true;
	/// <summary>
	/// Values are compared to PlayerStage.CurGate. fightGuidId and playerLevelUpId both equal 1, so
	/// both guides can act on gate 1, and monsetSage further holds back the level-up guide.
	/// heroLevelUPId is not read in this class.
	/// </summary>
	enum targetID : int
	{
		fightGuidId = 1,
		playerLevelUpId = 1,
		getHeroId = 3,
		heroLevelUPId = 4
	}

	/// <summary>
	/// Each hide flag starts true and is cleared by checkTapClose once its button has been found
	/// and hidden; allGet turns true only after all four are cleared.
	/// </summary>
	private bool hideHeroBtn = true;
	private bool hidePlayerBtn = true;
	private bool hideArtifactBtn = true;
	private bool hideShopBtn = true;
	private bool close = true;
	private bool beginFirst = true;
	private bool beginSencod = true;
	private bool beginThred = true;
	
	private bool allGet;
	private bool firstGuid;
	private bool secondGuid;
	private bool thredGuid;
	private bool _playerGetMoney_1;
	private bool _playerGetMoney_2;
	private bool monsetSage;
	private bool nameInputDone;

	private bool getMoney = true;

	private bool getMone2= true;
	public bool isgos = true;
	public GameObject allSet;
	public BigNum add = 2;

	void Start () {

		main = GameObject.Find ("Main");

		// Only values 1 through 9 are decremented; 0 and values of 10 or more stay as they are.
		if (BSingleton<PlayerStage>.Instance.GateMonsterNum > 0 && BSingleton<PlayerStage>.Instance.GateMonsterNum < 10) {	// 后台关卡数大于0小于10，后台关卡数减一
			PlayerStage.Instance.GateMonsterNum = PlayerStage.Instance.GateMonsterNum - 1;
		}
		allSet.transform.localPosition = closeGuid; // 初始设计隐藏
		fight_Guid.transform.localPosition = closeGuid;  //设计隐藏
		for(int i = 0; i < 2; i++)
		{
			player_LevelUpGuid[i].transform.localPosition = closeGuid;	//设计隐藏
			get_HeroGuid[i].transform.localPosition = closeGuid;	//设计隐藏
		}
		firstGuid = main.GetComponent<GuidLog>().playerFightDone;  //第一步完成
		secondGuid = main.GetComponent<GuidLog>().playerLevelUpDone;   //第二不完成
		thredGuid = main.GetComponent<GuidLog>().playerGetHeroDone; //第三梅花奥成
		nameInputDone = main.GetComponent<GuidLog>().playerNameInPutDone;
		_playerGetMoney_1 = main.GetComponent<GuidLog>().playerGetMoney_1_Done;
		_playerGetMoney_2 = main.GetComponent<GuidLog>().playerGetMoney_2_Done;
		
		// Copies saved purchase flags into showFirstCost so its first-purchase effects know which
		// purchases already happened.
		costCtr.GetComponent<showFirstCost> ().first = main.GetComponent<GuidLog> ().playerHasPayOne;
		costCtr.GetComponent<showFirstCost> ().second = main.GetComponent<GuidLog> ().playerHasPayTwo;
		costCtr.GetComponent<showFirstCost> ().thred = main.GetComponent<GuidLog> ().playerHasPayThree;
		
		_login = GameObject.Find ("NGUI_InputName(Clone)");
		monseterNum = GameObject.Find ("Cur_progress");
	}

	void Update () {
		AddBossHp ();
		
		if(monseterNum.GetComponent<UILabel>().text == levelUpGuideProgress){//如果1-1关卡刷出
			monsetSage = true;
		}
		// allGet latches: nothing in this class sets it back to false.
		if (!(hideHeroBtn || hidePlayerBtn || hideArtifactBtn || hideShopBtn)) {
			allGet = true;
		}
		checkTapClose();                        //检查当前是否关闭
		
		if(firstGuid && secondGuid && thredGuid && nameInputDone){	//如果3个引导都完成
			OpenTap();                          //全开
		}
		
		if(secondGuid){
			buttonPlayer.SetActive(true);       //设置点击按钮为激活
		}
		if(thredGuid){
			
			buttonHero.SetActive(true); //设置按钮为激活
			ArtifactBtn.SetActive(true);
			shop.SetActive(true);
		}
		// Either begin or the saved nameInputDone flag lets the three guide checks run this frame.
		goGuid(begin);
	}
	public void AddBossHp(){
		// isgos limits AddHp to one run per boss: AddHp clears it, and only a non-boss stage sets
		// it again and resets addHp to 1.
		if (BSingleton<PlayerStage>.Instance.isBoss && isgos == true) {
			AddHp();	
		} else if(BSingleton<PlayerStage>.Instance.isBoss == false){
			isgos=true;
			PlayerStage.Instance.addHp = 1;
		}
	}
	public void AddHp(){
		// int.Parse throws FormatException if MonsterId is not a plain integer. Example: "35"
		// falls in the 30–39 band, so addHp becomes 2 and InitMonsterHp runs there and again at
		// the end.
		stageS = int.Parse (BSingleton<PlayerStage>.Instance.MonsterId);
		Debug.Log (stageS+"qus");
		// Below 20 the multiplier stays 1 and only the final call runs InitMonsterHp; every band
		// from 30 up sets 2.
		if (stageS < 20 && BSingleton<PlayerStage>.Instance.isBoss) {
			Debug.Log("what?");
			PlayerStage.Instance.addHp = 1;
			isgos = false;
		}
		if (stageS >= 20 && stageS < 30 && BSingleton<PlayerStage>.Instance.isBoss) {
			Debug.Log("what?");
			PlayerStage.Instance.addHp = 1;
			PlayerStage.Instance.InitMonsterHp ();
			isgos = false;
		}
		if (stageS >= 30 && stageS < 40 && BSingleton<PlayerStage>.Instance.isBoss) {
			PlayerStage.Instance.addHp = 2;
			PlayerStage.Instance.InitMonsterHp ();
			isgos = false;
		}
		
		if (stageS >= 40 && stageS < 50 && BSingleton<PlayerStage>.Instance.isBoss) {
			PlayerStage.Instance.addHp = 2;
			PlayerStage.Instance.InitMonsterHp ();
			isgos = false;
		}
		if (stageS >= 50 && stageS < 60 && BSingleton<PlayerStage>.Instance.isBoss) {
			PlayerStage.Instance.addHp = 2;
			PlayerStage.Instance.InitMonsterHp ();
			isgos = false;
		}
		if (stageS >= 60 && stageS < 70 && BSingleton<PlayerStage>.Instance.isBoss) {
			PlayerStage.Instance.addHp = 2;
			PlayerStage.Instance.InitMonsterHp ();
			isgos = false;
		}
		if (stageS >= 70 && stageS < 80 && BSingleton<PlayerStage>.Instance.isBoss) {
			PlayerStage.Instance.addHp = 2;
			PlayerStage.Instance.InitMonsterHp ();
			isgos = false;
		}
		if (stageS >= 80 && stageS < 90 && BSingleton<PlayerStage>.Instance.isBoss) {
			PlayerStage.Instance.addHp = 2;
			PlayerStage.Instance.InitMonsterHp ();
			isgos = false;
		}
		if (stageS >= 90 && BSingleton<PlayerStage>.Instance.isBoss) {
			Debug.Log("???");
			PlayerStage.Instance.addHp = 2;
			Debug.Log(300+"GUISD");
			PlayerStage.Instance.InitMonsterHp ();
			isgos = false;
		}
		//其他
		BSingleton<PlayerStage>.Instance.InitMonsterHp ();        
	}

	/// <param name="ID">Identifier.</param>
	void fightGuid(int ID){
		// beginFirst lets this guide appear only once per scene; CloseFightGuid takes it away.
		if (ID == (int)targetID.fightGuidId && !firstGuid && beginFirst && allGet) {
			beginFirst = false; //关闭可重复操作开关
			fight_Guid.transform.localPosition = Vector3.zero;
		}
	}

	/// <summary>
	/// 玩家升级的引导
	/// </summary>
	/// <param name="ID">Identifier.</param>
	void PlayerLevelUpGuid(int ID){
		// beginSencod is never cleared in this class, so this block repeats every frame until
		// PlayerLevelUpGuid_2 clears guidSwitch. getMoney limits the 1000 gold to one grant per
		// scene, and the saved _playerGetMoney_1 flag limits it to one grant overall.
		if (ID == (int)targetID.playerLevelUpId && guidSwitch && !secondGuid && beginSencod && allGet && monsetSage) {
			if(getMoney && !_playerGetMoney_1)
			{
				PlayerData.Instance.GoldAdd (1000); 
				main.GetComponent<GuidLog>().PlayerGetMoney_1();
				getMoney = false;
			}
			buttonPlayer.SetActive(true);
			player_LevelUpGuid[0].transform.localPosition = Vector3.zero;
		}
	}
	
	public void PlayerLevelUpGuid_2(){
		// Clearing guidSwitch stops PlayerLevelUpGuid from moving step 0 back on screen on the
		// next frame.
		guidSwitch = false;
		player_LevelUpGuid [0].transform.localPosition = closeGuid;
		player_LevelUpGuid [1].transform.localPosition = Vector3.zero;
	}
	
	public void PlayerLevelUpGuid_3(){
		player_LevelUpGuid [1].transform.localPosition = closeGuid;
		// After a reload, Start reads this saved flag into secondGuid, so the guide does not show
		// again.
		main.GetComponent<GuidLog>().PlayerLevelUpDone();
	}
	/// <summary>
	/// 获取英雄的引导
	/// </summary>
	/// <param name="ID">Identifier.</param>
	void GetHeroGuid(int ID){

		// Clearing beginThred below shows step 0 only once; the gold grant follows the same
		// one-time rules as the level-up guide.
		if (ID == (int)targetID.getHeroId && !thredGuid && beginThred && allGet) {
			if(getMone2 && !_playerGetMoney_2)
			{
				PlayerData.Instance.GoldAdd (1000); 
				main.GetComponent<GuidLog> ().PlayerGetMoney_2 ();
				getMone2 = false;
			}
			
			buttonHero.SetActive (true);
			ArtifactBtn.SetActive(true);
			shop.SetActive(true);
			get_HeroGuid[0].transform.localPosition = Vector3.zero;
			beginThred = false;
		}
	}
	
	public void GetHeroGuid_2(){
		get_HeroGuid[0].transform.localPosition = closeGuid;	//设计隐藏
		get_HeroGuid [1].transform.localPosition = Vector3.zero;
	}
	
	public void GetHeroGuid_3(){
		get_HeroGuid[1].transform.localPosition = closeGuid;
		main.GetComponent<GuidLog>().GetHeroDone();
		// Shows the same allSet object that OpenTap shows once every guide is done.
		allSet.transform.localPosition = Vector3.zero;
	}

	/// <summary>
	///   点击攻击，攻击引导结束。
	/// </summary>
	public void CloseFightGuid(){
		// close limits the GuidLog call to the first click.
		if (close) {
			fight_Guid.transform.localPosition = closeGuid;
			main.GetComponent<GuidLog>().PlayerFightDone();
			close = false;
		}
	}

	/// <summary>
	/// 关闭按钮.
	/// </summary>
	void closeTab(){
		// Unlike checkTapClose, this ignores the hide flags: the first call only finds each
		// button, and every later call hides it again.
		if (buttonHero == null) {
			buttonHero = GameObject.Find("HeroBtn");
		}else{
			buttonHero.GetComponent<ClickHero>().isOk = !thredGuid;
			buttonHero.SetActive(false); 
			hideHeroBtn = false;
		}
		if (buttonPlayer == null) {
			buttonPlayer = GameObject.Find("PlayerBtn");
		}else{
			buttonPlayer.GetComponent<TestB>().isOk = !secondGuid;
			buttonPlayer.SetActive(false);
			hidePlayerBtn = false;
		}
		if (ArtifactBtn == null) {
			ArtifactBtn = GameObject.Find("ArtifactBtn");
		}else{
			ArtifactBtn.SetActive(false);
			hideArtifactBtn = false;
		}
		if (shop == null) {
			shop = GameObject.Find("DiamondBtn");
		}else{
			shop.SetActive(false);
			hideShopBtn = false;
		}
	}

	/// <summary>
	/// Needs all four button references to have been found by checkTapClose first.
	/// </summary>
	void OpenTap(){
		shop.SetActive (true);
		ArtifactBtn.SetActive (true);
		buttonPlayer.SetActive (true);
		buttonHero.SetActive (true);
		allSet.transform.localPosition = Vector3.zero;
	}

	void goGuid(bool go){
		// The guides are driven either by begin or, after name input, by the saved nameInputDone
		// flag.
		if (go || nameInputDone) {
			// Each guide method compares this gate to its own targetID value, so only the guides
			// for the current gate act.
			nowID = BSingleton<PlayerStage>.Instance.CurGate;
			fightGuid(nowID);                   //开始第一关引导
			PlayerLevelUpGuid(nowID);           //开始玩家升级的引导
			GetHeroGuid(nowID);                 //开始获取英雄的引导
		}
	}
	/// <summary>
	/// Each button takes two frames: the first call finds it by name, and a later call hides it and
	/// clears its flag. If a name is never found, its flag stays true and allGet never becomes
	/// true.
	/// </summary>
	void checkTapClose () {
		if (hideHeroBtn) {
			if (buttonHero == null) {
				buttonHero = GameObject.Find ("HeroBtn");
			} else {
				buttonHero.GetComponent<ClickHero> ().isOk = !thredGuid;
				buttonHero.SetActive (false);
				hideHeroBtn = false;
			}
		}
		if (hidePlayerBtn) {
			
			if (buttonPlayer == null) {
				buttonPlayer = GameObject.Find ("PlayerBtn");
			} else {
				buttonPlayer.GetComponent<TestB> ().isOk = !secondGuid;
				buttonPlayer.SetActive (false);
				hidePlayerBtn = false;
			}
		}
		if (hideArtifactBtn) {
			if (ArtifactBtn == null) {
				ArtifactBtn = GameObject.Find ("ArtifactBtn");
			} else {
				ArtifactBtn.SetActive (false);
				hideArtifactBtn = false;
			}
		}
		
		if (hideShopBtn) {
			if (shop == null) {
				shop = GameObject.Find ("DiamondBtn");
			} else {
				shop.SetActive (false);
				hideShopBtn = false;
			}
		}
	}
}
