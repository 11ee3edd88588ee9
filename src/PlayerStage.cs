/*
 * Runs the core stage loop of an idle tapping game: a singleton tracks the current gate, how many
 * regular monsters have spawned there, and the current monster's HP and gold. Every damage source
 * (taps, clones, skills, heroes) goes through OnHited, which lowers CurMonsterHp; reaching zero
 * calls OnDead, which drops gold, advances the gate after a boss, and sets IsPlayDead. Clearing
 * IsPlayDead spawns the next monster through InitGateMonster, which decides boss or regular, sizes
 * HP and picks the monster id. Boss fights are timed by a repeating timer that fails the fight
 * when time runs out. Below that sit a screen-shake component, a falling reward box, the
 * application bootstrap and a table of UI screen ids.
 */
using System;
using UnityEngine;
using LitJson;

/// <summary>
/// Holds shared mutable state that the setters below act on, so assigning a property often has side
/// effects: UI refreshes, timers starting, monsters spawning.
/// </summary>
public class PlayerStage : BSingleton<PlayerStage>
{
    public NGUI_Main Ngui_Main;
    /// <summary>
    /// Count of monsters spawned on the current gate; once it exceeds GateMonsterTotal the next
    /// spawn is the boss.
    /// </summary>
    private int gateMonsterNum;
    private int bossTime;
    private bool IsBoss;
    private bool isGoldMonster;
    /// <summary>
    /// Set to true when the boss is first reached on a gate, so that after a failed or abandoned
    /// boss fight InitGateMonster keeps spawning regular monsters instead of forcing the boss
    /// again.
    /// </summary>
    public bool isCanBoss;
    private bool isPlayDead;
    /// <summary>
    /// Created once on the first boss fight and reused; its Duration is the elapsed fight time read
    /// by UpdateBossTime.
    /// </summary>
    private vp_Timer.Handle bossTimer;
    /// <summary>
    /// Set during the boss fight if the hero-death check fires; it is acted on only when the boss
    /// timer is cancelled.
    /// </summary>
    private bool IsKillHero;
    /// <summary>
    /// Records that the player tapped during the current boss fight; together with IsKillHero it
    /// decides whether a random hero dies in CancelBossTime.
    /// </summary>
    private bool IsTapBoss;
    /// <summary>
    /// Set after a boss fight is lost; it is never reset in this class.
    /// </summary>
    public bool showTap;
    private bool isGoldCritical;
    /// <summary>
    /// Per-step share of the HP bar, set to 0.01 by MonsterHpDivide so 100 steps fill the bar.
    /// </summary>
    private W3b.Sine.BigNum progress;
    /// <summary>
    /// Multiplier applied to every hero hit in MonsterHitedByHero; defaults to 1 so damage is
    /// unchanged unless it is changed elsewhere.
    /// </summary>
    public W3b.Sine.BigNum AllHeroAdd = 1;
    /// <summary>
    /// Multiplier applied to tap and clone damage, both to the HP loss and to the number shown.
    /// </summary>
    public W3b.Sine.BigNum tapAdd = 1;

    // 每关小怪的数量
    public int gateMonsterTotal = 10;
    public PlayerStage()
    {
    }

    /// <summary>
    /// Must run after PlayerData has its main UI reference, because spawning the first monster here
    /// refreshes that UI.
    /// </summary>
    public void Init()
    {
        Ngui_Main = BSingleton<PlayerData>.Instance.Ngui_Main;
        InitGateMonster();
    }

    private W3b.Sine.BigNum cur_monsterHp = 0;
    private W3b.Sine.BigNum max_mosterHp = 0;

    public string cur_mosterId = "1";



    /// <summary>
    /// Every assignment refreshes the monster display, so a path that assigns twice (the fallback
    /// or chest cases in RandMonsterId) refreshes twice.
    /// </summary>
    public string MonsterId
    {
        get { return cur_mosterId; }
        set
        {
            cur_mosterId = value;
            if (Ngui_Main)
            {
                Ngui_Main.updateMonsterInfo();
            }
        }
    }
    private int cur_Gate = 1;

    public playerGuid guid = new playerGuid();//玩家唯一标识

    /// <summary>
    /// Every assignment also adds the new gate value to the ReachStage statistic, including the
    /// reset to 1 in StageInit.
    /// </summary>
    public int CurGate
    {
        get { return cur_Gate; }
        set
        {
            cur_Gate = value;
            if (Ngui_Main)
            {
                Ngui_Main.updateStageInfo();
            }

            BSingleton<PlayerAchievement>.Instance.StatisticsDataAdd(AchievementType.ReachStage, new W3b.Sine.BigNum(cur_Gate));
        }
    }

    /// <summary>
    /// The death animation plays when this is set true; setting it back to false is what spawns the
    /// next monster, so the monster after a kill only appears once the flag is cleared.
    /// </summary>
    public bool IsPlayDead
    {
        get { return isPlayDead; }
        set {
            isPlayDead = value;
            if (!isPlayDead)
            {
                // The monster visual is randomised before InitGateMonster picks the new id and HP.
                BackGroundClick.Instance.RandomMonsterController();
                InitGateMonster();
            }
            else {
                BackGroundClick.Instance.PlayMonsterDead();
            }
        }
    }

    /// <summary>
    /// Setting true starts the boss countdown right away; setting false does not stop the timer,
    /// which is why the exit paths call CancelBossTime themselves.
    /// </summary>
    public bool isBoss{
        get { return IsBoss; }
        set { 
            IsBoss = value;
            if(IsBoss){
                StartAttackBoss();
            }
        }
    }

    /// <summary>
    /// Base count plus an artifact bonus, e.g. 10 + 2 gives 12 regular monsters before the boss.
    /// </summary>
    public int GateMonsterTotal
    {
        get
        {
            return gateMonsterTotal + MonsterTotalAdd();
        }
    }

    // 每关小怪数量加成

