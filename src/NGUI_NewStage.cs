/*
 * Announces the current gate by name followed by "!!" and turns the fairy state off; DestroySelf
 * turns it back on and removes the panel.
 */
using UnityEngine;

public class NGUI_NewStage : NGUI_Base
{
	private float showtime;

	private void Start()
	{
		base.transform.FindChild("Stage_Name").GetComponent<UILabel>().text = LanguageConst.GetChinese(BSingleton<PlayerStage>.Instance.GetGateName(BSingleton<PlayerStage>.Instance.CurGate)) + "!!";
		BSingleton<PlayerData>.Instance.Ngui_Main.SetFairyState(false);
	}

	private void Update()
	{
	}

	public void DestroySelf()
	{
		BSingleton<PlayerData>.Instance.Ngui_Main.SetFairyState(true);
		BSingleton<NGUIManager>.Instance.Delete("NGUI_NewStage");
	}
}
