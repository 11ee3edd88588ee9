/*
 * Builds and refreshes a four-tab panel: player upgrades, heroes, artifacts and diamond items.
 * Each list clones a template row once per config entry and wires its clicks to singleton
 * game-state managers such as PlayerData, PlayerHero, PlayerArtifact and PlayerFairy. Refreshes
 * read those managers back into the labels. Init must run first, because every public Update
 * method uses the nodes it caches. The shared curPanel field, set by the tab handler OnChange,
 * limits most refreshes to the visible tab. A per-row dirty flag limits the full rewrite of static
 * text to rows that changed, while button enable states are recomputed on every refresh.
 */
using UnityEngine;
using System.Collections.Generic;
using W3b.Sine;

public class NGUI_PlayerInfo : NGUI_Base
{
    #region artifact
    /// <summary>
    /// Template row for artifacts. InitArtifactItems reuses it as row 0 and clones it for the other
    /// rows, so no hidden template row is left in the grid.
    /// </summary>
    GameObject artifactItem = null;
    GameObject artifactBuyItem = null;
    UILabel artifact_numTxt = null;
    UILabel artifact_addTxt = null;
    UIGrid artifact_grid = null;
    UILabel artifactBuyTitle = null;
    UILabel artifactBuyCost = null;
    /// <summary>
    /// The row order matches PlayerArtifact.ArtifactList order, so a row's list index is the owned
    /// artifact it shows; the click handlers get that index back with IndexOf.
    /// </summary>
    private List<GameObject> artifactItems = new List<GameObject>();
    /// <summary>
    /// The node lookups must come before UpdateArtifactInfo and InitArtifactItems, which write into
    /// those labels and the grid.
    /// </summary>
    private void InitArtifactList()
    {
        artifactBuyItem = transform.FindChild("Window/ArtifactList/Scroll View/Grid/ArtifactBuyItem").gameObject;
        artifactBuyTitle = artifactBuyItem.transform.FindChild("ContenTxt").GetComponent<UILabel>();
        artifactBuyCost = artifactBuyItem.transform.FindChild("CostTxt").GetComponent<UILabel>();
        artifactBuyItem.SetActive(true);
        // The buy row calls ArtifactBuy directly; this panel checks neither cost nor the unlock
        // limit before the call.
        UIEventListener.Get(artifactBuyItem).onClick = (GameObject o) =>
        {
            BSingleton<PlayerArtifact>.Instance.ArtifactBuy();
        };

        artifactItem = transform.FindChild("Window/ArtifactList/Scroll View/Grid/Item").gameObject;
        artifact_numTxt = transform.FindChild("Window/ArtifactList/NumTxt").GetComponent<UILabel>();
        artifact_addTxt = transform.FindChild("Window/ArtifactList/AddTxt").GetComponent<UILabel>();
        artifact_grid = transform.FindChild("Window/ArtifactList/Scroll View/Grid").GetComponent<UIGrid>();
        UpdateArtifactInfo();
        InitArtifactItems();

        UpdateArtifactBuyItem();
    }

    /// <summary>
    /// Public refresh of the list header: the red-heart balance and the summed artifact damage
    /// bonus as a percentage.
    /// </summary>
    public void UpdateArtifactInfo()
    {
        artifact_numTxt.text = BigMathTool.GetBigNumDes(BSingleton<PlayerData>.Instance.RedHeart);
        artifact_addTxt.text = Utils.ToPercent(BSingleton<PlayerArtifact>.Instance.ArtifactDamageAdd) + " " + LanguageConst.GetChinese(LanguageConst.ARTIFACT_EFFECT_DAMAGE);
    }

    /// <summary>
    /// Creates one row per artifact config entry, not per owned artifact. All rows start hidden,
    /// and UpdateArtifactItems later shows only the first ArtifactList.Count of them. If the table
    /// is empty, no row is hidden and the template keeps its scene state.
    /// </summary>
    private void InitArtifactItems()
    {
        int count = BSingleton<ArtifactConfigMgr>.Instance.ItemTable.Count;
        for (var i = 0; i != count; ++i)
        {
            GameObject item;
            if (i == 0)
                item = artifactItem;
            else
                item = NGUITools.AddChild(artifactItem.transform.parent.gameObject, artifactItem);
            item.name = "Item" + i;
            item.SetActive(false);
            artifactItems.Add(item);
            // item is declared inside the loop body, so each handler captures its own row rather
            // than the last one created.
            UIEventListener.Get(item.transform.FindChild("Button").gameObject).onClick = (GameObject o) =>
            {
                ArtifactLevelUp(item);
            };

            UIEventListener.Get(item).onClick = (GameObject o) =>
            {
                ArtifactInfo(item);
            };
        }
        artifact_grid.Reposition();
        UpdateArtifactItems();
    }

    /// <summary>
    /// Opens the detail popup for the owned artifact at this row's index. Rows past the owned count
    /// do nothing, which also covers an IndexOf result for a row that is not in the list.
    /// </summary>
    void ArtifactInfo(GameObject item)
    {
        int index = artifactItems.IndexOf(item);
        if (index >= BSingleton<PlayerArtifact>.Instance.ArtifactList.Count)
            return;
        ArtifactData artifactData = BSingleton<PlayerArtifact>.Instance.ArtifactList[index];

        // The callback runs once the NGUIManager has added the window. It then finds the script by
        // the created window's strName and passes it the ArtifactData captured here.
        BSingleton<NGUIManager>.Instance.Add<NGUI_ArtifactItemInfo>("NGUI_ArtifactItemInfo", (data) =>
        {
            BSingleton<NGUIManager>.Instance.GetNGUIScript<NGUI_ArtifactItemInfo>(data.strName).InitArtifactInfo(artifactData);
        });
    }
    /// <summary>
    /// Levels up the owned artifact shown in this row. Rows beyond the owned count are ignored.
    /// </summary>
    private void ArtifactLevelUp(GameObject item)
    {
        int index = artifactItems.IndexOf(item);

        if (index >= BSingleton<PlayerArtifact>.Instance.ArtifactList.Count)
            return;
        ArtifactData data = BSingleton<PlayerArtifact>.Instance.ArtifactList[index];

        ArtifactConfig artifactConfig = BSingleton<ArtifactConfigMgr>.Instance.GetConfig(data.ArtifactId);

        // A Maxlevel of 0 means no cap. For example, with Maxlevel 10 an artifact at level 10
        // returns here, while one at level 9 goes on to the cost check.
        if (artifactConfig.Maxlevel != 0 && data.ArtifactLevel >= artifactConfig.Maxlevel)
            return;

        // The level-up is only requested when Utils.IsEnough(LevelUpCost, RedHeart) passes. Any
        // spending and refreshing happen inside PlayerArtifact.
        if (Utils.IsEnough(data.LevelUpCost, BSingleton<PlayerData>.Instance.RedHeart))
            BSingleton<PlayerArtifact>.Instance.ArtifactLevelUp(data);
    }


    /// <summary>
    /// The unlock config is keyed by the number the next artifact would have, which is the owned
    /// count plus one: with 3 owned it looks up key 4. A null config means there is no further
    /// artifact to buy, so the title stays and the cost label is blanked.
    /// </summary>
    private void UpdateArtifactBuyItem()
    {
        ArtifactUnlockConfig config = BSingleton<ArtifactUnlockConfigMgr>.Instance.GetConfig((uint)BSingleton<PlayerArtifact>.Instance.ArtifactList.Count + 1);
        if (config != null)
        {
            artifactBuyTitle.text = LanguageConst.GetChinese(LanguageConst.BUY_ARTIFACT);
            artifactBuyCost.text = BigMathTool.GetBigNumDes(config.Cost);
        }
        else
        {
            artifactBuyTitle.text = LanguageConst.GetChinese(LanguageConst.BUY_ARTIFACT);
            artifactBuyCost.text = string.Empty;
        }
    }

    /// <summary>
    /// Public refresh of the whole artifact tab. The buy row comes first because its price depends
    /// on the current owned count.
    /// </summary>
    public void UpdateArtifactItems()
    {
        UpdateArtifactBuyItem();
        for (var i = 0; i < artifactItems.Count; i++)
        {
            GameObject item = artifactItems[i];
            UpdateArtifactItem(item, i);
        }
    }

