/*
 * Drives the main game screen. At Start it finds NGUI labels, sliders, textures and buttons by
 * child path; other code then calls its public update methods to push player gold, damage figures,
 * stage and monster state into them. Background taps record two timestamps that set the shown
 * current DPS, and Update drops that figure back to hero DPS after a pause. Hero models are
 * spawned under the Hero-tagged object and kept in heroList by hero id, so death, relive, speed-up
 * and removal act on matching entries. Gold and diamond rewards are split into animated pieces
 * whose path-finish callbacks credit PlayerData, and a fairy is spawned, times out or is clicked,
 * then flies off screen and is destroyed.
 */
using System;
using System.Collections.Generic;
using Object = UnityEngine.Object;
using UnityEngine;
using System.Linq;
using W3b.Sine;

/// <summary>描    述:游戏主界面</summary>

public class NGUI_Main : NGUI_Base
{
    public bool opneTab=false;
    public GameObject heroBtn;
    public GameObject playerBtn;
    public GameObject AtfBtn;
    public Transform playerGoldObject;//收金币飞行目的地
    public Transform playerfloor;
    public GameObject playerGuid;

    private Transform playerInfo;
    private Transform stageInfo;
    private Transform functionBtns;
    private GameObject heros;                           //hero列表
    private GameObject monsterObject;                   //怪物对象
    private GameObject flyString;                       //攻击击飞字符串对象
    private GameObject coinsParent;                     //金币对象

    /// <summary>
    /// Gap in seconds between the two most recent background taps, recomputed by UpdateCurDps from
    /// firsttaptime and secondtaptime.
    /// </summary>
    private float   TapSpaceTime = 0f;
    private float firsttaptime=0.0f;
    private float secondtaptime=0.0f;
    /// <summary>
    /// Selects which timestamp the next background tap writes: 1 writes firsttaptime, 2 writes
    /// secondtaptime.
    /// </summary>
    private int tapSlot = 1;
    /// <summary>
    /// Seconds since the last background tap. Update adds frame time to it and each tap resets it
    /// to zero.
    /// </summary>
    private float timeSinceTap=0;
    /// <summary>
    /// Counts background taps toward closing the fight guide. It climbs to 10, and the next tap
    /// closes the guide and resets it.
    /// </summary>
    private int guideTapCount=0;
    public bool fightCloseGuid=false;

    /// <summary>
    /// /PlayerInfo下ui
    /// </summary>
    private UILabel playerGold;
    private UILabel heroDps_Title;
    private UILabel curDps_Title;
    private UILabel tapDps_Title;
    private UILabel curDps_Value;
    private UILabel tapDps_Value;
    private UILabel heroDps_Value;
    private UIGrid skillGrid;                           //主动技能面板
    private List<Transform> skillItems;                 //技能条目

    /// <summary>
    /// /stageInfo下ui
    /// </summary>
    private UISlider monsterHpBar;                      //怪物血量管理条
    private UILabel monsterName;                        //怪物名
    private UILabel monsterHp;                          //怪物血量
    private UILabel bossTime;                           //bossTime时间
    private UISlider bossTimeBar;                       //boss时间管理条
    private UILabel curGateTxt;                         //当前关卡
    private UILabel nextGateTxt;                        //下一关
    private UILabel preGateTxt;                         //上一关
    private UITexture curGateIcon;                      //当前关卡icon
    private UITexture nextGateIcon;                     //下一关卡icon
    private UITexture preGateIcon;                      //上一关卡icon
    private UITexture backGround;                       //关卡背景
    private GameObject fightBoss;
    private GameObject leaveBoss;
    private GameObject gateProgress;
    private UILabel gateProgressTxt;
    private SpriteRenderer monsterIcon;
    public GameObject Mingren;
    public GameObject targetHeros;
    public GameObject blods;

     /// <summary>
    /// FunctionBtns下ui
    /// </summary>
    private Transform achievementBtn;
    private Transform RankBtn;
    private Transform SettingBtn;
    private Transform OfflineBtn;
    private Transform MatchBtn;
    private Transform MatchRewardBtn;


    /// <summary>
    /// Set by InitPlayerHeros to PlayerHero's hero list and replaced by an empty list in
    /// RemoveAllHero.
    /// </summary>
    private List<HeroData> heroIdList;                  //需要出现的heroList
    /// <summary>
    /// One HeroLogic per spawned hero model, matched by heroId in HeroDie, HeroRelive, RemoveHero
    /// and GetHeroLogicById.
    /// </summary>
    public List<HeroLogic> heroList = new List<HeroLogic>();  //已经出现的Hero上面的脚本


    /// <summary>
    /// Read by GoldObjectNum: a total of at least this amount drops 5 pieces by default, a smaller
    /// total drops 1.
    /// </summary>
    private BigNum MonyGoldLimit = 1000;        //少于此数额所有金币滴落数量统一为统一为1
    private Object goldObject;                        //金币Obj
    private Object diamondObject;                     //钻石Obj
    /// <summary>
    /// Static and loaded on first use so the static addGoldTxt can reuse one prefab across all
    /// calls.
    /// </summary>
    public static Object addGoldTxt_goldObject;                  //文本上升Obj