    private int MonsterTotalAdd()
    {
        // The float effect is truncated toward zero by the int cast, so a bonus of 2.7 adds 2
        // monsters.
        return (int)BSingleton<PlayerArtifact>.Instance.GetArtifactEffectByType((UInt32)ArtifactEffect.MonsterTotalAdd);
    }

    /// <summary>
    /// boss倒计时
    /// </summary>
    public int BossTime
    {
        get
        {
            return bossTime;
        }
        set
        {
            bossTime = value;
        }
    }

    /// <summary>
    /// The timer fires every 0.1 seconds with no repeat limit until CancelBossTime stops it.
    /// </summary>
    private void StartAttackBoss()
    {
        InitBossTime();
        if (bossTimer == null)
        {
            bossTimer = new vp_Timer.Handle();
        }
        vp_Timer.In(0.1f, UpdateBossTime, -1, bossTimer);
    }

    /// <summary>
    /// Remaining time is BossTime minus elapsed duration, e.g. 30 − 12.3 = 17.7 seconds shown on
    /// the UI.
    /// </summary>
    private void UpdateBossTime()
    {
        var _bossTime = BossTime - bossTimer.Duration;
        // Once a gate threshold is reached, this 0.1 second window matches the timer period, so
        // the hero-death roll normally happens once per fight at the configured start time.
        if ((CurGate >= Const.GetConstInt(Const.HeroStartDeadGate))
            && (Const.GetConstf(Const.HeroDeadStartTime) <= bossTimer.Duration)
            && (bossTimer.Duration <= (Const.GetConstf(Const.HeroDeadStartTime) + 0.1f)))
        {
            IsKillHero = BSingleton<PlayerHero>.Instance.IsHeroDead();
        }
        // When time is up the timer is stopped first, so AttackBossFail's respawn runs without the
        // countdown still ticking.
        if (_bossTime <= 0)
        {
            _bossTime = 0;
            CancelBossTime();
            if (CurMonsterHp >= 0)
            {
                AttackBossFail();
            }
        }
        else
        {
            if (Ngui_Main)
            {
                Ngui_Main.UpdateBossTime(_bossTime);
            }
        }
    }

    /// <summary>
    /// Cancels both the handle and any timer registered by method name, then zeroes the UI
    /// countdown; a hero dies only if the death roll succeeded and the player tapped the boss.
    /// </summary>
    private void CancelBossTime()
    {
        bossTimer.Cancel();
        vp_Timer.CancelAll("UpdateBossTime");
        if (Ngui_Main)
        {
            Ngui_Main.UpdateBossTime(0);
        }
        if (IsKillHero)
        {
            IsKillHero = false;
            if (IsTapBoss)
            {
                IsTapBoss = false;
                BSingleton<PlayerHero>.Instance.RandomDeadHero();
            }
        }
    }

    /// <summary>
    /// A lost boss fight leaves GateMonsterNum above the total and isCanBoss true, so the
    /// InitGateMonster call spawns a regular monster on the same gate.
    /// </summary>
    private void AttackBossFail()
    {
        showTap = true;
        if (BSingleton<PlayerData>.Instance.Ngui_Effect)
        {
            BSingleton<PlayerData>.Instance.Ngui_Effect.AddOnceEffect(EffectType.BossFail, Vector3.zero, true);
        }
        // isBoss is cleared before respawning so InitMonsterHp and RandMonsterId size and pick a
        // regular monster.
        isBoss = false;
        InitGateMonster();

    }

    private void InitBossTime()
    {
        float artifactMultiple = BSingleton<PlayerArtifact>.Instance.GetArtifactEffectByType((UInt32)ArtifactEffect.BossTimeAdd);
        // Artifact bonus scales the base time and rounds up, e.g. 30 × (1 + 0.25) = 37.5 becomes
        // 38 seconds.
        BossTime = Mathf.CeilToInt(Const.GetConstf(Const.BossTime) * (1 + artifactMultiple));
    }

    /// <summary>
    /// Player-initiated exit from a boss fight: stop the timer, drop boss mode, and respawn a
    /// regular monster, as in the fail path but without the fail effect.
    /// </summary>
    public void LeaveBoss()
    {
        CancelBossTime();
        isBoss = false;
        InitGateMonster();
    }

    /// <summary>
    /// Player re-enters the boss fight; setting isBoss starts the timer, and InitGateMonster then
    /// keeps boss mode because it only turns boss mode on, never off.
    /// </summary>
    public void FightBoss()
    {
        isBoss = true;
        guid.AddBossHp();
        InitGateMonster();
    }

    private W3b.Sine.BigNum baseMonsterHp = 0;

    /// <summary>
    /// A value of zero means not yet computed, so the first read (or a read after StageInit zeroes
    /// it) rebuilds it for CurGate.
    /// </summary>
    public W3b.Sine.BigNum BaseMonsterHp
    {
        get
        {
            if (baseMonsterHp == 0)
            {
                UpdateBaseMonsterHp();
            }
            return baseMonsterHp;
        }
        set { baseMonsterHp = value; }
    }

    public W3b.Sine.BigNum MonsterHp
    {   
        get { return max_mosterHp; }
        set {
            // Stored max HP is always floored to a whole number.
            max_mosterHp = BigMathTool.Flooring(value);
        }
    }

    public W3b.Sine.BigNum CurMonsterHp
    {
        get { return cur_monsterHp; }
        // All HP changes go through here; the value is floored, and on death it is reset to 0 and
        // OnDead runs before the UI blood bar updates.
        set
        {
            cur_monsterHp = BigMathTool.Flooring(value);

            // Comparison is against a freshly created BigNum; OnHited clamps lethal damage to 0 so
            // this branch fires on a kill.
            if (cur_monsterHp == W3b.Sine.BigNum.Create())
            {
                cur_monsterHp = 0;
                OnDead();
            }
            if (Ngui_Main)
            {
                Ngui_Main.updateMonsterBlod();
            }
        }
    }

