/*
 * Shows a prompt that offers to revive a hero for diamonds. Start localizes the buttons. The
 * caller must invoke InitHeroReliveTip with the hero id, which sets the cost text and binds both
 * buttons.
 */
using UnityEngine;

public class NGUI_HeroReliveTip : NGUI_Base
{

	void Start()
	{

		transform.FindChild ( "SureBtn/Label" ).GetComponent<UILabel> ().text = LanguageConst.GetChinese ( LanguageConst.SURE );

		transform.FindChild ( "CloseBtn/Label" ).GetComponent<UILabel> ().text = LanguageConst.GetChinese ( LanguageConst.CANCEL );

	}



	void Update()
	{

	}



	public void InitHeroReliveTip(uint heroid)
	{

		int cost = BSingleton<PlayerHero>.Instance.HeroReliveCost ( heroid );


		transform.FindChild ( "TitleTxt" ).GetComponent<UILabel> ().text = LanguageConst.ChangeString ( LanguageConst.GetChinese ( LanguageConst.UseDiaomondRelive ),cost.ToString(), string.Empty );




		UIEventListener.Get ( transform.FindChild ( "SureBtn" ).gameObject ).onClick = p =>
		   {
			   // If Utils.IsEnough rejects the cost, nothing happens and the panel stays open.
			   // Otherwise the diamonds are deducted, the hero's ReliveTime is zeroed and its
			   // relive timer is restarted before the panel closes.
			   if (Utils.IsEnough ( cost, BSingleton<PlayerData>.Instance.PlayerDiamond ))
			   {
				   BSingleton<PlayerData>.Instance.PlayerDiamond    -= cost;

				   HeroData _heroData = BSingleton<PlayerHero>.Instance.GetHeroDataById(heroid);

				   _heroData.ReliveTime = 0;
	
				   _heroData.StartReliveTimer();

				   BSingleton<NGUIManager>.Instance.Delete ( "NGUI_HeroReliveTip" );

			   
			   }
		   };

		UIEventListener.Get ( transform.FindChild ( "CloseBtn" ).gameObject ).onClick = p =>
		  {

			  BSingleton<NGUIManager>.Instance.Delete ( "NGUI_HeroReliveTip" );
		  };
	}


}