    /// 精靈相關ui
    private GameObject FairySkill;
    private GameObject fairyFly;
    private Object fairyObject;
    private Object fairy_box;
    /// <summary>
    /// One handle reused for every fairy stay timer, so FailyLeave can cancel whichever timeout is
    /// pending.
    /// </summary>
    private vp_Timer.Handle timer;
    private GameObject fairyGameObject;
    private GameObject fairy_box_Game;
    private GameObject pointMe;
    private GameObject main;


    public int maxX = 300;
    public int minX = -300;

    void Start()
    {
        // Every lookup below must run before the Init methods, because they read playerInfo,
        // stageInfo, functionBtns, flyString, coinsParent and monsterObject.
        heros = GameObject.FindGameObjectWithTag("Hero");
        monsterObject = GameObject.FindGameObjectWithTag("Boss");

        playerGuid = GameObject.Find("playerGuid" );

        playerInfo = transform.FindChild("playerInfo");
        stageInfo = transform.FindChild("stageInfo");
        functionBtns = transform.FindChild("functionBtns");
        flyString = transform.FindChild("FlyString").gameObject;
        coinsParent = transform.FindChild("Coins").gameObject;

        playerGoldObject = playerInfo.FindChild("PlayerGold");
        playerfloor= stageInfo.FindChild("Mask");

        InitPlayerInfo();
        InitFunctionBtns();
        InitStageInfo();
        InitPlayerHeros();
        InitFairy();

        // Called only after every label, list and hero is bound, so any update calls it makes find
        // them ready.
        PlayerData.Instance.InitNguiMain();

        UIEventListener.Get(transform.FindChild("stageInfo/BackGround").gameObject).onClick = (go) =>
        {
            // Taps 1 to 10 only count. The 11th tap sees 10, closes the fight guide and starts the
            // count again from 0.
            if (guideTapCount < 10)
            {
                guideTapCount++;
            }
            else
            {
                playerGuid.GetComponent<playerGuid>().CloseFightGuid();
                guideTapCount = 0;
            }

            // tapSlot alternates between 1 and 2, so the two timestamps always hold the two most
            // recent taps. UpdateCurDps uses the gap between them.
            if (tapSlot == 1)
            {
                firsttaptime = Time.time;
                tapSlot++;
                timeSinceTap = 0f;
            }
            else if (tapSlot == 2)
            {
                secondtaptime = Time.time;
                tapSlot--;
                timeSinceTap = 0f;
            }

            // Recomputes current DPS on every tap. Because timeSinceTap was just reset, Update
            // will not overwrite the value for the next 0.6 s.
            UpdateCurDps();
        };
    }

    void testBigNum()
    {
        // Divides 3 by 29 as BigNums and logs the result as a string.
        BigNum a = BigNum.Create("3") / BigNum.Create("29");
        Log.Write((string)a);
    }

    /// <summary>
    /// timeSinceTap is reset by every background tap. After 0.6 s without a tap, current DPS falls
    /// back to hero DPS alone.
    /// </summary>
    void Update()
    {
        // While taps keep coming, this value stays under 0.6, so the tap-based DPS set by
        // UpdateCurDps stays on screen.
        timeSinceTap += Time.deltaTime;
        if(timeSinceTap>=0.6)
        {
             // Rewritten every frame while idle, so hero DPS changes show up even with no tap.
             curDps_Value.text = BSingleton<PlayerHero>.Instance.HeroDps.GetBigNumDes();
        }
    }

    void InitPlayerInfo()
    {
        playerGold = playerInfo.FindChild("PlayerGold/Value").GetComponent<UILabel>();
        heroDps_Title = playerInfo.FindChild("HeroDps_Title").GetComponent<UILabel>();
        curDps_Title = playerInfo.FindChild("CurDps_Title").GetComponent<UILabel>();
        tapDps_Title = playerInfo.FindChild("TapDps_Title").GetComponent<UILabel>();
        curDps_Value = playerInfo.FindChild("CurDps_Value").GetComponent<UILabel>();
        tapDps_Value = playerInfo.FindChild("TapDps_Value").GetComponent<UILabel>();
        heroDps_Value = playerInfo.FindChild("HeroDps_Value").GetComponent<UILabel>();
        // Title texts are taken from the simplified Chinese field of the language config entries.
        heroDps_Title.text = LanguageConfigMgr.Instance.GetConfig(LanguageConst.HERO_DPS).ChineseSimp;
        curDps_Title.text = LanguageConfigMgr.Instance.GetConfig(LanguageConst.CURRENT_DPS).ChineseSimp;
        tapDps_Title.text = LanguageConfigMgr.Instance.GetConfig(LanguageConst.TAP_DAMAGE).ChineseSimp;
        skillGrid = playerInfo.FindChild("Grid").GetComponent<UIGrid>();
        // The grid's child order defines the skill index. Child i is paired with
        // PlayerData.Instance.Skills[i] here, in updateSkillGrid and in SkillOnClick, so Skills
        // needs at least as many entries as the grid has children.
        skillItems = skillGrid.GetChildList();
        InitSkillGrid();
        // Fills every label once at startup. Later changes reach the screen only through the
        // public update methods.
        updatePlayerGold();
        updateSkillGrid();
        UpdateTapDamage();
        UpdateHeroDps();
        UpdateCurDps();
    }