    private void UpdateBaseMonsterHp()
    {
        // Base HP is a configured formula of the base HP constant and the current gate, recomputed
        // whenever the gate advances.
        BaseMonsterHp = BigNumDataMgr.MathAction(Const.MonsterHP_Multiple, Const.GetConst(Const.MonsterBaseHP), CurGate,0);
    }

    public int GateMonsterNum
    {
        get { return gateMonsterNum; }
        set { gateMonsterNum = value; }
    }

    public string GetGateIconName(int gate)
    {
        return GetStageByGateId(gate).f_FinalBoss;
    }

    public string GetGateName(int gate)
    {
        return GetStageByGateId(gate).f_SceneName;
    }

    /// <summary>
    /// Stage configs cycle every 100 gates: gate 250 uses config 50, and multiples of 100 such as
    /// 200 use config 100 instead of 0.
    /// </summary>
    private StageConfig GetStageByGateId(int gate)
    {
        uint id;
        if (((uint)gate) % 100 == 0)
        {
            id = 100;
        }
        else
        {
            id = ((uint)gate) % 100;
        }
        return BSingleton<StageConfigMgr>.Instance.GetConfig(id);
    }

    /// <summary>
    /// True on every gate that is a multiple of the configured count, e.g. with 5 the gates 5, 10,
    /// 15; this picks the larger boss-entry effect.
    /// </summary>
    public bool IsBigStage()
    {
        int times = Const.GetConstInt(Const.StatgeChangeCount);
        if (CurGate % times == 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Gold is dropped first, while isBoss and isGoldMonster still hold this monster's state, so
    /// boss and chest multipliers apply to the drop.
    /// </summary>
    private void OnDead()
    {
        MonsterGoldDrop();
        if (isBoss)
        {
            // Checked before CurGate++ so the new-stage screen shows after clearing gates 5, 10,
            // 15 and so on.
            if (BSingleton<PlayerStage>.Instance.CurGate % 5 == 0)
            {
                BSingleton<NGUIManager>.Instance.Add<NGUI_NewStage>(NGUIUI.NGUI_NewStage);
            }
            // Called before the increment, so the heart check uses the gate just cleared.
            CheckIsGetRedHeart(); 
            CurGate++;
            if (BSingleton<PlayerData>.Instance.Ngui_playerInfo)
            {
                BSingleton<PlayerData>.Instance.Ngui_playerInfo.UpdateDiamondGold();
            }
            
            // The gate counter restarts and boss availability resets; base HP and gold are rebuilt
            // for the new gate, with gold still divided by the addHp the boss set.
            GateMonsterNum = 0;
            isCanBoss = false;
            CancelBossTime();
            UpdateBaseMonsterHp();
            UpdateBaseMonsterGold();
            BSingleton<PlayerAchievement>.Instance.StatisticsDataAdd(AchievementType.BossKill, new W3b.Sine.BigNum(1));
            if (BSingleton<PlayerMatch>.Instance.MatchState == (uint)MatchState.Sign)
            {
                BSingleton<Php_Match>.Instance.PlayerPassStage();
            }

            BSingleton<Php_RankList>.Instance.AddNewData((string dat) => { 
                });

        }
        else
        {
            // 每击杀怪物
            BSingleton<PlayerAchievement>.Instance.StatisticsDataAdd(AchievementType.MonsterKill,new W3b.Sine.BigNum(1));

        }
        // Clearing boss and chest flags here means the next InitGateMonster starts from a regular
        // monster unless the count says otherwise.
        isBoss = false;
        isGoldMonster = false;

        // Only plays the death animation; the next spawn waits until IsPlayDead is set back to
        // false.
        IsPlayDead = true;
    }

    private void CheckIsGetRedHeart()
    {
        if (CurGate < Const.GetConstInt(Const.RedHeartGetStartGate))
        {
            return;
        }
        // Hearts come every interval once the start gate is reached, e.g. start 10 and interval 5
        // award hearts after gates 10, 15, 20.
        var isGetHeart = CurGate % Const.GetConstInt(Const.RedHeartGetGateInterval) == 0;
        if (isGetHeart)
        {
            BSingleton<PlayerData>.Instance.RedHeartAdd(new W3b.Sine.BigNum(1));
        }
    }

    /// <summary>
    /// ExtraGoldAdd is always evaluated, so the gold critical roll happens even when there is no UI
    /// to show the drop.
    /// </summary>
    private void MonsterGoldDrop()
    {
        W3b.Sine.BigNum extraGold = ExtraGoldAdd();
        if (Ngui_Main != null)
        {
            if (isGoldCritical)
            {
                isGoldCritical = false;
                Ngui_Main.GoldDrop(extraGold, GoldDropNumType.Critical);
            }
            else if (CurGate == 1)
            {
                // Gate 1 drops a flat 2 unless the gold critical fired.
                Ngui_Main.GoldDrop(2, GoldDropNumType.None);
            }
            else
            {
                Ngui_Main.GoldDrop(extraGold, GoldDropNumType.None);
            }
        }
    }

    /// <summary>
    /// Gold is the monster's base gold, multiplied by the gold multiple on a critical, then scaled
    /// by the summed percent bonus and floored; e.g. 100 × 10 × (1 + 0.5) = 1500.
    /// </summary>
    private W3b.Sine.BigNum ExtraGoldAdd()
    {
        float relicGroldAdd = GoldAddPercent();
        W3b.Sine.BigNum goldAdd = GetCurMonsterGold(CurGate);
        if (IsCritical(GoldCriticalChance()))
        {
            goldAdd *= Const.GetConst(Const.Monster_Gold_Multiple);
            isGoldCritical = true;
        }
        // The critical flag set above is read and cleared by MonsterGoldDrop to pick the critical
        // display.
        return BigMathTool.Flooring(goldAdd * (1 + relicGroldAdd));
    }

    /// <summary>
    /// 击杀怪物计算球球数量
    /// </summary>
    /// <returns></returns>
    public float GoldAddPercent()
    {
        // Bonuses are additive percentages: hero and artifact gold bonuses always count, chest
        // bonuses only on a chest monster, and the boss bonus only during a boss.
        float percent = 0;
        percent += BSingleton<PlayerHero>.Instance.GoldAdd;
        percent += BSingleton<PlayerArtifact>.Instance.GetArtifactEffectByType((UInt32)(ArtifactEffect.GoldAdd));
        percent += BSingleton<PlayerArtifact>.Instance.GetArtifactEffectByType((UInt32)ArtifactEffect.AllGoldAdd);
        percent += BSingleton<PlayerArtifact>.Instance.GetArtifactEffectByType((UInt32)ArtifactEffect.Gold10xMultiple);
        if (isGoldMonster)
        {
            percent += BSingleton<PlayerHero>.Instance.ChestGoldAdd;
            percent += BSingleton<PlayerArtifact>.Instance.GetArtifactEffectByType((UInt32)ArtifactEffect.ChestGoldAdd);
        }

        if (isBoss)
        {
            percent += BSingleton<PlayerArtifact>.Instance.GetArtifactEffectByType((UInt32)ArtifactEffect.BossGoldAdd);
        }
        return percent;
    }

    #region 怪物数据控制
    /// <summary>
    /// Decides boss or regular, then sizes HP and picks the id, both of which branch on isBoss, so
    /// the flag must be settled first; the final HP assignment fills the bar.
    /// </summary>
    public void InitGateMonster()
    {
        // With a total of 10, spawns 1 through 10 are regular and the eleventh increment (11 > 10)
        // switches to the boss.
        if (GateMonsterNum <= GateMonsterTotal)
        {
            GateMonsterNum++;
            if (GateMonsterNum > GateMonsterTotal)
            {
                isCanBoss = true;
                isBoss = true;
            }
        }
        else if (!isCanBoss)
        {
            // Only reached if the count is already past the total without boss mode ever having
            // been triggered.
            isCanBoss = true;
            isBoss = true;
        }
        // InitMonsterHp runs before RandMonsterId, so any use of MonsterId inside it sees the
        // previous monster's id.
        InitMonsterHp();
        RandMonsterId();
        
        
        
        // Fills the current HP to max; this assignment also runs the setter's death check and UI
        // refresh.
        CurMonsterHp = MonsterHp;
        
    }

    private void RandMonsterId()
    {
        // Bosses use the stage's final-boss id and skip the chest roll; regular monsters pick one
        // of the config slots and may then be replaced by the chest monster.
        StageConfig config = GetStageByGateId(CurGate);
        if (isBoss)
        {
            if (BSingleton<PlayerData>.Instance.Ngui_Effect)
            {
                if (IsBigStage())
                {
                    // 进入Boss关  BossEnter
                    BSingleton<PlayerData>.Instance.Ngui_Effect.AddOnceEffect(EffectType.BossEnter, Vector3.zero, true);
                }
                else
                {
                    // 进入Boss
                    BSingleton<PlayerData>.Instance.Ngui_Effect.AddOnceEffect(EffectType.MinBoss, Vector3.zero, true);
                }
            }
            MonsterId = config.f_FinalBoss;
            return;
        }
        // The integer overload excludes the upper bound, so rand is 1 to 4.
        int rand = UnityEngine.Random.Range(1, 5);
        switch (rand)
        {
            case (int)MonsterRandom.ZhongxiaoGuai_1:
                MonsterId = config.f_Monster1;
                break;
            case (int)MonsterRandom.ZhongxiaoGuai_2:
                MonsterId = config.f_Monster2;
                break;
            case (int)MonsterRandom.ZhongxiaoGuai_3:
                MonsterId = config.f_Monster3;
                break;
            case (int)MonsterRandom.ZhongxiaoGuai_4:
                // A slot value of "0" marks an empty fourth monster, falling back to the first
                // slot.
                MonsterId = config.f_Monster4 == "0" ? config.f_Monster1 : config.f_Monster4;
                break;
            case (int)MonsterRandom.ZhongxiaoGuai_5:
                MonsterId = config.f_Monster4;
                if (MonsterId == "0")
                {
                    MonsterId = config.f_Monster2;
                }
                break;
        }


        // A chest monster replaces whatever id was picked and counts toward the chests-opened
        // statistic; its flag changes gold in GetCurMonsterGold and GoldAddPercent.
        if (IsCritical(GoldMonsterChance()))
        {
            isGoldMonster = true;
            MonsterId = BSingleton<ConstConfigMgr>.Instance.GetConfig(Const.Monster_GoldId).Value;
            BSingleton<PlayerAchievement>.Instance.StatisticsDataAdd(AchievementType.ChestsOpened, new W3b.Sine.BigNum(1));
        }
    }

    private bool IsCritical(float rate)
    {
        // i is between 0 and 999. With rate 0.25, any i from 0 to 249 succeeds.
        var i = UnityEngine.Random.Range(0, 1000);
        if (i < rate*1000)
        {
            return true;
        }
        return false;
    }

    private enum MonsterRandom
    { 
        ZhongxiaoGuai_1 = 1,
        ZhongxiaoGuai_2,
        ZhongxiaoGuai_3,
        ZhongxiaoGuai_4,
        ZhongxiaoGuai_5
    }
    #endregion
    #region 宝箱与触屏小球
    private float GoldMonsterChance()
    {
        float initGoldChance = Const.GetConstf(Const.Monster_GoldChance);  //基础概率
        float artifactEffect = 0;
        artifactEffect += BSingleton<PlayerArtifact>.Instance.GetArtifactEffectByType((UInt32)ArtifactEffect.GoldChanceAdd);
        // Artifact bonus scales the base chance and is capped, e.g. 0.02 × (1 + 0.5) = 0.03 unless
        // the maximum is lower.
        float totalGoldChance = initGoldChance * (1 + artifactEffect);
        if (totalGoldChance > Const.GetConstf(Const.Monster_GoldChanceMax))
        {
            totalGoldChance = Const.GetConstf(Const.Monster_GoldChanceMax);
        }
        return totalGoldChance;
    }

    private float GoldCriticalChance()
    {
        float initCriticalChance = Const.GetConstf(Const.Gold10xChance);
        float artifactEffect = 0;
        artifactEffect += BSingleton<PlayerArtifact>.Instance.GetArtifactEffectByType((UInt32)ArtifactEffect.BigGoldChanceAdd);
        // Same scaling and cap as the chest chance, using the big-gold constants.
        float totalCriticalChance = initCriticalChance * (1f + artifactEffect);
        if (totalCriticalChance > Const.GetConstf(Const.MaxCritical))
        {
            totalCriticalChance = Const.GetConstf(Const.MaxCritical);
        }
        return totalCriticalChance;

    }

    #endregion
    #region 点击伤害-附带小球
    private void TapGoldDrop()
    {
        float tapSkillEffect = BSingleton<PlayerData>.Instance.GetSkillEffectByType((uint)SceneSkillEffect.AddMoneyMultiple);
        tapSkillEffect += BSingleton<PlayerFairy>.Instance.GetSkillEffectByType((uint)SceneSkillEffect.AddMoneyMultiple);
        // Tap gold only drops while tap skill effects sum above zero.
        if (tapSkillEffect <= 0)
        {
            return;
        }
        W3b.Sine.BigNum goldAdd = GetCurMonsterGold(CurGate);
        // Drop is the current monster's gold times the summed effect, e.g. 200 × 0.1 = 20.
        goldAdd *= tapSkillEffect;
        if (Ngui_Main != null)
        {
            Ngui_Main.GoldDrop(goldAdd, GoldDropNumType.None);
        }
    }
    #endregion
    #region 点击伤害计算
    /// <summary>
    /// Tap path: counts the tap, marks the boss as tapped, may drop tap gold, rolls a critical,
    /// then applies and shows damage scaled by tapAdd.
    /// </summary>
    public void MonsterHitedByTap()
    {
        BSingleton<PlayerAchievement>.Instance.StatisticsDataAdd(AchievementType.TapCount,new W3b.Sine.BigNum(1));
        // IsTapBoss stays set until CancelBossTime consumes it after a successful hero-death roll.
        if (IsBoss && !IsTapBoss)
        {
            IsTapBoss = true;
        }


        TapGoldDrop();
        W3b.Sine.BigNum newDamage=0;
        bool isCritical = IsCritical(BSingleton<PlayerData>.Instance.CriticalRate());

        if (isCritical)
        {
            // The integer Random.Range excludes its maximum, so the multiple runs from min up to
            // max − 1.
            int critMultiple = UnityEngine.Random.Range(Const.GetConstInt(Const.CriticalDamage_Multiple_Min), Const.GetConstInt(Const.CriticalDamage_Multiple_Max));
            // Critical damage is TapDamage × (1 + critical bonus) × multiple, floored; e.g. 100 ×
            // 1.5 × 4 = 600.
            newDamage = BigMathTool.Flooring(BSingleton<PlayerData>.Instance.TapDamage*(BSingleton<PlayerData>.Instance.CriticalDamageAdd()+1) * critMultiple);
            BSingleton<PlayerAchievement>.Instance.StatisticsDataAdd(AchievementType.CriticalAttackCount, new W3b.Sine.BigNum(1));
        }
        else
        {
            newDamage = BSingleton<PlayerData>.Instance.TapDamage;
        }

        // The same scaled value is applied and shown, so the number on screen matches the HP lost.
        OnHited(newDamage * tapAdd);
        if (Ngui_Main)
        {
            Ngui_Main.OnTapHited(newDamage * tapAdd, isCritical);
        }
    }

    /// <summary>
    /// Clone hits use TapDamage times the given multiple, with the same critical rules and tapAdd
    /// scaling as taps, and also play the tap feedback.
    /// </summary>
    public void MonsterHitedByClone(float damageMultiple)
    {
        W3b.Sine.BigNum tapDamage = BSingleton<PlayerData>.Instance.TapDamage;
        // Floored before the critical multiply, then floored again afterwards.
        W3b.Sine.BigNum cloneDamage = BigMathTool.Flooring(tapDamage*damageMultiple);
        bool isCritical = IsCritical(BSingleton<PlayerData>.Instance.CriticalRate());

        if (isCritical)
        {
            int critMultiple = UnityEngine.Random.Range(Const.GetConstInt(Const.CriticalDamage_Multiple_Min), Const.GetConstInt(Const.CriticalDamage_Multiple_Max));
            cloneDamage = BigMathTool.Flooring(cloneDamage * (BSingleton<PlayerData>.Instance.CriticalDamageAdd()+1) * critMultiple);
            BSingleton<PlayerAchievement>.Instance.StatisticsDataAdd(AchievementType.CriticalAttackCount, new W3b.Sine.BigNum(1));
        }
        else
        {
            cloneDamage = BigMathTool.Flooring(tapDamage*damageMultiple);
        }

        OnHited(cloneDamage * tapAdd);
        if (Ngui_Main)
        {
            Ngui_Main.OnTapHited(cloneDamage * tapAdd, isCritical);
            BackGroundClick.Instance.PlayerTap();
        }
    }

    /// <summary>
    /// Deals TapDamage times the skill's value as a critical-styled hit; tapAdd does not apply
    /// here.
    /// </summary>
    public void FatalAttack(SkillData skillData)
    {
        W3b.Sine.BigNum _damage = BigMathTool.Flooring(BSingleton<PlayerData>.Instance.TapDamage * skillData.SkillAddValue);
        if (BSingleton<PlayerData>.Instance.Ngui_Effect)
        {
            BSingleton<PlayerData>.Instance.Ngui_Effect.AddOnceEffect(EffectType.FatalAttack, Vector3.zero, true);
        }
        OnHited(_damage);
        if (Ngui_Main)
        {
            Ngui_Main.OnTapHited(_damage, true);
        }
        BSingleton<PlayerAchievement>.Instance.StatisticsDataAdd(AchievementType.JumpAttackCount, new W3b.Sine.BigNum(1));
    }

    /// <summary>
    /// Looks up the active skill config by id and deals TapDamage times its base value, without
    /// tapAdd or achievement counting.
    /// </summary>
    public void FairyFatalAttack(uint id)
    {
        ActiveSkillConfig config = BSingleton<ActiveSkillConfigMgr>.Instance.GetConfig(id);
        W3b.Sine.BigNum _damage = BigMathTool.Flooring(BSingleton<PlayerData>.Instance.TapDamage * config.BaseValue);
        OnHited(_damage);
        if (Ngui_Main)
        {
            Ngui_Main.OnTapHited(_damage, true);
        }
    }
    #endregion

    /// <summary>
    /// Removes half of the current HP, floored, e.g. 101 HP takes 50.
    /// </summary>
    public void MonsterHitedByDiamondSkill()
    {
        W3b.Sine.BigNum _damage = BigMathTool.Flooring(BSingleton<PlayerStage>.Instance.CurMonsterHp / 2);
        OnHited(_damage);
        if (Ngui_Main)
        {
            Ngui_Main.OnTapHited(_damage, true);
        }
    }
    /// <summary>
    ///计算英雄对怪物的伤害
    /// </summary>
    public void MonsterHitedByHero(uint heroId)
    {

        //英雄伤害*英雄对应的攻速
        HeroData _heroData = BSingleton<PlayerHero>.Instance.GetHeroDataById(heroId);

        // An unknown hero id is logged and ignored, so no damage or sound occurs.
        if (_heroData == null)
        {
            Log.Debug("MonsterHitedByHeroHeroId is not exist:" + heroId);
            return;
        }

        HeroConfig _heroConfig = BSingleton<HeroConfigMgr>.Instance.GetConfig(_heroData.HeroId);
        W3b.Sine.BigNum _damage = BigMathTool.Flooring(_heroData.HeroDamage * _heroConfig.AttackSpeed);
        // float.Parse throws if CostMultiplier is not a valid number for the current culture.
        float _heroMultilpe = float.Parse(_heroConfig.CostMultiplier);
        // When the hero's speed bonus exceeds this value, damage scales by their ratio, e.g. 100 ×
        // 3 / 2 = 150.
        if (_heroData.HeroAttackSpeedAdd > _heroMultilpe)
        {
            _damage = BigMathTool.Flooring(_damage * _heroData.HeroAttackSpeedAdd / _heroMultilpe);
        }

        //怪物受到伤害
        BSingleton<PlayerSound>.Instance.AddSoundOnce(SoundType.HitSound);
        // AllHeroAdd scales every hero hit after the speed adjustment.
        OnHited(_damage * AllHeroAdd);
    }

    /// <summary>
    /// Single entry for all damage; lethal damage is clamped to exactly 0 so the setter's death
    /// branch runs.
    /// </summary>
    public void OnHited(W3b.Sine.BigNum damage)
    {
        // A monster already at 0 ignores further hits, so OnDead cannot run twice before the next
        // spawn.
        if(CurMonsterHp==0)
        {
            return;
        }
        if (CurMonsterHp <= damage)
        {
            CurMonsterHp = 0;
        }
        else
        {
            CurMonsterHp -= damage;
        }
    }
    #region 怪物数值构成
    private W3b.Sine.BigNum baseMonsterGold = 0;

    /// <summary>
    /// Zero means not yet computed, matching BaseMonsterHp's lazy rule, so StageInit can force a
    /// rebuild by zeroing it.
    /// </summary>
    public W3b.Sine.BigNum BaseMonsterGold
    {
        get
        {
            if (baseMonsterGold == 0)
            {
                UpdateBaseMonsterGold();
            }
            return baseMonsterGold;
        }
        set { baseMonsterGold = value; }
    }

    /// <summary>
    /// 基础掉落 = BaseMonsterHp/addHp*(A + B*关卡)，关卡超过MonsterHpChangeGate后按MonsterHpChangeGate计算
    /// </summary>
    private void UpdateBaseMonsterGold()
    {
        // Gold grows linearly with the gate until the change gate, after which the gate term stays
        // at the cap; e.g. base HP 1000, addHp 2, A 1, B 0.1, gate 10 gives ceil(500 × 2) = 1000.
        if (CurGate <= Const.GetConstInt(Const.MonsterHpChangeGate))
        {
            BaseMonsterGold = BigMathTool.Ceiling((BaseMonsterHp / addHp) * (Const.GetConst(Const.MonsterGold_MultipleA) + Const.GetConst(Const.MonsterGold_MultipleB) * CurGate));
        }
        else
        { 
            BaseMonsterGold = BigMathTool.Ceiling((BaseMonsterHp / addHp) * (Const.GetConst(Const.MonsterGold_MultipleA) + Const.GetConst(Const.MonsterGold_MultipleB) * Const.GetConstInt(Const.MonsterHpChangeGate)));
        }

        
    }

    /// <summary>
    /// The gate argument is not used; the result follows the chest and boss flags, with the chest
    /// multiple taking priority over the boss multiple.
    /// </summary>
    public W3b.Sine.BigNum GetCurMonsterGold(int n)
    {
        if (isGoldMonster)
        {
            return BaseMonsterGold * Const.GetConst(Const.Monster_Gold_Multiple);
        }
        if (IsBoss)
        {
            // The boss multiple cycles every 5 gates: gate 7 gives (6 % 5) + 1 = 2, so ×2; gate 10
            // gives 5, so ×10.
            return BaseMonsterGold * GetBossMultiple((cur_Gate-1)%5+1);
            
        }
        else
        {
            return BaseMonsterGold;
        }
    }

    /// <summary>
    /// delta is one hundredth of max HP; deltaCount is the number of bar steps.
    /// </summary>
    private W3b.Sine.BigNum delta = 0;
    private int deltaCount = 100;
    /// <summary>
    /// HP tier divisor written by InitMonsterHp and read by UpdateBaseMonsterGold, so gold depends
    /// on the tier of the last monster spawned.
    /// </summary>
    public W3b.Sine.BigNum addHp = 1;
    /// <summary>
    /// Boss HP is the cycle multiple × 3 below gate 20, or × 6 from gate 20 onward, times base HP,
    /// then raised by the artifact bonus; e.g. gate 25 gives 10 × 6 × base.
    /// </summary>
    public void InitMonsterHp()
    {
        if (isBoss)
        {

            // int.Parse throws if the current MonsterId is not numeric.
            Debug.Log(int.Parse(MonsterId) + "sab");
            // addHp tiers: 1 below gate 20, 2 for 20 to 59, 3 for 60 to 79, 4 from 80 on.
            if (CurGate < 20)
            {
                addHp = 1;
                MonsterHp = GetBossMultiple((cur_Gate - 1) % 5 + 1) * 3 * BaseMonsterHp;
            }
            if (CurGate >= 20 && CurGate < 30)
            {
                addHp = 2;
                MonsterHp = GetBossMultiple((cur_Gate - 1) % 5 + 1) * 6 * BaseMonsterHp;
            }
            if (CurGate >= 30 && CurGate < 40)
            {
                addHp = 2;
                MonsterHp = GetBossMultiple((cur_Gate - 1) % 5 + 1) * 6 * BaseMonsterHp;
            }
            if (CurGate >= 40 && CurGate < 50)
            {
                addHp = 2;
                MonsterHp = GetBossMultiple((cur_Gate - 1) % 5 + 1) * 6 * BaseMonsterHp;
            }
            if (CurGate >= 50 && CurGate < 60)
            {
                addHp = 2;
                MonsterHp = GetBossMultiple((cur_Gate - 1) % 5 + 1) * 6 * BaseMonsterHp;
            }
            if (CurGate >= 60 && CurGate < 70)
            {
                addHp = 3;
                MonsterHp = GetBossMultiple((cur_Gate - 1) % 5 + 1) * 6 * BaseMonsterHp;
            }
            if (CurGate >= 70 && CurGate < 80)
            {
                addHp = 3;
                MonsterHp = GetBossMultiple((cur_Gate - 1) % 5 + 1) * 6 * BaseMonsterHp;
            }
            if (CurGate >= 80 && CurGate < 90)
            {
                addHp = 4;
                MonsterHp = GetBossMultiple((cur_Gate - 1) % 5 + 1) * 6 * BaseMonsterHp;
            }
            if (CurGate >= 90)
            {
                addHp = 4;
                MonsterHp = GetBossMultiple((cur_Gate - 1) % 5 + 1) * 6 * BaseMonsterHp;
            }
            Debug.Log("isboss");
            // Applied last, to the already-set max HP, e.g. × (1 + 0.2).
            float hpAdd = BSingleton<PlayerArtifact>.Instance.GetArtifactEffectByType((uint)ArtifactEffect.BossHpAdd);
            MonsterHp = max_mosterHp * (1 + hpAdd);
            MonsterHpDivide();
        }
        else
        {
            addHp = 1;
            MonsterHp = BaseMonsterHp;
        }
        MonsterHpDivide();
    }

    /// <summary>
    /// Maps the position within a 5-gate cycle (1 to 5) to a multiplier; any other input returns 1.
    /// </summary>
    public int GetBossMultiple(int gate)
    {
        switch (gate)
        {
            case 1: return 2;
            case 2: return 2;
            case 3: return 6;
            case 4: return 7;
            case 5: return 10;
            default: return 1;
        }
    }

    /// <summary>
    /// Must run after MonsterHp is final so the bar steps match the new max.
    /// </summary>
    private void MonsterHpDivide()
    {
        delta = MonsterHp / deltaCount;
        progress = 0.01;
    }

    /// <summary>
    /// Counts 1% steps until their running sum reaches the current HP, rounding up; e.g. max 1000
    /// (delta 10) and current 255 stop after 26 steps, giving 0.26; a full bar gives 1.00.
    /// </summary>
    public W3b.Sine.BigNum GetMonsterHpProgress()
    {
        W3b.Sine.BigNum _progress = 0;
        W3b.Sine.BigNum _cur = 0;
        for (int i = 0; i < deltaCount; i++)
        {
            if (_cur >= CurMonsterHp)
            {
                return _progress;
            }
            else
            {
                _progress += progress;
                _cur += delta;

            }
        }

        return _progress;
    }
    #endregion



    /// <summary>
    /// Resets progress to gate 1 and spawns its first monster; the boss timer is cancelled only if
    /// a boss fight was active.
    /// </summary>
    public void StageInit()
    {
        // Set first so the lazy base values rebuild for gate 1 when read.
        CurGate = 1;
        if (IsBoss)
        {
            CancelBossTime();
        }

        isBoss = false;
        isCanBoss = false;
        // Zeroing both bases forces their recomputation on the next read.
        BaseMonsterHp = 0;
        BaseMonsterGold = 0;
        GateMonsterNum = 0;
        InitGateMonster();
    }

}

/// <summary>
/// Jitters this object's position for a short time whenever the static flag is raised.
/// </summary>
public class Shake : MonoBehaviour
{
    /// <summary>
    /// Static, so one flag drives every Shake instance, and the first to finish clears it for all.
    /// </summary>
    public static bool isShake = false;
    private float shakeDelta_x = 3.2f;
    private float shakeDelta_y = 3.2f;
    private float ShakeTime = 0.1f;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (isShake)
        {
            shaking();
        }
    }

    /// <summary>
    /// 摇晃函数。
    /// </summary>
    public void shaking()
    {
        // Counts down about 0.1 seconds of frame time, then restores the timer so the next shake
        // lasts as long.
        if (ShakeTime > 0)
        {
            ShakeTime -= Time.deltaTime;

            // The integer Random.Range(-1, 1) returns -1 or 0, so each axis flips sign on roughly
            // half of the frames.
            shakeDelta_x = UnityEngine.Random.Range(-1, 1) >= 0 ? shakeDelta_x : shakeDelta_x * -1;
            shakeDelta_y = UnityEngine.Random.Range(-1, 1) >= 0 ? shakeDelta_y : shakeDelta_y * -1;

            // Sets an absolute position of ±3.2 on each axis, keeping z, instead of offsetting the
            // current position.
            transform.position = new Vector3(shakeDelta_x, shakeDelta_y, transform.position.z);
        }
        else
        {
            // Returns to the origin on x and y when the shake ends.
            transform.position = new Vector3(0, 0, transform.position.z);
            isShake = false;
            ShakeTime = 0.1f;
        }
    }
}

/// <summary>
/// Drops the box down until a local y threshold, then plays the vanish animation, destroys it after
/// 2 seconds and grants the fairy reward once.
/// </summary>
public class fairy_box : MonoBehaviour
{