    /// <summary>
    /// Rows below the owned count are shown and fully rewritten on every call; there is no dirty
    /// flag here, unlike the hero and player lists. Rows at or beyond the owned count are hidden.
    /// </summary>
    private void UpdateArtifactItem(GameObject item, int index)
    {
        if (index < BSingleton<PlayerArtifact>.Instance.ArtifactList.Count)
        {
            if (item.activeSelf == false)
                item.SetActive(true);
            ArtifactData data = BSingleton<PlayerArtifact>.Instance.ArtifactList[index];
            ArtifactConfig config = BSingleton<ArtifactConfigMgr>.Instance.GetConfig(data.ArtifactId);

            item.transform.FindChild("NameTxt").GetComponent<UILabel>().text = LanguageConst.GetChinese(config.ArtifactName);
            item.transform.FindChild("LevelTxt").GetComponent<UILabel>().text = LanguageConst.Lv + data.ArtifactLevel;
            // Only the plus sign is added here; ToPercent keeps a negative value's minus.
            item.transform.FindChild("EffectTxt").GetComponent<UILabel>().text = (data.EffectAdd >= 0f ? "+" : "") + Utils.ToPercent(data.EffectAdd) + LanguageConst.GetChinese(config.ArtifactEffect);
            item.transform.FindChild("DamageAddTxt").GetComponent<UILabel>().text = "+" + Utils.ToPercent(data.DamageAdd) + LanguageConst.GetChinese(LanguageConst.ARTIFACT_EFFECT_DAMAGE); ;
            // The icon is loaded by the artifact id as a string on every refresh of the row.
            item.transform.FindChild("Icon").GetComponent<UITexture>().mainTexture = BSingleton<LoaderControlRes>.Instance.ArtifactIconLoadByName(config.ArtifactId.ToString());
            item.transform.FindChild("Button/CostTxt").GetComponent<UILabel>().text = BigMathTool.GetBigNumDes(data.LevelUpCost);
            // This uses the same Maxlevel rule as ArtifactLevelUp, where 0 means uncapped, to
            // choose between the max-level caption and the level-up caption.
            if (config.Maxlevel != 0 && data.ArtifactLevel >= config.Maxlevel)
            {
                item.transform.FindChild("Button/UnlockTxt").GetComponent<UILabel>().text = BSingleton<LanguageConfigMgr>.Instance.GetConfig(LanguageConst.UPGRADE_BUTTON_LEVEL_MAX).ChineseSimp;
            }
            else
            {
                item.transform.FindChild("Button/UnlockTxt").GetComponent<UILabel>().text = BSingleton<LanguageConfigMgr>.Instance.GetConfig(LanguageConst.UPGRADE_BUTTON_LEVEL_UP).ChineseSimp;
            }

            // The button's enabled state depends only on whether the cost is affordable; the
            // max-level check is applied separately when the click reaches ArtifactLevelUp.
            Utils.ButtonEnable(item.transform.FindChild("Button").GetComponent<UIButton>(), Utils.IsEnough(data.LevelUpCost, BSingleton<PlayerData>.Instance.RedHeart));

        }
        else
        {
            if (item.activeSelf)
                item.SetActive(false);
        }
    }

    #endregion
    #region diamond
    /// <summary>
    /// Template for diamond rows. All rows are clones, and the template itself is hidden once
    /// cloning is done.
    /// </summary>
    GameObject ShopItem = null;
    UILabel diamondTxt = null;
    UIGrid diamond_grid;
    private List<GameObject> diamondItems = new List<GameObject>();
    /// <summary>
    /// Makes InitDiamondList run only once, so a second call does not clone a second set of rows.
    /// </summary>
    bool IsInit = false;

    private void InitDiamondList()
    {
        if (IsInit)
            return;

        ShopItem = transform.FindChild("Window/DiamondList/Scroll View/Grid/Item").gameObject;
        diamondTxt = transform.FindChild("Window/DiamondList/NumTxt").GetComponent<UILabel>();
        diamond_grid = transform.FindChild("Window/DiamondList/Scroll View/Grid").GetComponent<UIGrid>();
        InitDiamondItems();
        UpdateDiamond(BSingleton<PlayerData>.Instance.PlayerDiamond);
        IsInit = true;
    }

    /// <summary>
    /// Takes the balance as an argument instead of reading PlayerData, so callers can push a value
    /// as it changes.
    /// </summary>
    public void UpdateDiamond(BigNum diamond)
    {
        diamondTxt.text = BigMathTool.GetBigNumDes(diamond);
    }

    /// <summary>
    /// Row count is the shop entries plus the diamond skills. Skills take the first rows and shop
    /// entries the rest: with 3 skills and 5 shop entries there are 8 rows, Item0–Item2 are skills
    /// and Item3–Item7 are shop entries 0–4.
    /// </summary>
    private void InitDiamondItems()
    {
        int count = BSingleton<ShopConfigMgr>.Instance.ItemTable.Count + BSingleton<PlayerFairy>.Instance.DiamondSkillList.Count;
        for (var i = 0; i != count; ++i)
        {
            GameObject item = NGUITools.AddChild(ShopItem.transform.parent.gameObject, ShopItem);
            InitDiamondItemStatic(i, item.transform);
        }
        ShopItem.SetActive(false);
        diamond_grid.Reposition();
        UpdateDiamondItems();
    }

    /// <summary>
    /// Attaches an NGUI_PlayerDiamondItem to the row and gives it exactly one callback. Rows below
    /// the skill count get UseSkill and the others get BuyDiamond. The split uses the skill count
    /// at the time the row is created.
    /// </summary>
    private void InitDiamondItemStatic(int i, Transform item)
    {
        item.name = "Item" + i;
        var itemComponent = item.gameObject.AddComponent<NGUI_PlayerDiamondItem>();
        diamondItems.Add(item.gameObject);

        if (i < BSingleton<PlayerFairy>.Instance.DiamondSkillList.Count)
        {
            itemComponent.UseSkill = this.UseDiamondSkill;
        }
        else
        {
            itemComponent.BuyDiamond = this.BuyDiamond;
        }
    }

    void UseDiamondSkill(uint id)
    {
        BSingleton<PlayerFairy>.Instance.UseDiamondSkill(id);
    }

    /// <summary>
    /// Hands the purchase to the scene object named "firstCost", addressing the entry as "Item"
    /// plus the id that the row component supplies.
    /// </summary>
    void BuyDiamond(int id)
    {
        GameObject.Find("firstCost").GetComponent<showFirstCost>().Buy("Item" + id);
    }

    /// <summary>
    /// Pushes fresh data into every row component. The components do their own drawing.
    /// </summary>
    public void UpdateDiamondItems()
    {
        for (var i = 0; i < diamondItems.Count; i++)
        {
            GameObject item = diamondItems[i];
            updateDiamondItem(item, i);
        }
    }

    /// <summary>
    /// Expects at least one diamond row to exist. Row 0 is the first diamond skill whenever the
    /// skill list is not empty.
    /// </summary>
    public void UpdateDiamondGold()
    {
        GameObject item_gold = diamondItems[0];
        NGUI_PlayerDiamondItem _item_gold = item_gold.GetComponent<NGUI_PlayerDiamondItem>();
        _item_gold.UpdateDiamondGold();
    }

    /// <summary>
    /// Skill rows receive their FairyData. Shop rows receive the id of the shop entry at their
    /// offset past the skills: for example, row 4 with 3 skills reads ItemTable.Values[1]. A null
    /// entry is logged and the component is left unchanged.
    /// </summary>
    private void updateDiamondItem(GameObject item, int index)
    {
        NGUI_PlayerDiamondItem comp = item.GetComponent<NGUI_PlayerDiamondItem>();
        if (index < BSingleton<PlayerFairy>.Instance.DiamondSkillList.Count)
        {
            FairyData data = BSingleton<PlayerFairy>.Instance.DiamondSkillList[index];
            if (data != null)
                comp.FairyData = data;
            else
                Log.Error("fairyData is null");
        }
        else
        {
            ShopConfig data = BSingleton<ShopConfigMgr>.Instance.ItemTable.Values[index - BSingleton<PlayerFairy>.Instance.DiamondSkillList.Count];
            if (data != null)
                comp.DiamondId = data.Id;
            else
                Log.Error("diamondData is null");
        }
    }
    #endregion
    #region hero
    /// <summary>
    /// Template for hero rows. It is reused as row 0 and cloned for the others.
    /// </summary>
    GameObject heroItem = null;
    UILabel hero_numTxt = null;
    public UILabel hero_addTxt = null;
    UIGrid hero_grid = null;
    /// <summary>
    /// Badge on the hero tab button, driven by IsHaveNewHero.
    /// </summary>
    GameObject NewHeroMark = null;
    GameObject weaponItem = null;
    /// <summary>
    /// Lets the first updateHeroItems call fill the rows even though no tab is selected yet. Later
    /// calls only run while the hero tab is shown.
    /// </summary>
    bool IsHeroListInit = false;
    /// <summary>
    /// The index in this list equals the index into HeroConfigMgr.ItemTable.Values and the number
    /// in the row's "Item" name. Handlers recover it with IndexOf.
    /// </summary>
    List<HeroItemInfo> HeroItems = new List<HeroItemInfo>();
    /// <summary>
    /// When set, the total-damage label is shown with a " *100" suffix.
    /// </summary>
    public bool AddPe = false;