    void InitSkillGrid()
    {
        for (int i = 0; i < skillItems.Count; i++)
        {
            var skillData = PlayerData.Instance.Skills[i];
            Transform itemTransform = skillItems[i];

            // Every item shares one handler, which works out the skill from the item's position in
            // skillItems.
            UIEventListener.Get(itemTransform.gameObject).onClick = SkillOnClick;
        }
    }

    void SkillOnClick(GameObject item)
    {
        Utils.ButtonEnable(item.GetComponent<UIButton>(), false);
        // IndexOf finds the clicked item's position in the grid, which is also the index into
        // PlayerData.Instance.Skills.
        int index = skillItems.IndexOf(item.transform);
        var skill = PlayerData.Instance.Skills[index];

        // Locked skills and skills still cooling down return without using the skill.
        if (!skill.isUnlock)
        {
            return;
        }

        if (skill.CdTime > 0)//冷却时间中
        {
            return;
        }

        PlayerData.Instance.UsePlayerSkill(skill.SkillId);
        PlayerSkillCoolDown cd = item.GetComponent<PlayerSkillCoolDown>();
        cd.SkillId = skill.SkillId;
        Debug.Log("SkillOnClick--" + skill.SkillCoolDownTime + " _ " + skill.SkillDurationTime);
        // A fresh use starts the cooldown widget with the skill's full cooldown and duration.
        // StartSkillCoolDownTime uses the remaining CdTime instead.
        cd.coolDownTime = skill.SkillCoolDownTime;
        cd.durationTime = skill.SkillDurationTime;
        cd.Run(skill);
    }

    /// <summary>
    /// Restarts an item's cooldown widget from the skill's stored remaining CdTime and
    /// durationTime, so a skill that is still cooling keeps counting down after a refresh.
    /// </summary>
    public void StartSkillCoolDownTime(GameObject item, SkillData skillData)
    {
        PlayerSkillCoolDown cd = item.GetComponent<PlayerSkillCoolDown>();
        cd.SkillId = skillData.SkillId;
        cd.coolDownTime = skillData.CdTime;
        cd.durationTime = skillData.durationTime;
        cd.Run(skillData);
    }
    /// <summary>
    /// 更新技能面板
    /// </summary>
    public void updateSkillGrid()
    {
        for (int i = 0; i < skillItems.Count; i++)
        {
            var skillData = PlayerData.Instance.Skills[i];
            Transform itemTransform = skillItems[i];
            // A null entry hides its item. Otherwise the item is shown only when the skill is
            // unlocked.
            if (skillData == null)
            {
                itemTransform.gameObject.SetActive(false);
            }
            else
            {
                itemTransform.gameObject.SetActive(skillData.isUnlock);
            }

            //计算技能冷却中的技能
            if (skillData != null)
            {
                // Runs for every non-null skill, locked or not, so each widget is resynced with
                // the stored cooldown state.
                StartSkillCoolDownTime(itemTransform.gameObject, skillData);
            }
        }
    }

    public void UpdateTapDamage()
    {
        tapDps_Value.text = PlayerData.Instance.TapDamage.GetBigNumDes();
    }

    public void UpdateHeroDps()
    {
        heroDps_Value.text = BSingleton<PlayerHero>.Instance.HeroDps.GetBigNumDes();
    }

    public void UpdateCurDps()
    {
        // The subtraction is made absolute because the two slots alternate and either timestamp
        // may be the newer one.
        TapSpaceTime = secondtaptime - firsttaptime;
        if (TapSpaceTime<0)
        {
            TapSpaceTime = TapSpaceTime * -1;
        }
        // A zero gap leaves the label as it is. This happens before any tap, when both timestamps
        // are still 0, and it also keeps 1 / 0 out of the formula below.
        if (TapSpaceTime == 0) { return;}
        // Taps per second is 1 / gap. Taps at 10.0 s and 10.5 s give a 0.5 s gap, so the label
        // shows hero DPS + tap damage × 2.
        curDps_Value.text = (BSingleton<PlayerHero>.Instance.HeroDps + PlayerData.Instance.TapDamage * (1 / TapSpaceTime)).GetBigNumDes();
    }

    /// <summary>
    /// 更新金币数量
    /// </summary>
    public void updatePlayerGold()
    {
        playerGold.text = PlayerData.Instance.PlayerGold.GetBigNumDes();
    }

