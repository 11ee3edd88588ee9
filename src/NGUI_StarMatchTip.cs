/*
 * A one-button notice showing the Match_Tip text; its button, labelled with the SURE string,
 * removes the panel by name through NGUIManager.
 */
using UnityEngine;

public class NGUI_StarMatchTip : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		transform.FindChild("CloseBtn/Label").GetComponent<UILabel>().text =  LanguageConst.GetChinese(LanguageConst.SURE);
		transform.FindChild("TitleTxt").GetComponent<UILabel>().text =  LanguageConst.GetChinese(LanguageConst.Match_Tip);
		UIEventListener.Get(transform.FindChild("CloseBtn").gameObject).onClick =  delegate(GameObject p){
			BSingleton<NGUIManager>.Instance.Delete("NGUI_StarMatchTip");
		};
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