    /// <summary>
    /// Pairs a hero row with its dirty flag. True means the next refresh must rewrite the row's
    /// static text and icons. It starts true so the first refresh fills everything, and
    /// updateHeroItem clears it after drawing.
    /// </summary>
    public class HeroItemInfo
    {
        public GameObject obj;
        public bool _bNeedRefreshAll = true;
        public bool bNeedRefreshAll
        {
            get
            {
                return _bNeedRefreshAll;
            }
            set
            {
                _bNeedRefreshAll = value;
            }
        }
    }

    /// <summary>
    /// Caches the hero tab nodes and wires the weapon row. The rows are then built, and the
    /// new-hero markers are set from the level labels those rows now carry.
    /// </summary>
    private void InitHeroList()
    {
        heroItem = transform.FindChild("Window/HeroList/Scroll View/Grid/Item").gameObject;
        hero_numTxt = transform.FindChild("Window/HeroList/NumTxt").GetComponent<UILabel>();
        hero_addTxt = transform.FindChild("Window/HeroList/AddTxt").GetComponent<UILabel>();
        hero_grid = transform.FindChild("Window/HeroList/Scroll View/Grid").GetComponent<UIGrid>();
        NewHeroMark = transform.FindChild("Tab/HeroBtn/NewHeroMark").gameObject;

        weaponItem = transform.FindChild("Window/HeroList/Scroll View/Grid/WeaponItem").gameObject;
        weaponItem.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageConst.GetChinese(LanguageConst.Weapon_Hero);

        // Opens the weapon window and calls SetFairyState(false) on the main UI.
        UIEventListener.Get(weaponItem).onClick = (GameObject o) =>
        {
            BSingleton<NGUIManager>.Instance.Add<NGUI_Weapon>("NGUI_Weapon");
            BSingleton<PlayerData>.Instance.Ngui_Main.SetFairyState(false);
        };

        InitHeroItems();
        InitNewIcon();
    }

    /// <summary>
    /// Expects rows Item0 to Item29 to exist. It reads each level by dropping the first three
    /// characters of LevelTxt, so the label must be a three-character level prefix followed by an
    /// integer. Level above 0 hides the row's "newhero" marker; level 0 greys the icon, which the
    /// hero's level-up button turns white again.
    /// </summary>
    public void InitNewIcon()
    {
        
        for (int i = 0; i < 30; i++)
        {
            
            if (int.Parse(transform.FindChild("Window/HeroList/Scroll View/Grid/Item" + i.ToString() + "/LevelTxt").GetComponent<UILabel>().text.Substring(3)) > 0)
            {
                transform.FindChild("Window/HeroList/Scroll View/Grid/Item" + i.ToString() + "/newhero").gameObject.SetActive(false);
            }
            else 
            {
                transform.FindChild("Window/HeroList/Scroll View/Grid/Item" + i.ToString() + "/Icon").GetComponent<UITexture>().color = Color.grey;
            }
        }
        
    }
    /// <summary>
    /// GetActiveToggle(1) returns the checked tab in toggle group 1. A request to show the badge is
    /// dropped while the hero tab is already open; hiding always goes through.
    /// </summary>
    public void IsHaveNewHero(bool flag)
    {
        UIToggle active = UIToggle.GetActiveToggle(1);
        if (active != null && flag && active.gameObject.name == "HeroBtn")
            return;
        Utils.GameObjectActive(NewHeroMark, flag);
    }
    /// <summary>
    /// Shows or hides the "newhero" marker of row i, looked up by name.
    /// </summary>
    public void newhero_in_i(int i,bool flag)
    {
        if (transform.FindChild("Window/HeroList/Scroll View/Grid/Item" + i.ToString() + "/newhero").gameObject)
        {
            GameObject obj =transform.FindChild("Window/HeroList/Scroll View/Grid/Item" + i.ToString() + "/newhero").gameObject;
            obj.SetActive(flag);
        }
    }
    /// <summary>
    /// Makes one row per hero config entry. The loop bound is read again on each pass, and the grid
    /// is laid out before the first data refresh.
    /// </summary>
    private void InitHeroItems()
    {
        for (var i = 0; i != BSingleton<HeroConfigMgr>.Instance.ItemTable.Count; ++i)
        {
            GameObject item;
            if (i == 0)
            {
                item = heroItem;
            }
            else
                item = NGUITools.AddChild(heroItem.transform.parent.gameObject, heroItem);

            InitHeroItemStatic(i, item.transform);
        }

        hero_grid.Reposition();
        updateHeroItems();
    }

    /// <summary>
    /// Runs only while the hero tab is shown and a reset is pending. It clears IsResetting, so the
    /// reset is handled once. It scrolls the list back to its start and marks every row dirty; the
    /// rows are redrawn by the next updateHeroItems, which OnChange calls right after.
    /// </summary>
    public void PlayerResetUpdate()
    {
        if (curPanel != PanelType.HeroList)
            return;
        if (!BSingleton<PlayerData>.Instance.IsResetting)
            return;
        BSingleton<PlayerData>.Instance.IsResetting = false;

        hero_grid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
        foreach (HeroItemInfo item in HeroItems)
        {
            item.bNeedRefreshAll = true;
        }
    }

    /// <summary>
    /// Registers the row's data and its click handlers. Every handler captures the HeroItemInfo,
    /// and the row index is recovered from it at click time.
    /// </summary>
    private void InitHeroItemStatic(int i, Transform item)
    {
        item.name = "Item" + i;
        int taskIndex = i;
        HeroItemInfo heroItem = new HeroItemInfo();
        heroItem.obj = item.gameObject;
        HeroItems.Add(heroItem);
        UIEventListener.Get(item.FindChild("Button").gameObject).onClick = (GameObject o) =>
        {
            // A single-level purchase. The two lines after it also clear the new-hero marker and
            // undo the grey icon from InitNewIcon.
            HeroLevelUpClick(heroItem, 1);
            newhero_in_i(taskIndex, false);
            item.FindChild("Icon").GetComponent<UITexture>().color = Color.white;
        };

        UIEventListener.Get(item.FindChild("FastLevelUpBtnTen").gameObject).onClick = (GameObject o) =>
        {
            HeroLevelUpClick(heroItem, 10);
        };

        UIEventListener.Get(item.FindChild("FastLevelUpBtnHundred").gameObject).onClick = (GameObject o) =>
        {
            HeroLevelUpClick(heroItem, 100);
        };

        UIEventListener.Get(item.FindChild("SkillButton").gameObject).onClick = (GameObject o) =>
        {
            UnlockHeroSkill(heroItem);
        };

        // Tapping the row body opens the skill or relive popup, except while fast level-up mode is
        // on.
        UIEventListener.Get(item.gameObject).onClick = (GameObject o) =>
        {
            if (IsFastHeroLevelUp)
                return;

            HeroSkillInfo(heroItem);
        };
    }
    /// <summary>
    /// Number of successful hero level-ups in a row on the same hero, counted by StartClick.
    /// </summary>
    int clickNum = 0;
    /// <summary>
    /// Row being counted, or -1 when no row is being counted.
    /// </summary>
    int curIndex = -1;
    /// <summary>
    /// One timer handle is shared by the 1.5 s counting window and the 2.5 s fast-mode window, so
    /// starting one replaces the other.
    /// </summary>
    vp_Timer.Handle FastTimer = new vp_Timer.Handle();
    bool IsFastHeroLevelUp = false;
    /// <summary>
    /// Called after each successful hero level-up. A different row restarts the count at 1 and
    /// hides the previous row's fast buttons, since curIndex still names that row at that point.
    /// For example, five level-ups on row 2 that all land within 1.5 s of the first one reach
    /// clickNum 5 and turn fast mode on. If the 1.5 s timer fires first, the count resets to 0.
    /// Once fast mode is on, every further success on that row restarts the 2.5 s window.
    /// </summary>
    void StartClick(int index)
    {
        if (curIndex != index)
        {
            FastLevelUpState(false);
            clickNum = 1;
            curIndex = index;
        }
        else
        {
            clickNum++;
            curIndex = index;
            if (clickNum >= 5)
            {
                FastLevelUpState(true);
            }
        }
        if (clickNum == 1)
        {
            vp_Timer.In(1.5f, () =>
            {
                clickNum = 0;
                curIndex = -1;
            }, FastTimer);
        }
    }