    void InitStageInfo()
    {
        monsterHpBar = stageInfo.FindChild("BossInfo/BossBlod_Bar").GetComponent<UISlider>();
        monsterName = stageInfo.FindChild("BossInfo/BossName").GetComponent<UILabel>();
        monsterHp = stageInfo.FindChild("BossInfo/BossBlod").GetComponent<UILabel>();
        bossTime = stageInfo.FindChild("BossInfo/BossAttackTime").GetComponent<UILabel>();
        bossTimeBar = stageInfo.FindChild("BossInfo/BossTime_Bar").GetComponent<UISlider>();
        curGateTxt = stageInfo.FindChild("CurGateTxt").GetComponent<UILabel>();
        nextGateTxt = stageInfo.FindChild("NextGateTxt").GetComponent<UILabel>();
        preGateTxt = stageInfo.FindChild("PreGateTxt").GetComponent<UILabel>();
        curGateIcon = stageInfo.FindChild("Icon_cur").GetComponent<UITexture>();
        nextGateIcon = stageInfo.FindChild("Icon_next").GetComponent<UITexture>();
        preGateIcon = stageInfo.FindChild("Icon_pre").GetComponent<UITexture>();
        backGround = stageInfo.FindChild("BackGround").GetComponent<UITexture>();
        fightBoss = stageInfo.FindChild("FightBoss").gameObject;
        leaveBoss = stageInfo.FindChild("LeaveBoss").gameObject;
        // The monster sprite sits on the Boss-tagged object found in Start, not under this UI.
        monsterIcon = monsterObject.transform.FindChild("bossIcon").GetComponent<SpriteRenderer>();
        monsterIcon.transform.localScale = new Vector3(100f, 100f, 1);
        UIEventListener.Get(fightBoss).onClick = (o) =>
        {
            // The bar is looked up by global name on every click. The boss fight starts only when
            // the bar exists and its value is above 0.2.
            blods = GameObject.Find("BossBlod_Bar");
            if(blods!=null && blods.GetComponent<UISlider>().value>0.2f)
            {
                BSingleton<PlayerStage>.Instance.FightBoss();
            }
           
        };
        UIEventListener.Get(leaveBoss).onClick = (o) =>
        {
            BSingleton<PlayerStage>.Instance.LeaveBoss();
        };

        // The kill-count display, shown only on normal gates (see updateMonsterInfo).
        gateProgress = stageInfo.FindChild("Gate_progress").gameObject;
        gateProgressTxt = gateProgress.transform.FindChild("Cur_progress").GetComponent<UILabel>();

        updateStageInfo();
    }

    /// <summary>
    /// 更新怪物血量
    /// </summary>
    public void updateMonsterBlod()
    {
        try
        {
            monsterHp.text = BSingleton<PlayerStage>.Instance.CurMonsterHp.GetBigNumDes();
            // A zero current HP sets the bar straight to 0 without asking for the progress value.
            if (BSingleton<PlayerStage>.Instance.CurMonsterHp == 0)
            {
                monsterHpBar.value = 0;
            }
            else
            {
                // The progress BigNum is turned into a string with 2 decimal places and parsed to
                // a float for the slider, for example 0.37 for 37% HP left.
                monsterHpBar.value = float.Parse(BSingleton<PlayerStage>.Instance.GetMonsterHpProgress().GetPointValueZero(2));
            }
        }
        catch (System.Exception error)
        {
            // Any error is logged with current HP, max HP and their quotient, and the bar and
            // label keep their last values.
            Debug.Log(error);
            Debug.Log(BSingleton<PlayerStage>.Instance.CurMonsterHp);
            Debug.Log(BSingleton<PlayerStage>.Instance.MonsterHp);
            Debug.Log(BSingleton<PlayerStage>.Instance.CurMonsterHp / BSingleton<PlayerStage>.Instance.MonsterHp);
        }
    }

    
    /// <summary>
    /// 更新BOSS剩余攻击时间
    /// </summary>
    public void UpdateBossTime(float time)
    {
        // Zero or negative time hides the bar and clears the label, which also covers a boss fight
        // that has ended.
        if (time <= 0)
        {
            bossTimeBar.value = 0;
            Utils.GameObjectActive(bossTimeBar.gameObject, false);
            bossTime.text = string.Empty;
            return;
        }

        Utils.GameObjectActive(bossTimeBar.gameObject, true);
        // Shows the remaining share of the full boss time. 15 s left of a 30 s BossTime gives 0.5.
        bossTimeBar.value = time / BSingleton<PlayerStage>.Instance.BossTime;
        bossTime.text = vp_TimeUtility.TimeToString(time, false, false, true, true);
    }

    /// <summary>
    /// 更新怪物其他信息
    /// </summary>
    public void updateMonsterInfo()
    {
        // The current sprite's rect is passed to the loader along with the monster id when loading
        // the new sprite.
        monsterIcon.sprite = LoaderControlRes.Instance.MonsterLoadByName(BSingleton<PlayerStage>.Instance.MonsterId, monsterIcon.sprite.rect);
        monsterName.text = LanguageConfigMgr.Instance.GetConfig(BSingleton<PlayerStage>.Instance.MonsterId).ChineseSimp;
        // Shown as "killed/total", for example 3/10.
        gateProgressTxt.text = BSingleton<PlayerStage>.Instance.GateMonsterNum + "/" + BSingleton<PlayerStage>.Instance.GateMonsterTotal;

        // The three flags pick one control: gate progress when neither isBoss nor isCanBoss is
        // set, LeaveBoss during a boss fight that isCanBoss allows, FightBoss when a boss can be
        // fought but is not being fought. With isBoss set and isCanBoss clear, all three are
        // hidden.
        Utils.GameObjectActive(gateProgress, !BSingleton<PlayerStage>.Instance.isBoss && !BSingleton<PlayerStage>.Instance.isCanBoss);
        Utils.GameObjectActive(leaveBoss, BSingleton<PlayerStage>.Instance.isBoss && BSingleton<PlayerStage>.Instance.isCanBoss);
        Utils.GameObjectActive(fightBoss, !BSingleton<PlayerStage>.Instance.isBoss && BSingleton<PlayerStage>.Instance.isCanBoss);
    }

