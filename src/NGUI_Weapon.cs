/*
 * A weapon panel with a detail section, a grid of all weapons and a summary footer, all filled
 * once in Start from PlayerHero. The detail section starts on entry 0 of HeroWeaponList and is
 * redrawn whenever a grid cell is clicked. Grid cells map by index to HeroWeaponList, so the list
 * needs at least as many entries as the grid has children. Quit removes the panel and then calls
 * SetFairyState(true) on the main UI.
 */
using System;
using UnityEngine;

public class NGUI_Weapon : NGUI_Base
{
	private Transform Top_Text;
	private Transform One_Weapon;
	private UIGrid All_weapon;
	private Transform Buttom_Text;

	void Start ()
	{
		Top_Text = transform.FindChild("Top_Text");
		One_Weapon = transform.FindChild("One_Weapon");
		All_weapon = transform.FindChild("All_weapon").GetComponent<UIGrid>();
		Buttom_Text = transform.FindChild("Buttom_Text");
		InitTop_Text();
		InitAll_weapon();
		InitButtom_Text();
        InitOne_Weapon(0);
        UIEventListener.Get(transform.FindChild("Quit").gameObject).onClick = delegate(GameObject o)
        {
            BSingleton<NGUIManager>.Instance.Delete("NGUI_Weapon");
            BSingleton<PlayerData>.Instance.Ngui_Main.SetFairyState(true);
        };
	}

	void Update ()
	{
		
	}
	private void InitTop_Text()
    {
        Top_Text.FindChild("Weapon_Level_Increase").GetComponent<UILabel>().text = LanguageConst.GetChinese(LanguageConst.Weapon_Upgrade);
        Top_Text.FindChild("Describe_txt").GetComponent<UILabel>().text = LanguageConst.GetChinese(LanguageConst.Weapon_Upgrade_Desc);
	}	


	/// <summary>
	/// chose_weapon indexes HeroWeaponList. The hero icon and name come from the config of the hero
	/// that owns the weapon.
	/// </summary>
	private void InitOne_Weapon(int chose_weapon)
	{
	  
	  WeaponData weaponData = BSingleton<PlayerHero>.Instance.HeroWeaponList[chose_weapon];
	  HeroConfig config =BSingleton<HeroConfigMgr>.Instance.GetConfig(weaponData.HeroId);
	  One_Weapon.FindChild("weapon_icon").GetComponent<UITexture>().mainTexture = BSingleton<LoaderControlRes>.Instance.WeaponIconLoadByName(weaponData.WeaponId.ToString());
      One_Weapon.FindChild("CurrentLevel_txt").GetComponent<UILabel>().text = LanguageConst.GetChinese(LanguageConst.Weapon_Upgrade) + "：";
	  One_Weapon.FindChild("hero_icon").GetComponent<UITexture>().mainTexture = BSingleton<LoaderControlRes>.Instance.HeroIconLoadByName(config.HeroId.ToString());
	  One_Weapon.FindChild("weapon_name").GetComponent<UILabel>().text = LanguageConst.GetChinese(config.Name);
	  One_Weapon.FindChild("weapon_attribute").GetComponent<UILabel>().text = "+" + LanguageConst.GetChinese(LanguageConst.Weapon_Attribute);
	  One_Weapon.FindChild("weapon_rank").GetComponent<UILabel>().text = "" + weaponData.Level;
	}	

	private void InitAll_weapon()
	{
		var weaponItems = All_weapon.GetChildList();
	    int iCount = weaponItems.Count;
		for(int i = 0; i < iCount; i++)
		{ 
			WeaponData weaponData = BSingleton<PlayerHero>.Instance.HeroWeaponList[i];
			Transform weaponItem = weaponItems[i];
			// A null entry leaves that cell's level, mask and icon as they were, but the cell
			// still gets a click handler.
			if (weaponData != null)
			{
				weaponItem.FindChild("weapon_rank").GetComponent<UILabel>().text = "" + weaponData.Level;
				// Level 0 shows the mask over the cell, and any higher level hides it.
				if (weaponData.Level == 0)
				{
					weaponItem.FindChild("mask").gameObject.SetActive(true);
				}else
				{
					weaponItem.FindChild("mask").gameObject.SetActive(false);
				}
				weaponItem.FindChild("weapon_icon").GetComponent<UITexture>().mainTexture = BSingleton<LoaderControlRes>.Instance.WeaponIconLoadByName(weaponData.WeaponId.ToString());
			}
			UIEventListener.Get(weaponItem.gameObject).onClick = delegate(GameObject o)
			{
				// IndexOf on the captured list and cell gives this cell's position when clicked.
				// Using i here would hand every cell the final loop count, because all the
				// closures share the for loop's variable.
				InitOne_Weapon(weaponItems.IndexOf(weaponItem));
			};
		}

	}	

	private void InitButtom_Text()
	{
	  Buttom_Text.FindChild("Number/Detial_tex").GetComponent<UILabel>().text = LanguageConst.GetChinese(LanguageConst.Weapon_Proceed);
	  // Shows the number of activated weapons over the list size, for example 3/10.
	  Buttom_Text.FindChild("Number/CurrentNumber").GetComponent<UILabel>().text = BSingleton<PlayerHero>.Instance.GetWeaponActivationNum() + "/" + BSingleton<PlayerHero>.Instance.HeroWeaponList.Count;
	  // Both description lines use WeaponLevel + 1. With WeaponLevel 2 and WeaponDamageAdd 5, the
	  // description receives 3 and the DPS line shows 15.
	  Buttom_Text.FindChild("Describe/E_text").GetComponent<UILabel>().text = LanguageConst.ChangeString(LanguageConst.GetChinese(LanguageConst.Weapon_Desc), (BSingleton<PlayerHero>.Instance.WeaponLevel+1).ToString(), string.Empty);
      Buttom_Text.FindChild("Describe/Dps_txt").GetComponent<UILabel>().text = LanguageConst.GetChinese(LanguageConst.Weapon_Herodps) + (BSingleton<PlayerHero>.Instance.WeaponLevel + 1) * Const.GetConstInt(Const.WeaponDamageAdd);
	}	
}
