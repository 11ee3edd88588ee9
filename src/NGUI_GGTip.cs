/*
 * Fills the tip panel's title and two button labels with localized text, then binds both the
 * confirm and close buttons to the same action: asking NGUIManager to delete the panel by its
 * name.
 */
using UnityEngine;

public class NGUI_GGTip : MonoBehaviour
{


	void Start()
	{

		transform.FindChild ( "SureBtn/Label" ).GetComponent<UILabel> ().text = LanguageConst.GetChinese ( LanguageConst.SURE );

		transform.FindChild ( "CloseBtn/Label" ).GetComponent<UILabel> ().text = LanguageConst.GetChinese ( LanguageConst.CANCEL );

		transform.FindChild ( "TitleTxt" ).GetComponent<UILabel> ().text = LanguageConst.GetChinese ( LanguageConst.GGTip );

		UIEventListener.Get ( transform.FindChild ( "SureBtn" ).gameObject ).onClick = p =>
		{
			BSingleton<NGUIManager>.Instance.Delete ( "NGUI_GGTip" );
		};

		UIEventListener.Get ( transform.FindChild ( "CloseBtn" ).gameObject ).onClick = p =>
		{

			BSingleton<NGUIManager>.Instance.Delete ( "NGUI_GGTip" );
		};
	}





	void Update()
	{

	}

}