    /// <summary>
    /// 更新关卡信息
    /// </summary>
    public void updateStageInfo()
    {

        // Concatenating with string.Empty turns the gate number into text. On gate 5 the labels
        // read 4, 5 and 6.
        curGateTxt.text = string.Empty + BSingleton<PlayerStage>.Instance.CurGate;
        nextGateTxt.text = string.Empty + (BSingleton<PlayerStage>.Instance.CurGate + 1);
        preGateTxt.text = BSingleton<PlayerStage>.Instance.CurGate > 1 ? string.Empty + (BSingleton<PlayerStage>.Instance.CurGate - 1) : string.Empty;

        curGateIcon.mainTexture = BSingleton<LoaderControlRes>.Instance.StageIconLoadByName(BSingleton<PlayerStage>.Instance.GetGateIconName(BSingleton<PlayerStage>.Instance.CurGate));
        nextGateIcon.mainTexture = BSingleton<LoaderControlRes>.Instance.StageIconLoadByName(BSingleton<PlayerStage>.Instance.GetGateIconName(BSingleton<PlayerStage>.Instance.CurGate + 1));    

        // Gate 1 has no previous gate, so its label is empty and its icon texture is cleared.
        if (BSingleton<PlayerStage>.Instance.CurGate > 1)
        {
            preGateIcon.mainTexture = BSingleton<LoaderControlRes>.Instance.StageIconLoadByName(BSingleton<PlayerStage>.Instance.GetGateIconName(BSingleton<PlayerStage>.Instance.CurGate - 1));
        }
        else
        {
            preGateIcon.mainTexture = null;
        }

        // The stage background follows the current gate's name from PlayerStage.
        backGround.mainTexture = BSingleton<LoaderControlRes>.Instance.StageLoadByName(BSingleton<PlayerStage>.Instance.GetGateName(BSingleton<PlayerStage>.Instance.CurGate));

    }

    /// <summary>
    /// Time of the last shown non-throttled damage string, used to space floating numbers at least
    /// 0.15 s apart.
    /// </summary>
    private float lastTapTime = 0.1f;

    /// <summary>
    /// 点击击飞字符串
    /// </summary>
    public void OnTapHited(BigNum damage, bool isCritical)
    {
        // Non-critical hits within 0.15 s of the last shown hit are dropped. Critical hits always
        // show and also reset the throttle.
        if (Time.time - lastTapTime < .15f && !isCritical)
            return;

        lastTapTime = Time.time;

        // The hidden FlyString child is cloned as a template. The clone goes under the same parent
        // so it keeps the template's layout, and is then activated.
        GameObject go = Instantiate(flyString) as GameObject;
        if (isCritical)
        {
            // Critical numbers are drawn 1.8 times larger.
            go.transform.localScale = new Vector3(1.8f, 1.8f, 1);
        }
        go.transform.parent = flyString.transform.parent;
        go.SetActive(true);
        go.GetComponent<UILabel>().text = damage.GetBigNumDes();
    }