    // Use this for initialization
    void Start()
    { }

    // Update is called once per frame
    void Update()
    {

        // Translate moves 150 units per second along the object's own down axis while above -28
        // local y.
        if (transform.localPosition.y > -28f)
        {
            transform.Translate(Vector3.down * 150 * Time.deltaTime);
        }
        else
        {
            // Update keeps running here every frame until the destroy lands, so these calls
            // repeat.
            transform.GetComponentInChildren<Animator>().SetBool("xiaoshi", true);

            UnityEngine.Object.Destroy(this.gameObject, 2);
            // The flag makes sure the reward is granted on the first frame only.
            if (!isGetAward)
            {
                BSingleton<PlayerFairy>.Instance.FairyAward();
                isGetAward = true;
            }
        }
    }
    private bool isGetAward;
}

/// <summary>
/// Persistent bootstrap object: sets up networking, encrypted prefs, the PHP path, configs and game
/// logic, and saves data when paused or quitting.
/// </summary>
public class Main : MonoBehaviour
{
    public string UrlPhpPath;
    public string EncryptionKey = "YOUR_ENCRYPTION_KEY";

    /// <summary>
    /// Assigned in Awake; it stays null until this object wakes.
    /// </summary>
    private static Main _instace = null;

    public static Main Instance
    {
        get {
            return _instace;
        }
    }