    /// <summary>
    /// Shows or hides the ×10 and ×100 buttons on the row in curIndex, and does nothing when
    /// curIndex is -1. Turning the mode on cancels the pending timer and schedules a 2.5 s one that
    /// turns it off and clears the counters. Turning it off only cancels the timer.
    /// </summary>
    void FastLevelUpState(bool state)
    {
        if (curIndex == -1)
            return;
        IsFastHeroLevelUp = state;
        HeroItemInfo heroItem = HeroItems[curIndex];
        Utils.GameObjectActive(heroItem.obj.transform.FindChild("FastLevelUpBtnTen").gameObject, state);
        Utils.GameObjectActive(heroItem.obj.transform.FindChild("FastLevelUpBtnHundred").gameObject, state);
        if (state == true)
        {
            if (FastTimer.Active)
            {
                FastTimer.CancelAll();
            }
            vp_Timer.In(2.5f, () =>
            {
                FastLevelUpState(false);
                clickNum = 0;
                curIndex = -1;
            }, FastTimer);
        }
        else
        {
            if (FastTimer.Active)
            {
                FastTimer.CancelAll();
            }
        }
    }

    /// <summary>
    /// Maps the row to its hero config; heroId stays 0 if the config entry is null. An owned hero
    /// with ReliveTime above 0 gets the relive tip. Any other hero, owned or not, gets the skill
    /// info popup for that id.
    /// </summary>
    private void HeroSkillInfo(HeroItemInfo item)
    {
        int index = HeroItems.IndexOf(item);
        uint heroId = 0;
        HeroConfig config = BSingleton<HeroConfigMgr>.Instance.ItemTable.Values[index];
        if (config != null)
            heroId = config.HeroId;
        HeroData heroData = BSingleton<PlayerHero>.Instance.GetHeroDataById(heroId);
        if (heroData != null && heroData.ReliveTime > 0)
        {

            BSingleton<NGUIManager>.Instance.Add<NGUI_HeroReliveTip>("NGUI_HeroReliveTip", (data) =>
            {
                BSingleton<NGUIManager>.Instance.GetNGUIScript<NGUI_HeroReliveTip>(data.strName).InitHeroReliveTip(heroId);
            });

        }
        else
        {
            BSingleton<NGUIManager>.Instance.Add<NGUI_HeroSkillInfo>("NGUI_HeroSkillInfo", (data) =>
            {
                BSingleton<NGUIManager>.Instance.GetNGUIScript<NGUI_HeroSkillInfo>(data.strName).InitHeroSkillInfo(heroId);
            });

        }
    }

    /// <summary>
    /// For an owned hero, the request is capped so that a hero that has not evolved cannot pass
    /// HeroEvolveLevel. For example, with an evolve level of 1000, a level-995 hero asking for 10
    /// levels gets 5, and a level-1000 hero gets 0 and returns. The hero is marked dirty and the
    /// fast-click count advances before HeroLevelUp runs. A hero that is not owned is bought at
    /// InitCostGold instead, and the level argument is ignored.
    /// </summary>
    void HeroLevelUpClick(HeroItemInfo item, uint level = 1)
    {
        int index = HeroItems.IndexOf(item);
        HeroConfig config = BSingleton<HeroConfigMgr>.Instance.ItemTable.Values[index];
        if (config == null)
            return;
        HeroData data = BSingleton<PlayerHero>.Instance.GetHeroDataById(config.HeroId);
        if (data != null)
        {
            if (data.IsEvolve == false && data.HeroLevel + level > HeroData.HeroEvolveLevel)
                level = (uint)(HeroData.HeroEvolveLevel - data.HeroLevel);
            if (level == 0)
                return;
            if (Utils.IsEnoughGold(data.GetLevelUpCostByLevel(level)))
            {
                BSingleton<PlayerData>.Instance.Ngui_Effect.LevelUpEffect(data.HeroId);
                item.bNeedRefreshAll = true;
                StartClick(index);
                BSingleton<PlayerHero>.Instance.HeroLevelUp(data, level);
            }
        }
        else
        {
            if (Utils.IsEnoughGold(BigMathTool.StringToBigNum(config.InitCostGold, true)))
            {
                item.bNeedRefreshAll = true;
                BSingleton<PlayerHero>.Instance.HeroBuy(config.HeroId);
            }
        }
    }

    /// <summary>
    /// Only acts when HeroData.IsHaveUnlockSkill reports a skill waiting to be unlocked. The number
    /// of skills already unlocked indexes the next one in the hero's skill group: with 2 unlocked
    /// it buys group entry 2 at that entry's UnlockCost.
    /// </summary>
    private void UnlockHeroSkill(HeroItemInfo item)
    {
        int index = HeroItems.IndexOf(item);

        HeroConfig heroBase = BSingleton<HeroConfigMgr>.Instance.ItemTable.Values[index];
        if (heroBase == null)
            return;
        HeroData heroData = BSingleton<PlayerHero>.Instance.GetHeroDataById(heroBase.HeroId);
        if (heroData != null)
        {
            if (heroData.IsHaveUnlockSkill == false)
                return;
            List<HeroSkillConfig> heroSkillConfigs = BSingleton<HeroSkillConfigMgr>.Instance.GetGroup(heroData.HeroId);
            HeroSkillConfig heroSkillConfig = heroSkillConfigs[heroData.heroSkills.Count];

            if (heroSkillConfig == null)
                return;
            if (Utils.IsEnoughGold(BigMathTool.StringToBigNum(heroSkillConfig.UnlockCost, true)))
            {
                item.bNeedRefreshAll = true;
                BSingleton<PlayerHero>.Instance.HeroSkillUnlock(heroData, heroSkillConfig.SkillId);
            }
        }
    }

    /// <summary>
    /// The damage label only changes while the hero tab is shown.
    /// </summary>
    public void UpdateHeroDamage()
    {
        if (curPanel != PanelType.HeroList)
            return;
        if(AddPe)
        {
            hero_addTxt.text = BigMathTool.GetBigNumDes(BSingleton<PlayerHero>.Instance.AllHeroDamage) + " *100" + LanguageConst.GetChinese(LanguageConst.DPS_DAMAGE);
        }
        else 
        { 
            hero_addTxt.text = BigMathTool.GetBigNumDes(BSingleton<PlayerHero>.Instance.AllHeroDamage) + " " + LanguageConst.GetChinese(LanguageConst.DPS_DAMAGE);
        }
    }

    /// <summary>
    /// The first call runs whatever tab is current, because IsHeroListInit is still false. After
    /// that, calls are skipped unless the hero tab is shown.
    /// </summary>
    public void updateHeroItems()
    {
        if (curPanel != PanelType.HeroList && IsHeroListInit)
            return;
        for (var i = 0; i < HeroItems.Count; i++)
        {
            updateHeroItem(HeroItems[i], i);
        }
        IsHeroListInit = true;
    }

    /// <summary>
    /// Rows with an index up to and including LightHeroNum are shown; with LightHeroNum 3, rows 0–3
    /// are visible and the rest are hidden. A shown row gets the hire layout if the hero is not
    /// owned, or the owned layout if it is. Its dirty flag is then cleared, except when the config
    /// entry is null.
    /// </summary>
    private void updateHeroItem(HeroItemInfo data, int index)
    {
        GameObject item = data.obj;
        if (index <= BSingleton<PlayerHero>.Instance.LightHeroNum)
        {
            if (item.activeSelf == false)
                item.SetActive(true);

            HeroConfig heroBase = BSingleton<HeroConfigMgr>.Instance.ItemTable.Values[index];
            if (heroBase == null)
                return;
            HeroData heroData = BSingleton<PlayerHero>.Instance.GetHeroDataById(heroBase.HeroId);
            if (heroData == null)
            {
                //DisActive
                InitDisActiveHero(index, data, heroBase);
            }
            else
            {
                //Active
                InitActiveHero(data, index, heroBase, heroData);
            }
            data.bNeedRefreshAll = false;
        }
        else
        {
            if (item.activeSelf)
                item.SetActive(false);
        }
    }

