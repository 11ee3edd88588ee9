/*
 * Shows the player's profile and a grid of skill slots, filled once in Start with no later
 * refresh. Start caches the labels, hooks up the close button, then fills the header and every
 * grid child. Each grid child except the last reads PlayerData.Skills at its own index and shows
 * that skill's config, lock mask and duration and cool-down. The last child is the prestige slot,
 * locked until the level in Const.PrestigeLevel is reached.
 */
using UnityEngine;

public class NGUI_PlayerSkillInfo : NGUI_Base
{
		private UITexture PlayerIcon;
		private UILabel PlayerNameTxt;
		private UILabel PlayerDpsTxt;
		private UILabel PlayerLevelTxt;
		private UILabel PlayerSkillIntro;
		/// <summary>
		/// Number of grid children. UpdateSkillItem uses it to tell which index is the last,
		/// prestige slot.
		/// </summary>
		private int item_length;
		// Use this for initialization
		void Start ()
		{
			PlayerIcon = transform.FindChild("PlayerIcon").GetComponent<UITexture>();
			PlayerNameTxt = transform.FindChild("PlayerNameTxt").GetComponent<UILabel>();
			PlayerDpsTxt  = transform.FindChild("PlayerDpsTxt").GetComponent<UILabel>();
			PlayerLevelTxt = transform.FindChild("PlayerLevelTxt").GetComponent<UILabel>();
			PlayerSkillIntro = transform.FindChild("PlayerSkillIntro").GetComponent<UILabel>();
			UIEventListener.Get(transform.FindChild("CloseBtn").gameObject).onClick = delegate(GameObject o){
				BSingleton<NGUIManager>.Instance.Delete("NGUI_PlayerSkillInfo");
		};
		InitPlayerSkillInfo();
		}
		
		// Update is called once per frame
		void Update ()
		{
		
		}

		private void InitPlayerSkillInfo()
		{
			// The player icon goes through the skill-icon loader, with its name taken from the
			// PlayerIcon entry of ConstConfigMgr.
			PlayerIcon.mainTexture = BSingleton<LoaderControlRes>.Instance.SkillIconLoadByName(BSingleton<ConstConfigMgr>.Instance.GetConfig(Const.PlayerIcon).Value);
			PlayerNameTxt.text = BSingleton<PlayerData>.Instance.PlayerName;
			PlayerLevelTxt.text = LanguageConst.Lv + BSingleton<PlayerData>.Instance.PlayerLevel;
			// Tap damage is formatted with BigMathTool.GetBigNumDes, the same formatter other
			// panels use for large numbers.
			PlayerDpsTxt.text = LanguageConst.GetChinese(LanguageConst.TAP_DAMAGE) + ":" + BigMathTool.GetBigNumDes(BSingleton<PlayerData>.Instance.TapDamage);
			PlayerSkillIntro.text = LanguageConst.GetChinese(LanguageConst.Player_DESCRIPTION);
			InitPlayerSkillItem();
		}


		private void InitPlayerSkillItem()
		{
			GameObject SkillsGrid = transform.FindChild("PlayerSkillsGrid").gameObject;
			// The order returned by GetChildList decides which skill each slot shows, so
			// reordering the grid children changes the mapping.
			var item = SkillsGrid.GetComponent<UIGrid>().GetChildList();
			item_length = item.Count;
			for (int index = 0; index < item_length; index++)
			{
				var skillItem = item[index];
				UpdateSkillItem(skillItem,index);

			}
		}

		private void UpdateSkillItem( Transform skillItem, int index )
		{
			// With 4 children, index 3 is the prestige slot and indices 0 to 2 read Skills[0] to
			// Skills[2]. Skills must therefore hold at least item_length - 1 entries.
			if(index == item_length-1)
            {
				// The mask and the unlock text are shown together while the level is too low and
				// hidden together once it is reached.
				Utils.GameObjectActive(skillItem.FindChild("Mask").gameObject, !Utils.IsEnoughLevel(uint.Parse((string)Const.GetConst(Const.PrestigeLevel))));
				skillItem.FindChild("UnlockTxt").GetComponent<UILabel>().text = LanguageConst.GetChinese(LanguageConst.UNLOCK) + "\n" + LanguageConst.Lv + uint.Parse((string)Const.GetConst(Const.PrestigeLevel));
				Utils.GameObjectActive(skillItem.FindChild("UnlockTxt").gameObject, !Utils.IsEnoughLevel(uint.Parse((string)Const.GetConst(Const.PrestigeLevel))));
				skillItem.FindChild("Icon").GetComponent<UITexture>().mainTexture = BSingleton<LoaderControlRes>.Instance.SkillIconLoadByName(BSingleton<ConstConfigMgr>.Instance.GetConfig(Const.PrestigeIcon).Value);
				skillItem.FindChild("SkillName").GetComponent<UILabel>().text = LanguageConst.GetChinese(LanguageConst.PRESTIGE);
				skillItem.FindChild("SkillEffect").GetComponent<UILabel>().text = LanguageConst.GetChinese(LanguageConst.PRESTIGE_DESCRIPTION);
				skillItem.FindChild("SkillCoolDownTime").GetComponent<UILabel>().text = string.Empty;
			}
			else
			{
				SkillData skillData = BSingleton<PlayerData>.Instance.Skills[index];
				ActiveSkillConfig config = BSingleton<ActiveSkillConfigMgr>.Instance.GetConfig(skillData.SkillId);
				// The mask starts on and the unlock text is written first. Both are cleared only
				// once PlayerLevel reaches UnlockLevel, so a level-10 skill stays masked at level
				// 9 and opens at level 10.
				Utils.GameObjectActive(skillItem.FindChild("Mask").gameObject, true);
				skillItem.FindChild("UnlockTxt").GetComponent<UILabel>().text = LanguageConst.GetChinese(LanguageConst.UNLOCK) + "\n" + LanguageConst.Lv + config.UnlockLevel;
				if (skillData != null)
				{
					if (BSingleton<PlayerData>.Instance.PlayerLevel >= config.UnlockLevel)
					{
						Utils.GameObjectActive(skillItem.FindChild("Mask").gameObject, false);
						skillItem.FindChild("UnlockTxt").GetComponent<UILabel>().text = string.Empty;
					}
					skillItem.FindChild("Icon").GetComponent<UITexture>().mainTexture = BSingleton<LoaderControlRes>.Instance.SkillIconLoadByName(config.Icon);
					skillItem.FindChild("SkillName").GetComponent<UILabel>().text = LanguageConst.GetChinese(config.SkillName);
					// The second placeholder gets an empty string, so only the skill's add value
					// is filled into the description.
					skillItem.FindChild("SkillEffect").GetComponent<UILabel>().text = LanguageConst.ChangeString(LanguageConst.GetChinese(config.SkillDesc), skillData.SkillAddValue.ToString(), string.Empty);
					string durationText = LanguageConst.GetChinese(LanguageConst.DURATION) + ":" + skillData.SkillDurationTime + LanguageConst.GetChinese(LanguageConst.SEC);
					string coldwithtext = LanguageConst.GetChinese(LanguageConst.COOL_DOWN) + ":" + skillData.SkillCoolDownTime + LanguageConst.GetChinese(LanguageConst.SEC);
					// The cool-down label reads as duration, then a bar, then cool-down, each
					// followed by the localized seconds word.
					skillItem.FindChild("SkillCoolDownTime").GetComponent<UILabel>().text = durationText + " | " + coldwithtext;
				}
			}
		}

}