    void Awake()
    {
        // Must be first because the lines below read their settings through Instance.
        _instace = this;
        DontDestroyOnLoad (this);
        BSingleton<NetStateCheck>.Instance.Start();
        // The prefs crypto key is set before configs and logic initialise.
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetNewCryptoKey(Instance.EncryptionKey);
        BSingleton<PhpLoader>.Instance.SetPath(Instance.UrlPhpPath);
        BSingleton<CfgMgr>.Instance.InitCfg();
        BSingleton<LogicInit>.Instance.Init ();
		// Keeps the device screen from dimming during play.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Saves all local data on quit.
    /// </summary>
    void OnApplicationQuit()
    {
        Log.Debug("OnApplicationQuit------");
        BSingleton<LocalDataMgr>.Instance.SaveAllData();
    }

    void CanNewStage()
    {
    }

    /// <summary>
    /// flag is true when the app pauses and false when it resumes; nothing happens before LogicInit
    /// finishes.
    /// </summary>
    void OnApplicationPause(bool flag)
    {
        Log.Debug("OnApplicationPause------" + flag);
        if (!BSingleton<LogicInit>.Instance.isInit)
        {
            return;
        }
        // On resume offline time is re-initialised; on pause the network checker is told.
        if (!flag)
        {
            BSingleton<OfflineTime>.Instance.Init();
        }
        else
        {
            BSingleton<NetStateCheck>.Instance.OnPause();
        }
        Log.Debug("OnApplicationPause------" + flag);
        // Data is saved on both pause and resume.
        BSingleton<LocalDataMgr>.Instance.SaveAllData();
    }
}

/// <summary>
/// Screen identifiers passed to the UI manager, such as NGUIUI.NGUI_NewStage in OnDead; each value
/// equals its constant's name.
/// </summary>
public class NGUIUI
{
    #region 界面ID
    public const string NGUI_Start = "NGUI_Start";
    public const string NGUI_Main = "NGUI_Main";
    public const string NGUI_Introduce = "NGUI_Introduce";
    public const string NGUI_Quit = "NGUI_Quit";
    public const string NGUI_Tips = "NGUI_Tips";
    public const string NGUI_PlayerInfo = "NGUI_PlayerInfo";
    public const string NGUI_Effect = "NGUI_Effect";
    public const string NGUI_Achievement = "NGUI_Achievement";
    public const string NGUI_PlayerResetting = "NGUI_PlayerResetting";
    public const string NGUI_ArtifactItemInfo = "NGUI_ArtifactItemInfo";
    public const string NGUI_HeroSkillInfo = "NGUI_HeroSkillInfo";
    public const string NGUI_PlayerSkillInfo = "NGUI_PlayerSkillInfo";
    public const string NGUI_GameSetting = "NGUI_GameSetting";
    public const string NGUI_DataStatistical = "NGUI_DataStatistical";
    public const string NGUI_MatchSignUp = "NGUI_MatchSignUp";
    public const string NGUI_MatchReward = "NGUI_MatchReward";
    public const string NGUI_MatchRank = "NGUI_MatchRank";
    public const string NGUI_Weapon = "NGUI_Weapon";
    public const string NGUI_InputName = "NGUI_InputName";
    public const string NGUI_NewStage = "NGUI_NewStage";
    public const string NGUI_HeroReliveTip = "NGUI_HeroReliveTip";
    public const string NGUI_QuitTip = "NGUI_QuitTip";
    public const string NGUI_GGTip = "NGUI_GGTip";
    public const string NGUI_Rank = "NGUI_Rank";
    public const string NGUI_StarMatchTip = "NGUI_StarMatchTip";
    #endregion
}