    /// <summary>
    /// Hire layout: the skill grid is hidden, the level shows 0, and the button offers the hire
    /// price and the base DPS the hero adds. Text is only rewritten when the row is dirty. The
    /// button's enabled state follows gold on every call.
    /// </summary>
    private static void InitDisActiveHero(int index, HeroItemInfo data, HeroConfig heroBase)
    {
        GameObject item = data.obj;
        if (data.bNeedRefreshAll)
        {
            UITexture iconTexture = item.transform.FindChild("Icon").GetComponent<UITexture>();
            if (iconTexture.mainTexture == null)
                iconTexture.mainTexture = BSingleton<LoaderControlRes>.Instance.HeroIconLoadByName(heroBase.HeroId.ToString());

            GameObject skillRoot = item.transform.FindChild("SkillGrid").gameObject;
            skillRoot.SetActive(false);
            item.transform.FindChild("NameTxt").GetComponent<UILabel>().text = BSingleton<LanguageConfigMgr>.Instance.GetConfig(heroBase.Name).ChineseSimp;
            item.transform.FindChild("LevelTxt").GetComponent<UILabel>().text = LanguageConst.Lv + "" + 0;

            // The level is read back from the label just written, using the same three-character
            // prefix rule as InitNewIcon.
            int heroCurLevel = int.Parse(item.transform.FindChild("LevelTxt").GetComponent<UILabel>().text.Substring(3));
            item.transform.FindChild("DpsTxt").GetComponent<UILabel>().text = BSingleton<LanguageConfigMgr>.Instance.GetConfig(LanguageConst.DPS).ChineseSimp + 0;
            item.transform.FindChild("Button/CostTxt").GetComponent<UILabel>().text = BigMathTool.GetBigNumDes(BigMathTool.StringToBigNum(heroBase.InitCostGold, true));
            item.transform.FindChild("Button/UnlockTxt").GetComponent<UILabel>().text = LanguageConst.GetChinese(LanguageConst.HIRE);
            item.transform.FindChild("Button/AddTxt").GetComponent<UILabel>().text = BSingleton<LanguageConfigMgr>.Instance.GetConfig(LanguageConst.DPS).ChineseSimp + " +" + BigMathTool.GetBigNumDes(BigMathTool.StringToBigNum(heroBase.InitDPS, true));
        }
        Utils.ButtonEnable(item.transform.FindChild("Button").GetComponent<UIButton>(), Utils.IsEnoughGold(BigMathTool.StringToBigNum(heroBase.InitCostGold, true)));
    }

    /// <summary>
    /// Owned layout. The dirty pass rewrites the labels, the skill icons and the fast level-up
    /// costs. The level-up or skill-unlock button state is recomputed on every call.
    /// </summary>
    private void InitActiveHero(HeroItemInfo data, int index, HeroConfig heroBase, HeroData heroData)
    {
        GameObject item = data.obj;
        if (data.bNeedRefreshAll)
        {
            UITexture iconTexture = item.transform.FindChild("Icon").GetComponent<UITexture>();
            if (iconTexture.mainTexture == null)
                iconTexture.mainTexture = BSingleton<LoaderControlRes>.Instance.HeroIconLoadByName(heroBase.HeroId.ToString());
            item.transform.FindChild("NameTxt").GetComponent<UILabel>().text = BSingleton<LanguageConfigMgr>.Instance.GetConfig(heroBase.Name).ChineseSimp;
            item.transform.FindChild("LevelTxt").GetComponent<UILabel>().text = LanguageConst.Lv + heroData.HeroLevel;
            item.transform.FindChild("DpsTxt").GetComponent<UILabel>().text = BSingleton<LanguageConfigMgr>.Instance.GetConfig(LanguageConst.DPS).ChineseSimp + BigMathTool.GetBigNumDes(heroData.HeroDamage);
            item.transform.FindChild("Button/CostTxt").GetComponent<UILabel>().text = BigMathTool.GetBigNumDes(heroData.LevelUpCost);
            item.transform.FindChild("Button/UnlockTxt").GetComponent<UILabel>().text = BSingleton<LanguageConfigMgr>.Instance.GetConfig(LanguageConst.UPGRADE_BUTTON_LEVEL_UP).ChineseSimp;
            item.transform.FindChild("Button/AddTxt").GetComponent<UILabel>().text = BSingleton<LanguageConfigMgr>.Instance.GetConfig(LanguageConst.DPS).ChineseSimp + " +" + BigMathTool.GetBigNumDes(heroData.HeroDamageAdd);

            InitHeroSkillStateItem(item, heroData);
            InitFastLevelUpCost(data, heroData);
        }
        InitHeroSkillState(data, heroData);
    }

    /// <summary>
    /// Only fills in costs for fast buttons that are currently visible, using the cost of 10 or 100
    /// levels from the hero's current level.
    /// </summary>
    private void InitFastLevelUpCost(HeroItemInfo data, HeroData heroData)
    {
        GameObject item = data.obj;
        if (item.transform.FindChild("FastLevelUpBtnTen").gameObject.activeSelf)
        {
            BigNum cost = heroData.GetLevelUpCostByLevel(10);
            item.transform.FindChild("FastLevelUpBtnTen/CostTxt").GetComponent<UILabel>().text = BigMathTool.GetBigNumDes(cost);
            Utils.ButtonEnable(item.transform.FindChild("FastLevelUpBtnTen").GetComponent<UIButton>(), Utils.IsEnoughGold(cost));
        }

        if (item.transform.FindChild("FastLevelUpBtnHundred").gameObject.activeSelf)
        {
            BigNum cost = heroData.GetLevelUpCostByLevel(100);
            item.transform.FindChild("FastLevelUpBtnHundred/CostTxt").GetComponent<UILabel>().text = BigMathTool.GetBigNumDes(cost);
            Utils.ButtonEnable(item.transform.FindChild("FastLevelUpBtnHundred").GetComponent<UIButton>(), Utils.IsEnoughGold(cost));
        }
    }

    /// <summary>
    /// A hero with a skill waiting to be unlocked shows SkillButton in place of the level-up
    /// Button; otherwise the level-up Button is shown again. The swap itself only happens on dirty
    /// refreshes.
    /// </summary>
    private static void InitHeroSkillState(HeroItemInfo data, HeroData heroData)
    {
        GameObject item = data.obj;
        if (heroData.IsHaveUnlockSkill)
        {
            //解锁技能
            InitHeroSkillState_StaticDynamic(data, heroData);
        }
        else
        {
            if (data.bNeedRefreshAll)
            {
                item.transform.FindChild("Button").gameObject.SetActive(true);
                item.transform.FindChild("SkillButton").gameObject.SetActive(false);
            }
            Utils.ButtonEnable(item.transform.FindChild("Button").GetComponent<UIButton>(), Utils.IsEnoughGold(heroData.LevelUpCost));
        }
    }

    /// <summary>
    /// Reads the next skill to unlock as group entry heroSkills.Count. A null entry is logged and
    /// leaves the row unchanged.
    /// </summary>
    private static void InitHeroSkillState_StaticDynamic(HeroItemInfo data, HeroData heroData)
    {
        GameObject item = data.obj;
        List<HeroSkillConfig> heroSkillConfigs = BSingleton<HeroSkillConfigMgr>.Instance.GetGroup(heroData.HeroId);
        HeroSkillConfig heroSkillConfig = heroSkillConfigs[heroData.heroSkills.Count];

        if (heroSkillConfig == null)
        {
            Log.Write("heroSkill is Not exist");
            return;
        }

        if (data.bNeedRefreshAll)
        {
            item.transform.FindChild("Button").gameObject.SetActive(false);
            item.transform.FindChild("SkillButton").gameObject.SetActive(true);
            item.transform.FindChild("SkillButton/CostTxt").GetComponent<UILabel>().text = "" + BigMathTool.GetBigNumDes(BigMathTool.StringToBigNum(heroSkillConfig.UnlockCost, true));
            item.transform.FindChild("SkillButton/UnlockTxt").GetComponent<UILabel>().text = BSingleton<LanguageConfigMgr>.Instance.GetConfig(LanguageConst.UPGRADE_BUTTON_UNLOCK_SKILL).ChineseSimp;
            item.transform.FindChild("SkillButton/AddTxt").GetComponent<UILabel>().text = LanguageConst.GetChinese(heroSkillConfig.SkillName);
        }
        Utils.ButtonEnable(item.transform.FindChild("SkillButton").GetComponent<UIButton>(), Utils.IsEnoughGold(BigMathTool.StringToBigNum(heroSkillConfig.UnlockCost, true)));
    }

