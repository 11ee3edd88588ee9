/*
 * Shows a hero's details and skill slots. Awake caches the icon and labels and binds the close
 * button, so InitHeroSkillInfo can be called as soon as the panel exists. InitHeroSkillInfo fills
 * the header from HeroData and HeroConfig, then walks the children of the skill grid.
 * UpdateSkillItem fills each slot from the hero's skill group by its index.
 */
using UnityEngine;

public class NGUI_HeroSkillInfo : NGUI_Base
{

	private UITexture HeroIcon;
	private UILabel HeroNameTxt;
	private UILabel HeroDpsTxt;
	private UILabel HeroLevelTxt;

	private UILabel HeroSkillIntro;

	void Awake()
	{
		HeroIcon = transform.FindChild ( "HeroIcon" ).GetComponent<UITexture>();
		HeroNameTxt = transform.FindChild ( "HeroNameTxt" ).GetComponent<UILabel>();
		HeroDpsTxt = transform.FindChild ( "HeroDpsTxt" ).GetComponent<UILabel>();
		HeroLevelTxt = transform.FindChild ( "HeroLevelTxt" ).GetComponent<UILabel>();
		HeroSkillIntro = transform.FindChild ( "HeroSkillIntro" ).GetComponent<UILabel>();


		UIEventListener.Get ( transform.FindChild ( "CloseBtn" ).gameObject ).onClick = o =>
		  {
			 
			  BSingleton<NGUIManager>.Instance.Delete ( "NGUI_HeroSkillInfo" );
		  };

	}




	void Start()
	{
	}




	public void InitHeroSkillInfo(uint HeroId)
	{
		HeroData _heroData = BSingleton<PlayerHero>.Instance.GetHeroDataById ( HeroId );

		HeroConfig _heroConfig = BSingleton<HeroConfigMgr>.Instance.GetConfig ( HeroId );

		// A hero the player does not own has no HeroData, so a blank one holding only the id
		// supplies the default level and damage shown.
		if(_heroData == null)
		{
			_heroData = new HeroData ( );
			_heroData.HeroId = HeroId;
		}

		HeroIcon.mainTexture = BSingleton<LoaderControlRes>.Instance.HeroIconLoadByName(_heroConfig.HeroId.ToString());

		HeroNameTxt.text = LanguageConst.GetChinese ( _heroConfig.Name );

		HeroLevelTxt.text  =  LanguageConst.Lv+_heroData.HeroLevel;

		HeroDpsTxt.text = LanguageConst.GetChinese(LanguageConst.DPS)+":"+ BigMathTool.GetBigNumDes ( _heroData.HeroDamage );

		HeroSkillIntro.text = LanguageConst.GetChinese ( _heroConfig.Desc );



		InitHeroSkillItem ( HeroId );

	}


	private void InitHeroSkillItem(uint HeroId)
	{
		GameObject SkillGrid = transform.FindChild ( "HeroSkillsGrid" ).gameObject;

		
		 var _skillItemList = SkillGrid.GetComponent<UIGrid> ( ).GetChildList ( );

		for (int i = 0; i < _skillItemList.Count; i++)
		{
			Transform _skillItem = _skillItemList[i];
		
			UpdateSkillItem ( _skillItem ,HeroId,i);
		}
	}

	/// <summary>
	/// The slot index maps to the position in the skill group. With three skills, slots 0 to 2 are
	/// shown and slot 3 onward is hidden.
	/// </summary>
	private void UpdateSkillItem(Transform skillItem,uint HeroId,int index)
	{
		HeroData _heroData = BSingleton<PlayerHero>.Instance.GetHeroDataById ( HeroId );

		var HeroSkillGroup = BSingleton<HeroSkillConfigMgr>.Instance.GetGroup ( HeroId );


		if(HeroSkillGroup.Count <=index)
		{
			Utils.GameObjectActive ( skillItem.gameObject, false );

			return;
		}

		Utils.GameObjectActive ( skillItem.gameObject, true );

		var _heroSkillConfig = HeroSkillGroup[index];


		// Each visible slot starts locked, showing the mask and the unlock level. The mask and
		// text are cleared only when the hero's heroSkills list contains this skill id, so every
		// slot stays locked when the hero has no HeroData.
		Utils.GameObjectActive ( skillItem.FindChild ( "Mask" ).gameObject, true );


		skillItem.FindChild ( "UnlockTxt" ).GetComponent<UILabel> ( ).text = LanguageConst.GetChinese ( LanguageConst.UNLOCK ) + "\n" + LanguageConst.Lv + _heroSkillConfig.UnlockLevel;

		if (_heroData != null && _heroData.heroSkills.IndexOf ( _heroSkillConfig.SkillId ) != -1)
		{
			//获得了该技能  去掉锁 和 开启技能栏

			Utils.GameObjectActive ( skillItem.FindChild ( "Mask" ).gameObject, false );
			skillItem.FindChild("UnlockTxt").GetComponent<UILabel>().text = string.Empty;


		}



		//改变贴图

		skillItem.FindChild ( "Icon" ).GetComponent<UITexture> ( ).mainTexture = BSingleton<LoaderControlRes>.Instance.HeroSkillIconLoadByName ( _heroSkillConfig.SkillIcon );

		skillItem.FindChild ( "SkillName" ).GetComponent<UILabel> ( ).text = LanguageConst.GetChinese(_heroSkillConfig.SkillName);

		// The description template gets the skill's Addition value as its replacement text.
		skillItem.FindChild ( "SkillEffect" ).GetComponent<UILabel> ( ).text = LanguageConst.ChangeString(LanguageConst.GetChinese(_heroSkillConfig.SkillDesc),_heroSkillConfig.Addition.ToString(),string.Empty);
	}



	void Update()
	{

	}

}
