/*
 * A list entry that shows either a fairy's active skill or a diamond shop item. Setting FairyData
 * or DiamondId stores the value and redraws the icon and texts. Both redraw paths call Init first,
 * so they work even when the setter runs before Unity calls Start. A click on the child Button
 * raises UseSkill with the fairy's id when fairy data is held; otherwise it raises BuyDiamond with
 * the shop id when that id is non-zero. UpdateDiamondGold can be called on its own to refresh only
 * the description text.
 */
using System;
using UnityEngine;
using W3b.Sine;

public class NGUI_PlayerDiamondItem : MonoBehaviour
{
		private UITexture icon;
		private UILabel nameTxt;
		private UILabel contentTxt;
		private GameObject button;
		private FairyData fairyData;
	 
		private int diamondDataId;
		private bool IsInit;

		public Action<uint> UseSkill;
		public Action<int> BuyDiamond;
		
		void Start ()
		{
			Init();
		}

		private void Init()
		{
			// Start and both update methods call Init, so this flag keeps the child lookups and
			// the click hookup from running more than once.
			if(IsInit) return;
			icon =  transform.FindChild("Icon").GetComponent<UITexture>();
			nameTxt = transform.FindChild("NameTxt").GetComponent<UILabel>();
			contentTxt = transform.FindChild("ContenTxt").GetComponent<UILabel>();
			button = transform.FindChild("Button").gameObject;
			UIEventListener.Get(button).onClick = ButtonOnClick;
			IsInit = true;
		}

		private void ButtonOnClick(GameObject obj)
		{
			// Fairy data takes priority: if both a fairy and a diamond id were set, a click only
			// raises UseSkill.
			if(fairyData != null)
			{
				if(UseSkill != null)
				UseSkill(fairyData.FairyId);
			}
			else if(diamondDataId != 0)
			{
			  BuyDiamond(diamondDataId);
			}
		}

		public BigNum gold;

	// Update is called once per frame
		void Update ()
		{
	 
		}

		public FairyData FairyData
		{
			set
			{
				fairyData = value;
				UpdateFairyItem();
			}
		}

		public void UpdateFairyItem()
		{
			// Calling Init here lets the FairyData setter work right after the item is created,
			// before Start has run.
			Init();
			if(fairyData!=null)
			{
	            FairyConfig fairyConfig = BSingleton<FairyConfigMgr>.Instance.GetConfig(fairyData.FairyId);
				ActiveSkillConfig skillConf = BSingleton<ActiveSkillConfigMgr>.Instance.GetConfig(fairyConfig.SkillId);
			 
				icon.mainTexture =  BSingleton<LoaderControlRes>.Instance.SkillIconLoadByName(skillConf.Icon);
				nameTxt.text = LanguageConst.GetChinese(skillConf.SkillName);
				UpdateDiamondGold();
				
				// The cost and button labels are looked up by path on each refresh instead of
				// being cached in Init.
				transform.FindChild("Button/CostTxt").GetComponent<UILabel>().text = fairyConfig.PurchaseCost.ToString();
				transform.FindChild("Button/UnlockTxt").GetComponent<UILabel>().text = LanguageConst.GetChinese(LanguageConst.USE_PERK);
			}
		}

		public void UpdateDiamondGold()
		{
            if (fairyData != null)
            {
                FairyConfig fairyConfig = BSingleton<FairyConfigMgr>.Instance.GetConfig(fairyData.FairyId);
                ActiveSkillConfig skillConf = BSingleton<ActiveSkillConfigMgr>.Instance.GetConfig(fairyConfig.SkillId);
                 // Only skill type 110 gets a stage-scaled value. Every other type shows BaseValue
                 // unchanged.
                 if (skillConf.SkillType == 110)
                 {
                     float add = 0;
                     add += BSingleton<PlayerArtifact>.Instance.GetArtifactEffectByType(20u);
                     // The value is BaseValue times BigMathTool.PowFloor of UpgradeValue with
                     // exponent CurGate - 1, times 1 plus the artifact effect of type 20. On gate
                     // 1 the exponent is 0, and with no artifact bonus the multiplier is 1.
                     string bonusGold = BigMathTool.GetBigNumDes(skillConf.BaseValue * BigMathTool.PowFloor(skillConf.UpgradeValue, BSingleton<PlayerStage>.Instance.CurGate - 1, 2) * (1 + add));
                     // ChangeString fills the localized description with two values: the formatted
                     // amount and the cool-down time.
                     contentTxt.text = LanguageConst.ChangeString(LanguageConst.GetChinese(skillConf.SkillDesc), bonusGold, skillConf.CoolDownTime.ToString());
                 }
                 else
                     contentTxt.text = LanguageConst.ChangeString(LanguageConst.GetChinese(skillConf.SkillDesc), skillConf.BaseValue.ToString(), skillConf.CoolDownTime.ToString());
			 }
		}

		public int DiamondId
		{
			set
			{
				diamondDataId = value;
				UpdateDiamondItem();
			}
		}

		public void UpdateDiamondItem()
		{
			Init();
			// A diamond id of 0 means no shop item, so the widgets are left as they are.
			if(diamondDataId != 0)
			{
			   ShopConfig shopConfig = BSingleton<ShopConfigMgr>.Instance.GetConfig(diamondDataId);
			   icon.mainTexture =  BSingleton<LoaderControlRes>.Instance.DiamondIconLoadByName(shopConfig.Icon);
			   nameTxt.text = LanguageConst.GetChinese(shopConfig.Name);
			   contentTxt.text = LanguageConst.GetChinese(shopConfig.Desc);
			   transform.FindChild("Button/CostTxt").GetComponent<UILabel>().text = shopConfig.Price.ToString();
			   transform.FindChild("Button/UnlockTxt").GetComponent<UILabel>().text = LanguageConst.GetChinese(LanguageConst.BUY);
			}
		}
}