    /// <summary>
    /// Fills the skill slots in the grid. For example, with 2 skills unlocked and 5 slots, slots
    /// 0–1 show without a mask, slot 2 shows masked as the next skill, and slots 3–4 are hidden.
    /// </summary>
    private static void InitHeroSkillStateItem(GameObject item, HeroData heroData)
    {
        GameObject skillRoot = item.transform.FindChild("SkillGrid").gameObject;
        skillRoot.SetActive(true);

        List<Transform> childList = skillRoot.GetComponent<UIGrid>().GetChildList();
        for (var j = 0; j < childList.Count; j++)
        {
            Transform skillItem = childList[j];
            if (j < heroData.heroSkills.Count)
            {
                skillItem.gameObject.SetActive(true);
                UpdateHeroSkillItem(heroData, skillItem, j);
                Utils.GameObjectActive(skillItem.FindChild("Mask").gameObject, false);
            }
            else if (j == heroData.heroSkills.Count)
            {
                skillItem.gameObject.SetActive(true);
                UpdateHeroSkillItem(heroData, skillItem, j);
                Utils.GameObjectActive(skillItem.FindChild("Mask").gameObject, true);
            }
            else
            {
                skillItem.gameObject.SetActive(false);
            }

        }
    }

    /// <summary>
    /// Puts the level prefix and the skill's unlock level on separate lines under the skill icon.
    /// </summary>
    static void UpdateHeroSkillItem(HeroData heroData, Transform skillItem, int index)
    {
        if (heroData == null)
            return;
        List<HeroSkillConfig> heroSkillConfigs = BSingleton<HeroSkillConfigMgr>.Instance.GetGroup(heroData.HeroId);
        HeroSkillConfig heroSkillConfig = heroSkillConfigs[index];
        if (heroSkillConfig == null)
            return;
        skillItem.FindChild("Icon").GetComponent<UITexture>().mainTexture = BSingleton<LoaderControlRes>.Instance.HeroSkillIconLoadByName(heroSkillConfig.SkillIcon);
        skillItem.FindChild("Label").GetComponent<UILabel>().text = LanguageConst.Lv + "\n" + heroSkillConfig.UnlockLevel;
    }

    #endregion
    #region 公共部分
    /// <summary>
    /// Root of all four tab pages. The close button and the tab handler show or hide it.
    /// </summary>
    Transform window = null;
    /// <summary>
    /// Must be called before any public Update method, because those methods use the nodes cached
    /// here. Tab handlers are registered first, but they only fire later, on input.
    /// </summary>
    public void Init()
    {
        initToggle();
        window = transform.FindChild("Window");
        // Closing hides the window and unchecks the active tab in group 1, so the next tap on that
        // same tab checks it again and reopens the window.
        UIEventListener.Get(transform.FindChild("Window/CloseBtn").gameObject).onClick = (GameObject o) =>
        {
            window.gameObject.SetActive(false);
            UIToggle activeToggle = UIToggle.GetActiveToggle(1);
            Log.Write(activeToggle);
            if (activeToggle != null)
                activeToggle.value = false;
        };
        InitPlayerList();
        InitHeroList();
        InitArtifactList();
        InitDiamondList();
    }

    /// <summary>
    /// Values for curPanel. None holds until the first tab is checked, so the refreshes gated on
    /// PlayerList or HeroList do nothing until then, apart from each list's first fill.
    /// </summary>
    public enum PanelType
    {
        None,
        PlayerList,
        HeroList,
        ArtifactList,
        DiamondList
    }

    /// <summary>
    /// Routes all four tab toggles to OnChange. A tab without a UIToggle is skipped.
    /// </summary>
    void initToggle()
    {
        UIToggle playerToggle = transform.FindChild("Tab/PlayerBtn").gameObject.GetComponent<UIToggle>();
        if (playerToggle != null)
        {
            EventDelegate.Add(playerToggle.onChange, OnChange);
        }

        UIToggle heroToggle = transform.FindChild("Tab/HeroBtn").gameObject.GetComponent<UIToggle>();
        if (heroToggle != null)
        {
            EventDelegate.Add(heroToggle.onChange, OnChange);
        }

        UIToggle artifactToggle = transform.FindChild("Tab/ArtifactBtn").gameObject.GetComponent<UIToggle>();
        if (artifactToggle != null)
        {
            EventDelegate.Add(artifactToggle.onChange, OnChange);
        }

        UIToggle diamondToggle = transform.FindChild("Tab/DiamondBtn").gameObject.GetComponent<UIToggle>();
        if (diamondToggle != null)
        {
            EventDelegate.Add(diamondToggle.onChange, OnChange);
        }
    }


    /// <summary>
    /// Handles checking and unchecking alike; UIToggle.current names the tab that changed.
    /// Unchecking hides the window. Checking shows the window again if it is hidden and records the
    /// tab in curPanel before refreshing, because the refresh methods test curPanel.
    /// </summary>
    void OnChange()
    {

        if (UIToggle.current != null && UIToggle.current.value)
        {
            if (!window.gameObject.activeSelf)
                window.gameObject.SetActive(true);
            switch (UIToggle.current.gameObject.name)
            {
                case "PlayerBtn":
                    curPanel = PanelType.PlayerList;
                    UpdateTapDamageTxt();
                    UpdateGoldTxt();
                    UpdatePlayerSkillList();
                    break;
                case "HeroBtn":
                    curPanel = PanelType.HeroList;
                    if (BSingleton<PlayerData>.Instance.IsResetting)
                    {
                        PlayerResetUpdate();
                    }
                    UpdateHeroDamage();
                    updateHeroItems();
                    UpdateGoldTxt();
                    break;
                // The artifact and diamond tabs only record curPanel; their content is refreshed
                // through their public Update methods.
                case "ArtifactBtn":
                    curPanel = PanelType.ArtifactList;
                    break;
                case "DiamondBtn":
                    curPanel = PanelType.DiamondList;
                    break;

            }
        }
        else
        {
            if (window.gameObject.activeSelf)
                window.gameObject.SetActive(false);
        }
    }

    void Update()
    {


    }

    /// <summary>
    /// The tab currently shown, set only by OnChange.
    /// </summary>
    PanelType curPanel = PanelType.None;
    #endregion
    #region 头颅时间
    #region Time
    /// <summary>
    /// Finds the hero row as Item(heroid − 1), which assumes hero ids start at 1 in row order: hero
    /// 5 is Item4. The mask stays visible with the countdown until a time of 0 or less hides it.
    /// </summary>
    public void UpdateReliveTimeTxt(uint heroid, float time)
    {
        string node = "Window/HeroList/Scroll View/Grid/Item" + (heroid - 1) + "/Mask";
        Utils.GameObjectActive(transform.FindChild(node).gameObject, true);
        transform.FindChild(node + "/ReliveTxt").GetComponent<UILabel>().text = LanguageConst.GetChinese(LanguageConst.QUICK_REVIVE_TIMER);
        transform.FindChild(node + "/timeTxt").GetComponent<UILabel>().text = vp_TimeUtility.TimeToString(time, true, true, true, false, false, false, ':');
        if (time <= 0)
        {
            Utils.GameObjectActive(transform.FindChild(node).gameObject, false);
        }
    }
    #endregion
    #endregion

    #region 玩家升级
    /// <summary>
    /// The tap-damage header and the player row's damage line only change while the player tab is
    /// shown.
    /// </summary>
    public void UpdateTapDamageTxt()
    {
        if (curPanel != PanelType.PlayerList)
            return;

        player_addTxt.text = BigMathTool.GetBigNumDes(BSingleton<PlayerData>.Instance.TapDamage) + "  " + LanguageConst.GetChinese(LanguageConst.TAP_DAMAGE);
        UpdatePlayerDamage();
    }

    /// <summary>
    /// Both tabs show the gold balance, so each call writes both labels while either tab is open.
    /// </summary>
    public void UpdateGoldTxt()
    {
        if (curPanel != PanelType.PlayerList && curPanel != PanelType.HeroList)
            return;
        player_numTxt.text = BigMathTool.GetBigNumDes(BSingleton<PlayerData>.Instance.PlayerGold);
        hero_numTxt.text = BigMathTool.GetBigNumDes(BSingleton<PlayerData>.Instance.PlayerGold);
    }

    /// <summary>
    /// Template for player rows. Every row is a clone, and the template is hidden afterwards.
    /// </summary>
    GameObject playerItem = null;
    UILabel player_numTxt = null;
    UILabel player_addTxt = null;
    UIGrid player_grid = null;