    /// <summary>
    /// FunctionBtns下ui
    /// </summary>
    void InitFunctionBtns()
    {
        achievementBtn = functionBtns.FindChild("AchievementBtn");
        RankBtn = functionBtns.FindChild("RankBtn");
        SettingBtn = functionBtns.FindChild("SettingBtn");
        MatchBtn = functionBtns.FindChild("MatchBtn");
        OfflineBtn = functionBtns.FindChild("OfflineBtn");
        MatchRewardBtn = functionBtns.FindChild("MatchRewardBtn");

        UIEventListener.Get(achievementBtn.gameObject).onClick = (o) =>
        {
            BSingleton<NGUIManager>.Instance.Add<NGUI_Achievement>("NGUI_Achievement");
            // Opening the achievement or rank window also hides the fairy sprite through
            // SetFairyState.
            SetFairyState(false);
        };

        UIEventListener.Get(RankBtn.gameObject).onClick = (o) =>
        {
            BSingleton<NGUIManager>.Instance.Add<NGUI_Rank>("NGUI_Rank");
            SetFairyState(false);
        };

        UIEventListener.Get(SettingBtn.gameObject).onClick = (o) =>
        {
            BSingleton<NGUIManager>.Instance.Add<NGUI_GameSetting>("NGUI_GameSetting");
        };

        UIEventListener.Get(MatchBtn.gameObject).onClick = (o) =>
        {
            // Match state 1 opens the sign-up window and state 2 opens the rank window. Any other
            // state does nothing on click.
            if (BSingleton<PlayerMatch>.Instance.MatchState == 1)
            {
                BSingleton<NGUIManager>.Instance.Add<NGUI_MatchSignUp>("NGUI_MatchSignUp");
            }
            else if (BSingleton<PlayerMatch>.Instance.MatchState == 2)
            {
                BSingleton<NGUIManager>.Instance.Add<NGUI_MatchRank>("NGUI_MatchRank");
            }
        };

        UIEventListener.Get(MatchRewardBtn.gameObject).onClick = (o) =>
        {
            BSingleton<PlayerMatch>.Instance.RequestMatchReward();
        };

        UIEventListener.Get(OfflineBtn.gameObject).onClick = (o) =>
        {
            // Grants the reward, hides the button and sets offlineTime to 0, so a later
            // CheckOfflineTime returns early unless offlineTime is raised again.
            PlayerData.Instance.GetOfflineReward();

            OfflineBtn.gameObject.SetActive(false);
            OfflineTime.Instance.offlineTime = 0;
        };
    }
    //计算是否添加离线按钮
    public void CheckOfflineTime()
    {
        // The button appears only after more than one minute offline and only when heroes deal
        // some damage. The reward is computed here, before the button is shown.
        if (OfflineTime.Instance.offlineTime <= Const.ONE_Minute)
        {
            return;
        }
        if (BSingleton<PlayerHero>.Instance.AllHeroDamage<=0)
        {
            return;
        }
        PlayerData.Instance.OffLineGold = PlayerData.Instance.InitOfflineReward();
        AddOfflineBtn();
    }
    public void AddOfflineBtn()
    {
        OfflineBtn.gameObject.SetActive(true);
    }
    //比赛按钮状态
    public void MatchBtnState(int state)
    {
        //不开放
        if (state == 0)
        {
            Utils.GameObjectActive(MatchBtn.gameObject, false);
            Utils.GameObjectActive(MatchRewardBtn.gameObject, false);
            
        }
        //报名或结束
        else if(state == 1 || state == 2)
        {
            Utils.GameObjectActive(MatchBtn.gameObject, true);
            Utils.GameObjectActive(MatchRewardBtn.gameObject, false);
        }
        //领取奖励
        else
        {
            Utils.GameObjectActive(MatchBtn.gameObject, false);
            Utils.GameObjectActive(MatchRewardBtn.gameObject, true);
        }
    }

    public void SetFairyState(bool state)
    {
        // Looks for the sprite inside the spawned fairy clone under FairyFly. With no fairy
        // present the call does nothing.
        if(fairyFly.transform.FindChild("huiye(Clone)/huiye"))
        {
            fairyFly.transform.FindChild("huiye(Clone)/huiye").GetComponent<SpriteRenderer>().enabled = state;
        }
    }

    /// <summary>
    /// 获取英雄列表
    /// </summary>
    void InitPlayerHeros()
    {
        // With no heroes the method returns early and heroIdList is left unset.
        if (BSingleton<PlayerHero>.Instance.HeroList.Count == 0) { return; }
        heroIdList = BSingleton<PlayerHero>.Instance.HeroList;
        for (int i = 0, max = heroIdList.Count; i < max; i++)
        {
            NewHero(heroIdList[i]);
        }
    }

    void NewHero(HeroData hero)
    {
        uint heroId = hero.HeroId;
        HeroConfig config = HeroConfigMgr.Instance.GetConfig(heroId);
        // A missing prefab returns before anything is spawned or tracked, so that hero gets no
        // HeroLogic entry and no death state.
        Object modelObj = LoaderControlRes.Instance.PerfabLoadByName(config.ModelId);
        if (modelObj == null) { return; }
        GameObject heroModel = Instantiate(modelObj) as GameObject;
        if (heroModel)
        {
            heroModel.transform.parent = heros.transform;
            // The new HeroLogic gets the hero id and joins heroList, which is how the other hero
            // methods find this model later.
            HeroLogic heroLogic = heroModel.AddComponent<HeroLogic>();
            heroLogic.heroId = heroId;
            heroList.Add(heroLogic);
        }

        // A hero still waiting to relive is spawned straight into its death state.
        if (hero.ReliveTime > 0)
        {
            HeroDie(hero);
        }
    }

    public void AddHero(HeroData hero)
    {
        NewHero(hero);
    }

    public void RemoveHero(HeroData hero)
    {
        // Matching models are destroyed first and removed from the list only after the loop,
        // because changing a List inside its foreach throws InvalidOperationException.
        foreach (HeroLogic heroLogic in heroList)
        {
            if (heroLogic.heroId == hero.HeroId)
            {
                Destroy(heroLogic.gameObject);
            }
        }
        heroList.RemoveAll(heroLogic => heroLogic.heroId == hero.HeroId);
    }

    public void HeroDie(HeroData hero)
    {
        foreach (HeroLogic heroLogic in heroList)
        {
            if (heroLogic.heroId == hero.HeroId)
            {
                // Death sets the hero's scale to 1 and plays the die animation on every entry with
                // this id. HeroRelive undoes both and restores HeroScale.
                heroLogic.thishero.localScale = new Vector3(1f, 1f, 1f);
                heroLogic.transform.GetComponentInChildren<Animator>().SetBool("die", true);
            }
        }
    }

    public void HeroRelive(HeroData hero)
    {
        foreach (HeroLogic heroLogic in heroList)
        {
            if (heroLogic.heroId == hero.HeroId)
            {
                heroLogic.transform.GetComponentInChildren<Animator>().SetBool("die", false);
                heroLogic.thishero.localScale = heroLogic.HeroScale;
            }
        }
    }

