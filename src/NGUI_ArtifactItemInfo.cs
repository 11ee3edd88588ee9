/*
 * Shows one artifact's detail popup. Awake caches every label, the icon and the confirm button by
 * child path and wires the close button to delete the panel. InitArtifactInfo, called after Awake,
 * fills current and next-level effect and damage from the artifact's config, shows the diamond
 * cost of salvaging it and binds the confirm button. Confirming closes the panel, and only when
 * the player has enough diamonds does it exchange the artifact and refresh artifact info and tap
 * damage.
 */
using UnityEngine;
using W3b.Sine;

public class NGUI_ArtifactItemInfo : MonoBehaviour {
	private UILabel NameTxt;
	private UILabel CurLevelTxt;
	private UILabel CurEffectTxt;
	private UILabel CurDamageTxt;
	private UILabel NextLevelTxt;
	private UILabel NextEffectTxt;
	private UILabel NextDamageTxt;
	private UILabel IntroduceTxt;
	private GameObject SureBtn;
	private UILabel CostTxt;
	private UILabel TitleTxt;
	private UILabel RedHeartTxt;
	private UITexture Icon;
	/// <summary>
	/// Each lookup uses a fixed child path, so renaming a child in the prefab breaks these
	/// references.
	/// </summary>
	void Awake () {
		NameTxt = transform.FindChild("AllInfo/NameTxt").GetComponent<UILabel>();
		CurLevelTxt = transform.FindChild("AllInfo/CurLevelTxt").GetComponent<UILabel>();
		CurEffectTxt = transform.FindChild("AllInfo/CurEffectTxt").GetComponent<UILabel>();
		CurDamageTxt = transform.FindChild("AllInfo/CurDamageTxt").GetComponent<UILabel>();
		NextLevelTxt =  transform.FindChild("AllInfo/NextLevelTxt").GetComponent<UILabel>();
		NextEffectTxt = transform.FindChild("AllInfo/NextEffectTxt").GetComponent<UILabel>();
		NextDamageTxt = transform.FindChild("AllInfo/NextDamageTxt").GetComponent<UILabel>();
		IntroduceTxt = transform.FindChild("AllInfo/IntroduceTxt").GetComponent<UILabel>();
		SureBtn = transform.FindChild("SureBtn").gameObject;
		CostTxt = SureBtn.transform.FindChild("CostTxt").GetComponent<UILabel>();
		RedHeartTxt = SureBtn.transform.FindChild("RedHeartTxt").GetComponent<UILabel>();
		TitleTxt = SureBtn.transform.FindChild("TitleTxt").GetComponent<UILabel>();
		Icon = transform.FindChild("Icon").GetComponent<UITexture>();
		UIEventListener.Get(transform.FindChild("CloseBtn").gameObject).onClick = 
			(GameObject o)=>{
			BSingleton<NGUIManager>.Instance.Delete("NGUI_ArtifactItemInfo");
		};
	}
	
	void Start () {
	

	}
	
	public void InitArtifactInfo(ArtifactData artifactData)
	{
		ArtifactConfig config = BSingleton<ArtifactConfigMgr>.Instance.GetConfig(artifactData.ArtifactId);
		// With no config for the id, every label keeps its prefab text and the confirm button
		// stays unbound.
		if(config == null)
		{
			return ;
		}
		NameTxt.text = LanguageConst.GetChinese(config.ArtifactName);
		Icon.mainTexture =BSingleton<LoaderControlRes>.Instance.ArtifactIconLoadByName(config.ArtifactId.ToString());
		CurLevelTxt.text =LanguageConst.Lv+ artifactData.ArtifactLevel;
		// The sign is chosen from the value itself; an EffectAdd of 0 or more gets "+", a negative
		// one "-".
		CurEffectTxt.text = (artifactData.EffectAdd  >= 0 ?"+":"-" ) + Utils.ToPercent(artifactData.EffectAdd)+LanguageConst.GetChinese(config.ArtifactEffect);
		CurDamageTxt.text = "+" + Utils.ToPercent(artifactData.DamageAdd) + LanguageConst.GetChinese(LanguageConst.ARTIFACT_EFFECT_DAMAGE); //damage is added by "=" not rate,so no need to to times "*"
		NextLevelTxt.text = LanguageConst.GetChinese(LanguageConst.NEXT_LEVEL);
		NextEffectTxt.text = (config.EffectAdd  >= 0 ?"+":"-" ) +Utils.ToPercent(config.EffectAdd)+LanguageConst.GetChinese(config.ArtifactEffect);
		// Next-level damage is the config's DamageAdd scaled by the ArtifactDamageAdd constant,
		// while current damage shows the artifact's own DamageAdd unscaled.
		NextDamageTxt.text = "+"+Utils.ToPercent(Const.GetConst(Const.ArtifactDamageAdd) * config.DamageAdd)+LanguageConst.GetChinese(LanguageConst.ARTIFACT_EFFECT_DAMAGE);
		IntroduceTxt.text = LanguageConst.GetChinese(config.Artifact_Desc);
		
		// Computed once and captured by the button handler, so the amount charged is the amount
		// displayed.
		int cost = BSingleton<PlayerArtifact>.Instance.GetExchangeDiamondCost(artifactData);
		TitleTxt.text = LanguageConst.GetChinese(LanguageConst.SALVAGE);
		CostTxt.text = "花费"+cost;
		RedHeartTxt.text = LanguageConst.ChangeString(LanguageConst.GetChinese(LanguageConst.SALVAGE_DESCRIPTION),BigMathTool.GetBigNumDes(artifactData.TotalCost),string.Empty);
		UIEventListener.Get(SureBtn).onClick = 
			(GameObject o)=>{
			// The panel is deleted before the diamond check, so it closes even when the exchange
			// does not happen.
			BSingleton<NGUIManager>.Instance.Delete("NGUI_ArtifactItemInfo");
			if(Utils.IsEnough(cost,BSingleton<PlayerData>.Instance.PlayerDiamond))
			{
				BSingleton<PlayerArtifact>.Instance.ArtifactExchange(artifactData,cost);
				BSingleton<PlayerData>.Instance.Ngui_playerInfo.UpdateArtifactInfo();
                BSingleton<PlayerData>.Instance.UpdateTapDamage();
			}
		};
	}
	
	void Update () {
	
	}
}