    private void InitPlayerList()
    {
        playerItem = transform.FindChild("Window/PlayerList/Scroll View/Grid/Item").gameObject;
        player_numTxt = transform.FindChild("Window/PlayerList/NumTxt").GetComponent<UILabel>();
        player_addTxt = transform.FindChild("Window/PlayerList/AddTxt").GetComponent<UILabel>();
        player_grid = transform.FindChild("Window/PlayerList/Scroll View/Grid").GetComponent<UIGrid>();
        InitPlayerSkillList();
    }

    /// <summary>
    /// Row 0 is the player, the last row is prestige, and each row between maps to Skills[i − 1].
    /// With a list length of 6: row 0 player, rows 1–4 Skills[0]–Skills[3], row 5 prestige.
    /// </summary>
    List<PlayerSkillItemInfo> playerSkillItems = new List<PlayerSkillItemInfo>();
    private void InitPlayerSkillList()
    {
        for (var i = 0; i < BSingleton<PlayerData>.Instance.playerSkillListLength; i++)
        {
            GameObject item = NGUITools.AddChild(playerItem.transform.parent.gameObject, playerItem);
            item.name = "Item" + i;
            InitPlayerSkillItemStatic(i, item.transform);

        }
        playerItem.SetActive(false);
        player_grid.Reposition();
        UpdatePlayerSkillList();
    }

    /// <summary>
    /// Same dirty-flag scheme as HeroItemInfo, for the player tab rows.
    /// </summary>
    public class PlayerSkillItemInfo
    {
        public GameObject obj;
        bool _bNeedRefreshAll = true;
        public bool bNeedRefreshAll
        {
            get
            {
                return _bNeedRefreshAll;
            }
            set
            {
                _bNeedRefreshAll = value;
            }
        }

    }

    /// <summary>
    /// Wires the level-up, ×10 and ×100 buttons to levelUpClick. Tapping the row body opens the
    /// player skill popup, except while fast mode is on.
    /// </summary>
    private void InitPlayerSkillItemStatic(int i, Transform item)
    {
        PlayerSkillItemInfo dat = new PlayerSkillItemInfo();
        dat.obj = item.gameObject;
        playerSkillItems.Add(dat);
        UIEventListener.Get(item.FindChild("Button").gameObject).onClick = (GameObject o) =>
        {
            levelUpClick(dat);
        };
        UIEventListener.Get(item.gameObject).onClick = (GameObject o) =>
        {
            if (IsFastPlayerLevelUp)
                return;
            BSingleton<NGUIManager>.Instance.Add<NGUI_PlayerSkillInfo>("NGUI_PlayerSkillInfo");
        };

        UIEventListener.Get(item.FindChild("FastLevelUpBtnTen").gameObject).onClick = (GameObject o) =>
        {
            levelUpClick(dat, 10);
        };

        UIEventListener.Get(item.FindChild("FastLevelUpBtnHundred").gameObject).onClick = (GameObject o) =>
        {
            levelUpClick(dat, 100);
        };
    }

    /// <summary>
    /// Row 0 levels the player by the requested amount if affordable. It only counts toward fast
    /// mode above the PlayerFastUpgradeLevel constant. The last row opens the prestige window once
    /// the player reaches PrestigeLevel. Other rows level their skill by exactly one, ignoring
    /// level, when both the unlock level and the gold are met. The UpdatePlayerSkillList calls
    /// redraw right away, since these clicks come from the visible player tab.
    /// </summary>
    void levelUpClick(PlayerSkillItemInfo data, uint level = 1)
    {
        int index = playerSkillItems.IndexOf(data);
        if (index == 0)
        {
            //玩家
            if (Utils.IsEnoughGold(BSingleton<PlayerData>.Instance.GetLevelUpCostByLevel(level)))
            {
                if (BSingleton<PlayerData>.Instance.PlayerLevel > Const.GetConst(Const.PlayerFastUpgradeLevel))
                {
                    PlayerSkillStartClick(index);
                }
                BSingleton<PlayerData>.Instance.PlayerLevelUp(level);
                data.bNeedRefreshAll = true;
                UpdatePlayerSkillList();
            }
        }
        else if (index == playerSkillItems.Count - 1)
        {
            //声望
            if (Utils.IsEnoughLevel(uint.Parse((string)Const.GetConst(Const.PrestigeLevel))))
                BSingleton<NGUIManager>.Instance.Add<NGUI_PlayerResetting>("NGUI_PlayerResetting");
        }
        else
        {
            SkillData skillData = BSingleton<PlayerData>.Instance.Skills[index - 1];
            ActiveSkillConfig activeSkill = BSingleton<ActiveSkillConfigMgr>.Instance.GetConfig(skillData.SkillId);
            if (Utils.IsEnoughLevel(activeSkill.UnlockLevel) && Utils.IsEnoughGold(skillData.SkillLevelUpCost))
            {
                BSingleton<PlayerData>.Instance.SkillLevelUp(skillData);
                data.bNeedRefreshAll = true;
                UpdatePlayerSkillList();
            }
        }
    }

    /// <summary>
    /// Only marks every row dirty; the rows are redrawn on the next UpdatePlayerSkillList.
    /// </summary>
    public void UpdateAllPlayerSkillList()
    {
        for (var i = 0; i < playerSkillItems.Count; i++)
        {
            var data = playerSkillItems[i];
            data.bNeedRefreshAll = true;
        }
    }