    public void IsHeroSpeedUp(bool isSpeedUp)
    {
        if (isSpeedUp)
        {
            foreach (HeroLogic heroLogic in heroList)
            {
                heroLogic.SpeedUp();
            }
        }
        else
        {
            foreach (HeroLogic heroLogic in heroList)
            {
                heroLogic.CancelSpeedUp();
            }
        }
    }

    /// <summary>
    /// Returns the first entry with a matching id, or null when none matches.
    /// </summary>
    public HeroLogic GetHeroLogicById(uint id)
    {
        foreach (HeroLogic heroLogic in heroList)
        {
            if (heroLogic.heroId == id)
            {
                return heroLogic;
            }
        }
        return null;
    }

    public void RemoveAllHero()
    {
        foreach (HeroLogic heroLogic in heroList)
        {
            Destroy(heroLogic.gameObject);
        }
        // Both lists are replaced with new empty lists rather than cleared in place.
        heroList = new List<HeroLogic>();

        heroIdList = new List<HeroData>();
    }

    /// <summary>
    /// 金币产生
    /// </summary>
    /// <param name="totalGold"></param>
    /// <param name="type"></param>
    public void GoldDrop(BigNum totalGold, GoldDropNumType type = GoldDropNumType.None)
    {
        // The Coin prefab is loaded on the first drop and cached for later drops.
        if (goldObject == null)
        {
            goldObject = LoaderControlRes.Instance.LoadByName("Coin");
        }
        AddAwardObject(DropType.Gold, totalGold, goldObject, type);
    }

    /// <summary>
    /// 奖励产生
    /// </summary>
    /// <param name="total">总奖励</param>
    /// <param name="Item">产生的奖励物体</param>
    void AddAwardObject(DropType type, BigNum total, Object Item, GoldDropNumType dropNumType)
    {
        // The total is split evenly and each piece carries the floored share. A total of 1234 with
        // the default type gives 5 pieces of 246 each, so the pieces add up to 1230.
        int num = GoldObjectNum(total, dropNumType);
        NGUI_Main ngui = BSingleton<NGUIManager>.Instance.GetNGUIScript<NGUI_Main>("NGUI_Main");
        BigNum gold = total;
        if (num != 1)
        {
            gold = (total / num).Flooring();
        }
        for (int i = 0; i < num; i++)
        {
            GameObject CoinObject = Instantiate(Item) as GameObject;
            CoinObject.transform.parent = coinsParent.transform;
            CoinObject.GetComponent<CoinDrop>().gold = gold; 
            CoinObject.GetComponent<CoinDrop>().type = dropNumType;
            // Offline pieces start at the offline button, with the drop script off and the path
            // animation on. All other pieces start at (0, 200, 0).
            if(dropNumType == GoldDropNumType.OfflineGold)
            {
                CoinObject.transform.localPosition = ngui.OfflineBtn.localPosition;
                CoinObject.GetComponent<CoinDrop>().enabled = false;
                CoinObject.GetComponent<AnimationNGUIPath>().enabled = true;
                
            }
            else
            {
                CoinObject.transform.localPosition = new Vector3(0, 200f, 0);
            }

            AnimationNGUIPath anim = CoinObject.GetComponent<AnimationNGUIPath>();
            // Value is credited only when each piece's path animation finishes, as gold or
            // diamonds depending on the drop type.
            if (type == DropType.Gold)
            {
                anim.finishCallBack = () =>
                {
                    PlayerData.Instance.GoldAdd(gold);
                };
            }
            else
            {
                anim.finishCallBack = () =>
                {
                    PlayerData.Instance.DiamondAdd(gold);
                };
            }
        }
        // Only offline rewards show one floating text with the whole total, anchored to the coins
        // container.
        if(dropNumType == GoldDropNumType.OfflineGold)
        {
            addGoldTxt(total, coinsParent, dropNumType);
        }
    }

    /// <summary>
    /// 钻石产生
    /// </summary>
    /// <param name="diamond"></param>
    public void DiamondDrop(BigNum diamond, GoldDropNumType type = GoldDropNumType.None)
    {
        if (diamondObject == null)
        {
            diamondObject = LoaderControlRes.Instance.LoadByName("Diamond");
        }
        AddAwardObject(DropType.Diamond, diamond, diamondObject, type);
    }

    public static void addGoldTxt(BigNum gold, GameObject coin, GoldDropNumType type)
    {
        if (addGoldTxt_goldObject == null)
        {
            addGoldTxt_goldObject = LoaderControlRes.Instance.LoadByName("CoinsFlyString");
        }

        GameObject goldTxt = Instantiate(addGoldTxt_goldObject) as GameObject;
        // Normal text goes beside the coin at a random height between -5 and 10. Offline text is
        // parented to the given object itself, offset 250 left and placed 300 up.
        if(type != GoldDropNumType.OfflineGold)
        {
            goldTxt.transform.parent = coin.transform.parent;
            goldTxt.transform.localPosition = new Vector3(coin.transform.localPosition.x, UnityEngine.Random.Range(-5f, 10f), coin.transform.localPosition.z);
        }
        else
        {
            goldTxt.transform.parent = coin.transform;
            goldTxt.transform.localPosition = new Vector3(coin.transform.localPosition.x-250f, 300f, coin.transform.localPosition.z);
        }
        goldTxt.GetComponent<UILabel>().text = gold.GetBigNumDes();

        // The tween runs from the spot just set to 120 units higher, and the text is activated
        // only after both ends are set.
        TweenPosition tweenPosition = goldTxt.GetComponent<TweenPosition>();
        tweenPosition.from = goldTxt.transform.localPosition;
        tweenPosition.to = new Vector3(goldTxt.transform.localPosition.x, goldTxt.transform.localPosition.y + 120, goldTxt.transform.localPosition.z);
        goldTxt.SetActive(true);
    }

