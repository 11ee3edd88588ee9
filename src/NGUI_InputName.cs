/*
 * Prompts for the player name, with the input prefilled from the stored name. Confirming does the
 * following: saves the text of the object named LabelName as PlayerName, submits to the rank list,
 * clears IsFrist, tells the GuidLog on Main that the name step is done, and closes the panel.
 */
using UnityEngine;
using LitJson;
using System;

public class NGUI_InputName : NGUI_Base
{

	void Start()
	{
		transform.FindChild ( "Btn_Sure/Label" ).GetComponent<UILabel> ().text = LanguageConst.GetChinese ( LanguageConst.Inputname_sure );

		transform.FindChild ( "Btn_Quit/Label" ).GetComponent<UILabel> ().text = LanguageConst.GetChinese ( LanguageConst.CANCEL );
		transform.FindChild ( "Input" ).GetComponent<UIInput> ( ).value = BSingleton<PlayerData>.Instance.PlayerName;
		transform.FindChild ( "Des_Txt" ).GetComponent<UILabel> ( ).text = LanguageConst.GetChinese ( LanguageConst.Inputname_Des );
		UIEventListener.Get( transform.FindChild("Btn_Sure").gameObject ).onClick = o =>
		{

			BSingleton<PlayerData>.Instance.PlayerName = GameObject.Find("LabelName").GetComponent<UILabel>().text;



			BSingleton<Php_RankList>.Instance.AddNewData((dat) =>
			{
		  

			  
			});


			BSingleton<PlayerData>.Instance.IsFrist = false;
			GameObject.Find("Main").GetComponent<GuidLog>().PlayerNameInPutDone();

			BSingleton<NGUIManager>.Instance.Delete ( "NGUI_InputName" );
		};

		// Cancel only closes the panel, leaving PlayerName and IsFrist unchanged.
		UIEventListener.Get ( transform.FindChild ( "Btn_Quit" ).gameObject ).onClick = o =>
		  {
			  BSingleton<NGUIManager>.Instance.Delete ( "NGUI_InputName" );
		  };

	}





	void Update()
	{
	}

}