    /// <summary>
    /// Player-tab counterparts of clickNum, curIndex, FastTimer and IsFastHeroLevelUp, with the
    /// same meaning.
    /// </summary>
    int playerSkillItemClickNum = 0;
    int curItemIndex = -1;
    vp_Timer.Handle PlayerFastTimer = new vp_Timer.Handle();
    bool IsFastPlayerLevelUp = false;
    /// <summary>
    /// Same five-within-1.5 s rule as StartClick. Here curItemIndex is updated before
    /// PlayerFastLevelUpState(false), so that call acts on the new row. Only row 0 calls it.
    /// </summary>
    void PlayerSkillStartClick(int index)
    {
        if (curItemIndex != index)
        {
            playerSkillItemClickNum = 1;
            curItemIndex = index;
            PlayerFastLevelUpState(false);
        }
        else
        {
            playerSkillItemClickNum++;
            curItemIndex = index;
            if (playerSkillItemClickNum >= 5)
            {
                PlayerFastLevelUpState(true);
            }
        }

        if (playerSkillItemClickNum == 1)
        {
            vp_Timer.In(1.5f, () =>
            {
                playerSkillItemClickNum = 0;
                curItemIndex = -1;
            }, PlayerFastTimer);
        }
    }
    /// <summary>
    /// Same behaviour as FastLevelUpState, applied to the player row named by curItemIndex.
    /// </summary>
    void PlayerFastLevelUpState(bool state)
    {
        if (curItemIndex == -1)
            return;
        IsFastPlayerLevelUp = state;
        PlayerSkillItemInfo skillItem = playerSkillItems[curItemIndex];
        Utils.GameObjectActive(skillItem.obj.transform.FindChild("FastLevelUpBtnTen").gameObject, state);
        Utils.GameObjectActive(skillItem.obj.transform.FindChild("FastLevelUpBtnHundred").gameObject, state);

        if (state == true)
        {
            if (PlayerFastTimer.Active)
            {
                PlayerFastTimer.CancelAll();
            }
            vp_Timer.In(2.5f, () =>
            {
                PlayerFastLevelUpState(false);
                playerSkillItemClickNum = 0;
                curItemIndex = -1;
            }, PlayerFastTimer);
        }
        else
        {
            if (PlayerFastTimer.Active)
            {
                PlayerFastTimer.CancelAll();
            }
        }
    }
    /// <summary>
    /// Assumes row 0 exists; it is the player row.
    /// </summary>
    private void UpdatePlayerDamage()
    {
        PlayerSkillItemInfo data = playerSkillItems[0];
        GameObject item = data.obj;
        item.transform.FindChild("ContenTxt").GetComponent<UILabel>().text = "DMG:" + BigMathTool.GetBigNumDes(BSingleton<PlayerData>.Instance.TapDamage);
    }
    /// <summary>
    /// Lets the first UpdatePlayerSkillList run before any tab is shown.
    /// </summary>
    bool IsPlayerListInit = false;
    /// <summary>
    /// Walks every row. Dirty rows get their static text rewritten, every row's button state is
    /// recomputed, and then all dirty flags are cleared. The first call fills everything; later
    /// calls run only while the player tab is shown.
    /// </summary>
    public void UpdatePlayerSkillList()
    {
        if (curPanel != PanelType.PlayerList && IsPlayerListInit)
            return;

        for (var i = 0; i < playerSkillItems.Count; i++)
        {
            var data = playerSkillItems[i];
            GameObject item = data.obj;
            if (i == 0)
            {
                //玩家点击
                if (data.bNeedRefreshAll)
                {
                    UITexture iconTexture = item.transform.FindChild("Icon").GetComponent<UITexture>();
                    if (iconTexture.mainTexture == null)
                        iconTexture.mainTexture = BSingleton<LoaderControlRes>.Instance.SkillIconLoadByName(BSingleton<ConstConfigMgr>.Instance.GetConfig(Const.PlayerIcon).Value);
                    item.transform.FindChild("NameTxt").GetComponent<UILabel>().text = BSingleton<PlayerData>.Instance.PlayerName;
                    item.transform.FindChild("LevelTxt").GetComponent<UILabel>().text = LanguageConst.Lv + BSingleton<PlayerData>.Instance.PlayerLevel;
                    item.transform.FindChild("ContenTxt").GetComponent<UILabel>().text = "DMG:" + BigMathTool.GetBigNumDes(BSingleton<PlayerData>.Instance.TapDamage);
                    item.transform.FindChild("Button/CostTxt").GetComponent<UILabel>().text = BigMathTool.GetBigNumDes(BSingleton<PlayerData>.Instance.LevelUpCost);
                    item.transform.FindChild("Button/UnlockTxt").GetComponent<UILabel>().text = BSingleton<LanguageConfigMgr>.Instance.GetConfig(LanguageConst.UPGRADE_BUTTON_LEVEL_UP).ChineseSimp;
                    item.transform.FindChild("Button/AddTxt").GetComponent<UILabel>().text = "+" + BigMathTool.GetBigNumDes(BSingleton<PlayerData>.Instance.DamageAdd);
                    InitPlayerFastLevelUpCost(data);
                }
                Utils.ButtonEnable(item.transform.FindChild("Button").GetComponent<UIButton>(), Utils.IsEnoughGold(BSingleton<PlayerData>.Instance.LevelUpCost));
            }
            else if (i == playerSkillItems.Count - 1)
            {
                //声望
                if (data.bNeedRefreshAll)
                {
                    UITexture iconTexture = item.transform.FindChild("Icon").GetComponent<UITexture>();
                    if (iconTexture.mainTexture == null)
                        iconTexture.mainTexture = BSingleton<LoaderControlRes>.Instance.SkillIconLoadByName(BSingleton<ConstConfigMgr>.Instance.GetConfig(Const.PrestigeIcon).Value);
                    item.transform.FindChild("NameTxt").GetComponent<UILabel>().text = BSingleton<LanguageConfigMgr>.Instance.GetConfig(LanguageConst.PRESTIGE).ChineseSimp;
                    item.transform.FindChild("LevelTxt").GetComponent<UILabel>().text = BSingleton<LanguageConfigMgr>.Instance.GetConfig(LanguageConst.PRESTIGE_DESCRIPTION).ChineseSimp;
                    item.transform.FindChild("ContenTxt").GetComponent<UILabel>().text = string.Empty;
                    // The prestige row always shows a cost of 0. Its button is enabled purely by
                    // the level requirement.
                    item.transform.FindChild("Button/CostTxt").GetComponent<UILabel>().text = BigMathTool.GetBigNumDes(0d);

                    // Once the level is reached this shows the unlock caption. Before that it
                    // shows the "unlock at level" text with the PrestigeLevel value substituted.
                    item.transform.FindChild("Button/UnlockTxt").GetComponent<UILabel>().text = Utils.IsEnoughLevel(uint.Parse((string)Const.GetConst(Const.PrestigeLevel))) ?
                        BSingleton<LanguageConfigMgr>.Instance.GetConfig(LanguageConst.UNLOCK).ChineseSimp :
                        LanguageConst.ChangeString(BSingleton<LanguageConfigMgr>.Instance.GetConfig(LanguageConst.UNLOCK_AT_LEVEL).ChineseSimp, Const.GetConst(Const.PrestigeLevel).ToString(), string.Empty);

                    item.transform.FindChild("Button/AddTxt").GetComponent<UILabel>().text = string.Empty;
                }
                Utils.ButtonEnable(item.transform.FindChild("Button").GetComponent<UIButton>(), Utils.IsEnoughLevel(uint.Parse((string)Const.GetConst(Const.PrestigeLevel))));
            }
            else
            {
                //符文
                updatePlayerSkillItem(data, BSingleton<PlayerData>.Instance.Skills[i - 1]);
            }
            data.bNeedRefreshAll = false;
        }
        IsPlayerListInit = true;
    }

    /// <summary>
    /// Same as InitFastLevelUpCost, for the player's 10- and 100-level costs. Only visible fast
    /// buttons are filled in.
    /// </summary>
    private void InitPlayerFastLevelUpCost(PlayerSkillItemInfo data)
    {
        GameObject item = data.obj;
        if (item.transform.FindChild("FastLevelUpBtnTen").gameObject.activeSelf)
        {
            BigNum cost = BSingleton<PlayerData>.Instance.GetLevelUpCostByLevel(10);
            item.transform.FindChild("FastLevelUpBtnTen/CostTxt").GetComponent<UILabel>().text = BigMathTool.GetBigNumDes(cost);
            Utils.ButtonEnable(item.transform.FindChild("FastLevelUpBtnTen").GetComponent<UIButton>(), Utils.IsEnoughGold(cost));
        }

        if (item.transform.FindChild("FastLevelUpBtnHundred").gameObject.activeSelf)
        {
            BigNum cost = BSingleton<PlayerData>.Instance.GetLevelUpCostByLevel(100);
            item.transform.FindChild("FastLevelUpBtnHundred/CostTxt").GetComponent<UILabel>().text = BigMathTool.GetBigNumDes(cost);
            Utils.ButtonEnable(item.transform.FindChild("FastLevelUpBtnHundred").GetComponent<UIButton>(), Utils.IsEnoughGold(cost));
        }
    }

    /// <summary>
    /// A skill whose config is missing is logged and left as is. The caller still clears its dirty
    /// flag, so it is not redrawn until it is marked dirty again.
    /// </summary>
    private void updatePlayerSkillItem(PlayerSkillItemInfo data, SkillData skillData)
    {
        GameObject item = data.obj;
        ActiveSkillConfig activeSkill = BSingleton<ActiveSkillConfigMgr>.Instance.GetConfig(skillData.SkillId);
        if (activeSkill != null)
        {
            if (data.bNeedRefreshAll)
            {
                UITexture iconTexture = item.transform.FindChild("Icon").GetComponent<UITexture>();
                if (iconTexture.mainTexture == null)
                    iconTexture.mainTexture = BSingleton<LoaderControlRes>.Instance.SkillIconLoadByName(activeSkill.Icon);
                item.transform.FindChild("NameTxt").GetComponent<UILabel>().text = BSingleton<LanguageConfigMgr>.Instance.GetConfig(activeSkill.SkillName).ChineseSimp;
                item.transform.FindChild("LevelTxt").GetComponent<UILabel>().text = LanguageConst.Lv + skillData.SkillLevel;
                item.transform.FindChild("ContenTxt").GetComponent<UILabel>().text = LanguageConst.ChangeString(BSingleton<LanguageConfigMgr>.Instance.GetConfig(activeSkill.SkillDesc).ChineseSimp, skillData.SkillAddValue.ToString(), string.Empty);
                item.transform.FindChild("Button/CostTxt").GetComponent<UILabel>().text = BigMathTool.GetBigNumDes(skillData.SkillLevelUpCost);
                item.transform.FindChild("Button/UnlockTxt").GetComponent<UILabel>().text = skillData.getSkillUnlockDesc(activeSkill.UnlockLevel);
                item.transform.FindChild("Button/AddTxt").GetComponent<UILabel>().text = SkillData.getSkillLevelUpDesc(activeSkill.UpgradeValue);
            }
            // Enabled only when both the unlock level and the level-up cost are met, matching the
            // check in levelUpClick.
            Utils.ButtonEnable(item.transform.FindChild("Button").GetComponent<UIButton>(), Utils.IsEnoughLevel(activeSkill.UnlockLevel) && Utils.IsEnoughGold(skillData.SkillLevelUpCost));
        }
        else
        {
            Log.Error("not find baseSkill by id:" + skillData.SkillId);
        }
    }

    private void updatePlayerSkillButton(GameObject item, SkillData skillData)
    {


    }
    #endregion
}
