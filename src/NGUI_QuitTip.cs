/*
 * A quit dialog: confirm ends the TalkingDataGA session and then calls Application.Quit, while
 * cancel only removes the panel through NGUIManager.
 */
using UnityEngine;

public class NGUI_QuitTip : MonoBehaviour
{
	void Start ()
	{
		transform.FindChild("SureBtn/Label").GetComponent<UILabel>().text =  LanguageConst.GetChinese(LanguageConst.SURE);
		transform.FindChild("CloseBtn/Label").GetComponent<UILabel>().text =  LanguageConst.GetChinese(LanguageConst.CANCEL);
		transform.FindChild("TitleTxt").GetComponent<UILabel>().text =  LanguageConst.GetChinese(LanguageConst.SureQuitTip);
		UIEventListener.Get(transform.FindChild("SureBtn").gameObject).onClick =  delegate(GameObject p){
			TalkingDataGA.OnEnd();
			Application.Quit();
		};

		UIEventListener.Get(transform.FindChild("CloseBtn").gameObject).onClick =  delegate(GameObject p){
			BSingleton<NGUIManager>.Instance.Delete("NGUI_QuitTip");
		};
	}
	

	void Update ()
	{
		
	}
}