    int GoldObjectNum(BigNum totalGold, GoldDropNumType type = GoldDropNumType.None)
    {
        // The default is 5 pieces from MonyGoldLimit upward and 1 below it. Critical,
        // DiamondToGold and OfflineGold replace that with 5, 10 and 25. Other types keep the
        // default, so 500 gold with Critical drops 5 pieces of 100.
        int num = totalGold >= MonyGoldLimit ? 5 : 1;
        if (type == GoldDropNumType.None)
        {
            return num;
        }

        if (type == GoldDropNumType.Critical)
        {
            num = 5;
        }
        else if (type == GoldDropNumType.DiamondToGold)
        {
            num = 10;
        }
        //离线时间获得的金币
        else if (type == GoldDropNumType.OfflineGold)
        {
            num = 25;
        }
        return num;
    }

    void InitFairy()
    {
        FairySkill = transform.FindChild("FairySkill").gameObject;
        fairyFly = transform.FindChild("FairyFly").gameObject;
        // The one handle created here is passed to every vp_Timer.In call in FairyRefresh.
        timer = new vp_Timer.Handle();
        pointMe = GameObject.Find("PointMe");
        main = GameObject.Find("Main");
    }

    public void FairyRefresh()
    {
        // Only one fairy exists at a time. Once DestroyFairy runs, Unity's null check on the
        // destroyed object lets a new one spawn.
        if (fairyGameObject != null)
        {
            return;
        }
        if (fairyObject == null)
        {
            fairyObject = LoaderControlRes.Instance.EffectLoadByName("huiye");
        }
        fairyGameObject = Instantiate(fairyObject) as GameObject;
        fairyGameObject.transform.parent = fairyFly.transform;
        float time = Const.GetConstf(Const.FairyStayTime);
        Log.Debug("FairyRefresh" + time + " time:" + Time.time);
        // If nobody clicks, FailyLeave runs after the configured stay time.
        vp_Timer.In(time, FailyLeave, timer);
        UIEventListener.Get(fairyGameObject).onClick = (o) =>
        {
            // A click reports the guide step, hides the PointMe hint, spawns the treasure box at
            // the fairy's spot and turns off the fairy's collider so it cannot be clicked twice.
            main.GetComponent<GuidLog>().PlayerHasPointMeDone();
            pointMe.SetActive(false);
            fairy_box_Game = Instantiate(Resources.Load("Effect/baowu")) as GameObject;
            // The box script is added only when the loaded prefab lacks it.
            if (fairy_box_Game.GetComponent<fairy_box>() == null)
            {
                fairy_box_Game.AddComponent<fairy_box>();
            }
            fairy_box_Game.transform.parent = fairyFly.transform;
            fairy_box_Game.transform.localPosition = fairyGameObject.transform.localPosition;
            fairyGameObject.GetComponent<BoxCollider>().enabled = false;
            FailyLeave();
        };
    }

    void FailyLeave()
    {
        // Cancelling the handle stops a pending timeout from calling FailyLeave a second time
        // after a click.
        timer.Cancel();
        Animator tempAnimator = fairyGameObject.GetComponent<Animator>();
        if (tempAnimator)
        {
            // The animator is turned off so it does not fight the position tween.
            tempAnimator.enabled = false;
        }

        // Target height is half the screen height plus 40, which sends the fairy up and off the
        // top of the screen.
        Vector3 pos = new Vector3(0f, Screen.height / 2 + 40, 0);
        TweenPosition tween = TweenPosition.Begin(fairyGameObject, 1.5f, pos);
        tween.from = fairyGameObject.transform.localPosition;
        // NGUI calls DestroyFairy by name on this GameObject when the 1.5 s tween finishes.
        tween.eventReceiver = gameObject;
        tween.callWhenFinished = "DestroyFairy";
    }

    void DestroyFairy()
    {
        Destroy(fairyGameObject);
    }

    public void AddFairyAward(uint id)
    {
        // Reward and skill handling is handed to the FairySkillLogic on the FairySkill child.
        FairySkill.GetComponent<FairySkillLogic>().RunFairyAward(id);
    }

    public void UseFairySkill(uint id)
    {
        FairySkill.GetComponent<FairySkillLogic>().RunFairySkill(id);
    }
    void closeTab()
    {
        // Hides the hero, player and AtfBtn tab buttons.
        playerBtn.SetActive(false);
        heroBtn.SetActive(false);
        AtfBtn.SetActive(false);
    }

}
