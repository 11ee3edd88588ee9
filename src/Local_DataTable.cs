/*
 * Defines the save tables. Each class is a row record whose public int, string and bool properties
 * become XML elements, and through its BSingleton instance it is also the handler LocalBase calls
 * to gather and restore rows. PlayerDataToLocal copies a live game object into a row, casting ids
 * to int and big numbers to text; LocalToPlayerData copies back, reversing the casts and
 * subtracting offline time from saved cooldown and revive times. SetListAll writes loaded rows
 * into existing entries by index or appends them, and the two single-row tables use only element
 * zero.
 */
using System.Collections.Generic;
using XMLTool;

/// <summary>
/// Saves each achievement's id and level. Loading writes them back into the existing achievement
/// list by position.
/// </summary>
public class t_AchievementData : LocalBase
{
    private int achievementId;
    private int curLevel;

    /// <summary>
    /// LoadData's new() constraint needs this public parameterless constructor, which it calls once
    /// per saved row.
    /// </summary>
    public t_AchievementData()
    { }

    public int AchievementId
    {
        get { return achievementId; }
        set { achievementId = value; }
    }

    public int CurLevel
    {
        get { return curLevel; }
        set { curLevel = value; }
    }


    public void PlayerDataToLocal(AchievementData achievementData)
    {
        // uint to int casts wrap rather than fail: an id of 3000000000 is stored as -1294967296
        // and cast back to 3000000000 in LocalToPlayerData.
        this.AchievementId = (int)achievementData.Id;
        this.CurLevel = (int)achievementData.CurLevel;
    }



    /// <summary>
    /// Overwrites only the id and level of an AchievementData that already sits in the live list.
    /// </summary>
    public void LocalToPlayerData(AchievementData achievementData)
    {
        achievementData.Id = (uint)this.achievementId;
        achievementData.CurLevel = (uint)this.CurLevel;
    }

    public override List<T> GetListAll<T>()
    {
        List<t_AchievementData> achievementDataList = new List<t_AchievementData>();
        // Rows follow AchievementList order, which SetListAll relies on when it writes back by
        // index.
        foreach (AchievementData achievementData in PlayerAchievement.Instance.AchievementList)
        {
            t_AchievementData tmpData = new t_AchievementData();
            tmpData.PlayerDataToLocal(achievementData);

            achievementDataList.Add(tmpData);
        }

        // The list is built as List<t_AchievementData>, so the as cast yields it only when T is
        // this class; any other T gives null.
        return achievementDataList as List<T>;
    }

    public override void SetListAll<T>(List<T> lst)
    {
        // Rows are matched to live entries purely by position. The live list must already hold at
        // least as many achievements as were saved, in the same order, or the indexer throws.
        List<t_AchievementData> t_achievementData = lst as List<t_AchievementData>;
        int index = 0;
        foreach (t_AchievementData tmpData in t_achievementData)
        {
            AchievementData achievementData = PlayerAchievement.Instance.AchievementList[index];
            tmpData.LocalToPlayerData(achievementData);
            index++;
        }
    }
}

/// <summary>
/// Saves each owned artifact with its level and total cost. Unlike the position-matched tables,
/// loading creates fresh artifact objects.
/// </summary>
public class t_ArtifactData : LocalBase
{
    private int artifactId;
    private int artifactLevel;
    /// <summary>
    /// Stored under the element name ArtifactTotalCost, the property name, not under the field
    /// name.
    /// </summary>
    private string artifactCost;

    public t_ArtifactData()
    { }

    public int ArtifactId
    {
        get { return artifactId; }
        set { artifactId = value; }
    }

    public int ArtifactLevel
    {
        get { return artifactLevel; }
        set { artifactLevel = value; }
    }

    public string ArtifactTotalCost
    {
        get { return artifactCost; }
        set { artifactCost = value; }
    }


    public void PlayerDataToLocal(ArtifactData artifactData)
    {
        // Same int round trip as the achievement id: the id and level are cast to int for storage
        // and back to uint on load.
        this.ArtifactId = (int)artifactData.ArtifactId;
        this.ArtifactLevel = (int)artifactData.ArtifactLevel;
        // Total cost is a big number kept as text, since LocalBase writes only int, string and
        // bool properties.
        this.ArtifactTotalCost = BigMathTool.BigNumToString(artifactData.TotalCost);
    }



    /// <summary>
    /// Fills a freshly created ArtifactData supplied by SetListAll.
    /// </summary>
    public void LocalToPlayerData(ArtifactData artifactData)
    {
        artifactData.ArtifactId = (uint)this.artifactId;
        artifactData.ArtifactLevel = (uint)this.ArtifactLevel;
        artifactData.TotalCost = BigMathTool.StringToBigNum(this.ArtifactTotalCost, false);
    }

    public override List<T> GetListAll<T>()
    {
        List<t_ArtifactData> artifactDataList = new List<t_ArtifactData>();
        foreach (ArtifactData artifactData in PlayerArtifact.Instance.ArtifactList)
        {
            t_ArtifactData tmpData = new t_ArtifactData();
            tmpData.PlayerDataToLocal(artifactData);

            artifactDataList.Add(tmpData);
        }

        return artifactDataList as List<T>;
    }

    public override void SetListAll<T>(List<T> lst)
    {
        List<t_ArtifactData> t_artifactData = lst as List<t_ArtifactData>;
        // Each row becomes a new ArtifactData appended to the live list, so entries already there
        // are kept and the loaded ones follow them.
        foreach (t_ArtifactData tmpData in t_artifactData)
        {
            ArtifactData artifactData = new ArtifactData();
            tmpData.LocalToPlayerData(artifactData);

            PlayerArtifact.Instance.ArtifactList.Add(artifactData);
        }
    }
}

/// <summary>
/// Saves each entry of PlayerFairy's DiamondSkillList with its type string, cooldown and duration.
/// </summary>
public class t_FairyData : LocalBase
{
    private int fairyId;
    private string type;
    private int cdTime;
    private int durationTime;

    public t_FairyData()
    { }

    public int FairyId
    {
        get { return fairyId; }
        set { fairyId = value; }
    }

    public string Type
    {
        get { return type; }
        set { type = value; }
    }

    public int CdTime
    {
        get { return cdTime; }
        set { cdTime = value; }
    }

    public int DurationTime
    {
        get { return durationTime; }
        set { durationTime = value; }
    }

    public void PlayerDataToLocal(FairyData fairyData)
    {
        this.FairyId = (int)fairyData.FairyId;
        this.Type = fairyData.Type;
        this.CdTime = (int)fairyData.CdTime;
        this.DurationTime = (int)fairyData.DurationTime;
    }



    public void LocalToPlayerData(FairyData fairyData)
    {
        fairyData.FairyId = (uint)this.FairyId;
        fairyData.Type = this.Type;
        // The cooldown resumes minus the time spent offline and stops at zero: a saved 120 with 50
        // offline gives 70, and with 200 offline gives 0. DurationTime is restored unchanged.
        fairyData.CdTime = (this.CdTime - BSingleton<OfflineTime>.Instance.offlineTime) < 0 ? 0 : (this.CdTime - BSingleton<OfflineTime>.Instance.offlineTime);
        fairyData.DurationTime = this.DurationTime;

        // Called for every loaded entry after all its fields are set, whatever cooldown remains.
        fairyData.StartSkill();
    }

    public override List<T> GetListAll<T>()
    {
        List<t_FairyData> fairyDataList = new List<t_FairyData>();
        // Saved in DiamondSkillList order, the same order SetListAll indexes on load.
        foreach (FairyData fairyData in PlayerFairy.Instance.DiamondSkillList)
        {
            t_FairyData tmpData = new t_FairyData();
            tmpData.PlayerDataToLocal(fairyData);
            fairyDataList.Add(tmpData);
        }
        return fairyDataList as List<T>;
    }

    public override void SetListAll<T>(List<T> lst)
    {
        List<t_FairyData> t_fairyData = lst as List<t_FairyData>;
        int index = 0;
        foreach (t_FairyData tmpData in t_fairyData)
        {
            // Matched by position, as for achievements: DiamondSkillList must already contain at
            // least as many entries as the file has rows.
            FairyData fairyData = PlayerFairy.Instance.DiamondSkillList[index];
            tmpData.LocalToPlayerData(fairyData);
            index++;
        }
    }
}

/// <summary>
/// Saves each hero's level, skill list, base damage, revive countdown and evolve flag. Loading
/// builds new HeroData objects and appends them to the hero list.
/// </summary>
public class t_HeroData : LocalBase
{
    private int heroId;
    private int heroLevel;
    private string heroSkills;
    private string heroDamage;
    private int reliveTime;
    private bool isEvolve;

    public t_HeroData()
    { }

    public int HeroId
    {
        get { return heroId; }
        set { heroId = value; }
    }

    public int HeroLevel
    {
        get { return heroLevel; }
        set { heroLevel = value; }
    }

    public string HeroSkills
    {
        get { return heroSkills; }
        set { heroSkills = value; }
    }

    public string HeroDamage
    {
        get { return heroDamage; }
        set { heroDamage = value; }
    }

    public int ReliveTime
    {
        get { return reliveTime; }
        set { reliveTime = value; }
    }

    public bool IsEvolve
    {
        get { return isEvolve; }
        set { isEvolve = value; }
    }

    public void PlayerDataToLocal(HeroData heroData)
    {
        // HeroLevel and ReliveTime are already int and copied as they are; only HeroId needs the
        // cast.
        this.HeroId = (int)heroData.HeroId;
        this.HeroLevel = heroData.HeroLevel;
        this.ReliveTime = heroData.ReliveTime;
        this.IsEvolve = heroData.IsEvolve;
        // Skills are joined into one comma-separated string, which LocalToPlayerData splits on the
        // same comma.
        this.HeroSkills = Utils.ListToString(heroData.heroSkills, ",");
        this.HeroDamage = BigMathTool.BigNumToString(heroData.BaseHeroDamage);
    }

    public void LocalToPlayerData(HeroData heroData)
    {
        heroData.HeroId = (uint)this.HeroId;
        heroData.HeroLevel = this.HeroLevel;
        // Revive time is reduced by offline time and stops at zero; for example, 30 saved with 45
        // offline gives 0. The revive timer starts only when time remains.
        heroData.ReliveTime = (this.ReliveTime - BSingleton<OfflineTime>.Instance.offlineTime)< 0 ? 0 : (this.ReliveTime - BSingleton<OfflineTime>.Instance.offlineTime);
        if (heroData.ReliveTime > 0)
        {
            heroData.StartReliveTimer();
        }
        heroData.heroSkills = Utils.StringToList(this.HeroSkills, ',');
        // The HeroDamage setter writes the base damage field that BaseHeroDamage was saved from.
        heroData.HeroDamage = BigMathTool.StringToBigNum(this.HeroDamage, false);
        heroData.IsEvolve = this.IsEvolve;
        // Runs last, after skills, damage and the evolve flag have been restored.
        heroData.CheckHaveUnlockSkill();
    }

    public override List<T> GetListAll<T>()
    {
        List<t_HeroData> heroDataList = new List<t_HeroData>();
        foreach (HeroData heroData in PlayerHero.Instance.HeroList)
        {
            t_HeroData tmpData = new t_HeroData();
            tmpData.PlayerDataToLocal(heroData);

            heroDataList.Add(tmpData);
        }

        return heroDataList as List<T>;
    }

    public override void SetListAll<T>(List<T> lst)
    {
        List<t_HeroData> t_heroData = lst as List<t_HeroData>;
        // Appends, so heroes already in HeroList stay and loaded heroes are added after them.
        foreach (t_HeroData tmpData in t_heroData)
        {
            // A fresh HeroData per row. Its revive timer, skills and unlock check are set up in
            // LocalToPlayerData.
            HeroData heroData = new HeroData();
            tmpData.LocalToPlayerData(heroData);

            PlayerHero.Instance.HeroList.Add(heroData);
        }
    }
}

/// <summary>
/// Single-row table for player-wide values: name, gold, red hearts, diamonds, stage progress,
/// level, tap damage and sound switches.
/// </summary>
public class t_PlayerInfo : LocalBase
{

    /// <summary>
    /// Fields are named differently from the properties, and it is the f_ property names that
    /// become the XML element names.
    /// </summary>
    private int _f_stageid;
    private string _f_redHeart;
    private string _f_diamond;
    private int _f_Level;
    private string _f_tapDamage;
    private int _f_curMonsterNum;
    private bool _f_isCanBoss;
    /// <summary>
    /// A missing element loads as false (XMLInStream.Content), that is, off.
    /// </summary>
    private bool _f_isfirst=false;
    private bool _f_isMusic=false;
    private bool _f_isSound=false;
    private string _f_coin = string.Empty;
    private string _f_name = string.Empty;

    public t_PlayerInfo()
    { }

    /// <summary>
    /// 角色名
    /// </summary>
    public string f_name
    {
        get { return _f_name; }
        set { _f_name = value; }
    }
    public string f_coin
    {
        get { return _f_coin; }
        set { _f_coin = value; }
    }
    public int f_stageid
    {
        get { return _f_stageid; }
        set { _f_stageid = value; }
    }
    public string f_redHeart
    {
        get { return _f_redHeart; }
        set { _f_redHeart = value; }
    }
    public string f_diamond
    {
        get { return _f_diamond; }
        set { _f_diamond = value; }
    }
    public int f_level
    {
        get { return _f_Level; }
        set { _f_Level = value; }
    }
    public string f_TapDamage
    {
        get { return _f_tapDamage; }
        set { _f_tapDamage = value; }
    }

    public int f_curMonsterNum
    {
        get { return _f_curMonsterNum; }
        set { _f_curMonsterNum = value; }
    }
    public bool f_isCanBoss
    {
        get{return _f_isCanBoss;}
        set{_f_isCanBoss=value;}
    }

    public bool f_isfirst
    {
        get { return _f_isfirst; }
        set { _f_isfirst = value; }
    }

    public bool f_isMusic
    {
        get { return _f_isMusic; }
        set { _f_isMusic = value; }
    }

    public bool f_isSound
    {
        get { return _f_isSound; }
        set { _f_isSound = value; }
    }


    /// <summary>
    /// 各种数据转换
    /// </summary>
    public void PlayerDataToLocal() {
        // Takes no argument: the values come straight from the PlayerData, PlayerStage and
        // PlayerSound singletons.
        this.f_name = PlayerData.Instance.PlayerName;
        this.f_coin = BigMathTool.BigNumToString(PlayerData.Instance.PlayerGold);
        this.f_stageid = PlayerStage.Instance.CurGate;
        this.f_redHeart = BigMathTool.BigNumToString(PlayerData.Instance.RedHeart);
        this.f_diamond = BigMathTool.BigNumToString(PlayerData.Instance.PlayerDiamond);
        this.f_level = (int)PlayerData.Instance.PlayerLevel;
        this.f_TapDamage = BigMathTool.BigNumToString(PlayerData.Instance.BaseTapDamage);
        this.f_curMonsterNum = PlayerStage.Instance.GateMonsterNum;
        this.f_isCanBoss = PlayerStage.Instance.isCanBoss;
        this.f_isfirst = PlayerData.Instance.IsFrist;
        this.f_isMusic = PlayerSound.Instance.IsMusic;
        this.f_isSound = PlayerSound.Instance.IsSound;
    }

    /// <summary>
    /// Pushes every field back to the singletons. Gold, red hearts, diamonds and tap damage are
    /// parsed from big-number text, and the level is cast to uint.
    /// </summary>
    public void LocalToPlayerData() {

        PlayerData.Instance.PlayerName = this.f_name;

        PlayerData.Instance.PlayerGold = BigMathTool.StringToBigNum(this.f_coin, false);

        PlayerStage.Instance.CurGate = this.f_stageid;

        PlayerData.Instance.RedHeart = BigMathTool.StringToBigNum(this.f_redHeart, false);

        PlayerData.Instance.PlayerDiamond = BigMathTool.StringToBigNum(this.f_diamond, false);

        PlayerData.Instance.PlayerLevel = (uint)this.f_level;

        PlayerData.Instance.BaseTapDamage = BigMathTool.StringToBigNum(this.f_TapDamage, false);

        PlayerStage.Instance.GateMonsterNum = this.f_curMonsterNum;

        PlayerStage.Instance.isCanBoss = this.f_isCanBoss;

        PlayerData.Instance.IsFrist = this.f_isfirst;

        PlayerSound.Instance.IsMusic = this.f_isMusic;
        PlayerSound.Instance.IsSound = this.f_isSound;

        return;
    }

    public override List<T> GetListAll<T>()
    {
        // Always exactly one row, built from the current singletons.
        List<t_PlayerInfo> t_PlayerList = new List<t_PlayerInfo>();
        
        t_PlayerInfo t_PlayerData = new t_PlayerInfo();
        t_PlayerData.PlayerDataToLocal();
        t_PlayerList.Add(t_PlayerData);

        return t_PlayerList as List<T>;
    }

    public override void SetListAll<T>(List<T> lst)
    {
        List<t_PlayerInfo> t_PlayerList = lst as List<t_PlayerInfo>;
        // Only the first row is used, so an empty list, from a file without Item elements, makes
        // this indexer throw.
        t_PlayerInfo t_PlayerData = t_PlayerList[0];
        t_PlayerData.LocalToPlayerData();
    }
}

/// <summary>
/// Saves each player skill's level, timers and unlock flag. Loading overwrites PlayerData.Skills
/// entries by position.
/// </summary>
public class t_PlayerSkills : LocalBase
{
    private int skillId;
    private int skillLevel;
    private int cdTime;
    private int durationTime;
    private bool isUnlock;

    public t_PlayerSkills()
    { }

    public int SkillId
    {
        get { return skillId; }
        set { skillId = value; }
    }

    public int SkillLevel
    {
        get { return skillLevel; }
        set { skillLevel = value; }
    }

    public int CdTime
    {
        get { return cdTime; }
        set { cdTime = value; }
    }

    public int DurationTime
    {
        get { return durationTime; }
        set { durationTime = value; }
    }

    public bool IsUnlock
    {
        get { return isUnlock; }
        set { isUnlock = value; }
    }
    

    public void PlayerDataToLocal(SkillData skillData)
    {
        this.SkillId = (int)skillData.SkillId;
        this.SkillLevel = (int)skillData.SkillLevel;
        this.CdTime = (int)skillData.CdTime;
        this.DurationTime = (int)skillData.durationTime;
        this.IsUnlock = skillData.isUnlock;
    }

    /// <summary>
    /// Writes into an existing SkillData taken by index from PlayerData.Skills.
    /// </summary>
    public void LocalToPlayerData(SkillData skillData)
    {
        skillData.SkillId = (uint)this.SkillId;
        skillData.SkillLevel = (uint)this.SkillLevel;
        // Only the cooldown absorbs offline time, stopping at zero as for the fairy table;
        // durationTime is copied as saved.
        skillData.CdTime = (this.CdTime - BSingleton<OfflineTime>.Instance.offlineTime) < 0 ? 0 : (this.CdTime - BSingleton<OfflineTime>.Instance.offlineTime);
        skillData.durationTime = this.DurationTime;
        skillData.isUnlock = this.IsUnlock;
    }

    public override List<T> GetListAll<T>()
    {
        List<t_PlayerSkills> t_playerSkillsList = new List<t_PlayerSkills>();
        foreach (SkillData skillData in PlayerData.Instance.Skills)
        {
            t_PlayerSkills tmpData = new t_PlayerSkills();
            tmpData.PlayerDataToLocal(skillData);
            t_playerSkillsList.Add(tmpData);
        }

        return t_playerSkillsList as List<T>;
    }

    public override void SetListAll<T>(List<T> lst)
    {
        List<t_PlayerSkills> t_skillsDataList = lst as List<t_PlayerSkills>;
        int index = 0;
        foreach (t_PlayerSkills tmpData in t_skillsDataList)
        {
            // The live Skills list must already hold at least as many entries as there are saved
            // rows, in saving order.
            SkillData skillData = PlayerData.Instance.Skills[index];
            tmpData.LocalToPlayerData(skillData);
            index++;
        }
    }
}

/// <summary>
/// Single-row table of lifetime counters, each a big number stored as text.
/// </summary>
public class t_StatisticsData : LocalBase
{
    private string monsterKill = string.Empty;
    private string reachStage;
    private string collectGold = string.Empty;
    private string collectRelics;
    private string ownArtifacts;
    private string heroDPS;
    private string bossKill;
    private string tapCount;
    private string prestigeCount;
    private string heroLevelUp;
    private string chestsOpened;
    private string fairyCount;
    private string jumpAttackCount;
    private string criticalAttackCount;

    public t_StatisticsData()
    { }

    public string MonsterKill
    {
        get { return monsterKill; }
        set { monsterKill = value; }
    }

    public string CollectGold
    {
        get { return collectGold; }
        set { collectGold = value; }
    }

    public string ReachStage
    {
        get { return reachStage; }
        set { reachStage = value; }
    }

    public string CollectRelics
    {
        get { return collectRelics; }
        set { collectRelics = value; }
    }

    public string OwnArtifacts
    {
        get { return ownArtifacts; }
        set { ownArtifacts = value; }
    }

    public string HeroDPS
    {
        get { return heroDPS; }
        set { heroDPS = value; }
    }

    public string BossKill
    {
        get { return bossKill; }
        set { bossKill = value; }
    }

    public string TapCount
    {
        get { return tapCount; }
        set { tapCount = value; }
    }

    public string PrestigeCount
    {
        get { return prestigeCount; }
        set { prestigeCount = value; }
    }

    public string HeroLevelUp
    {
        get { return heroLevelUp; }
        set { heroLevelUp = value; }
    }

    public string ChestsOpened
    {
        get { return chestsOpened; }
        set { chestsOpened = value; }
    }

    public string FairyCount
    {
        get { return fairyCount; }
        set { fairyCount = value; }
    }

    public string JumpAttackCount
    {
        get { return jumpAttackCount; }
        set { jumpAttackCount = value; }
    }

    public string CriticalAttackCount
    {
        get { return criticalAttackCount; }
        set { criticalAttackCount = value; }
    }

    public void PlayerDataToLocal()
    {
        // Each counter goes through BigMathTool.BigNumToString. Elements are written in
        // GetProperties order, not in the order of these lines.
        this.MonsterKill = BigMathTool.BigNumToString(PlayerAchievement.Instance.StatisticsData.MonsterKill);
        this.BossKill = BigMathTool.BigNumToString(PlayerAchievement.Instance.StatisticsData.BossKill);
        this.ChestsOpened = BigMathTool.BigNumToString(PlayerAchievement.Instance.StatisticsData.ChestsOpened);
        this.CollectGold = BigMathTool.BigNumToString(PlayerAchievement.Instance.StatisticsData.CollectGold);
        this.CollectRelics = BigMathTool.BigNumToString(PlayerAchievement.Instance.StatisticsData.CollectRelics);
        this.CriticalAttackCount = BigMathTool.BigNumToString(PlayerAchievement.Instance.StatisticsData.CriticalAttackCount);
        this.FairyCount = BigMathTool.BigNumToString(PlayerAchievement.Instance.StatisticsData.FairyCount);
        this.HeroDPS = BigMathTool.BigNumToString(PlayerAchievement.Instance.StatisticsData.HeroDPS);
        this.HeroLevelUp = BigMathTool.BigNumToString(PlayerAchievement.Instance.StatisticsData.HeroLevelUp);
        this.JumpAttackCount = BigMathTool.BigNumToString(PlayerAchievement.Instance.StatisticsData.JumpAttackCount);
        this.OwnArtifacts = BigMathTool.BigNumToString(PlayerAchievement.Instance.StatisticsData.OwnArtifacts);
        this.PrestigeCount = BigMathTool.BigNumToString(PlayerAchievement.Instance.StatisticsData.PrestigeCount);
        this.ReachStage = BigMathTool.BigNumToString(PlayerAchievement.Instance.StatisticsData.ReachStage);
        this.TapCount = BigMathTool.BigNumToString(PlayerAchievement.Instance.StatisticsData.TapCount);
    }

    /// <summary>
    /// Builds the same one-row list that GetListAll returns, typed as List&lt;t_StatisticsData&gt;.
    /// </summary>
    List<t_StatisticsData> GetPlayerInfo()
    {
        List<t_StatisticsData> t_PlayerList = new List<t_StatisticsData>();

        t_StatisticsData t_PlayerData = new t_StatisticsData();
        t_PlayerData.PlayerDataToLocal();
        t_PlayerList.Add(t_PlayerData);

        return t_PlayerList;
    }


    public override List<T> GetListAll<T>()
    {
        List<t_StatisticsData> t_PlayerList = new List<t_StatisticsData>();

        t_StatisticsData t_PlayerData = new t_StatisticsData();
        // A single row built fresh from PlayerAchievement.Instance.StatisticsData on every save.
        t_PlayerData.PlayerDataToLocal();
        t_PlayerList.Add(t_PlayerData);

        return t_PlayerList as List<T>;
    }

    public override void SetListAll<T>(List<T> lst)
    {
        List<t_StatisticsData> t_PlayerList = lst as List<t_StatisticsData>;
        // Uses row zero only, so a file with no Item element makes this throw.
        t_StatisticsData t_PlayerData = t_PlayerList[0];

        // StatisticsData.LocalToPlayerData receives the whole row and turns its text back into
        // counters.
        PlayerAchievement.Instance.StatisticsData.LocalToPlayerData(t_PlayerData);
    }
}

/// <summary>
/// Saves each weapon's owning hero id, weapon id and level. Loading overwrites HeroWeaponList
/// entries by position.
/// </summary>
public class t_WeaponData : LocalBase
{
    private int heroId;
    private int level;
    private int weaponId;

    public t_WeaponData()
    { }

    public int HeroId
    {
        get { return heroId; }
        set { heroId = value; }
    }

    public int Level
    {
        get { return level; }
        set { level = value; }
    }

    public int WeaponId
    {
        get { return weaponId; }
        set { weaponId = value; }
    }


    public void PlayerDataToLocal(WeaponData weaponData)
    {
        this.HeroId = (int)weaponData.HeroId;
        this.Level = weaponData.Level;
        this.WeaponId = (int)weaponData.WeaponId;
    }



    public void LocalToPlayerData(WeaponData weaponData)
    {
        weaponData.HeroId = (uint)this.HeroId;
        weaponData.WeaponId = (uint)this.WeaponId;
        // Level is int on both sides, so only the two ids go through the uint cast.
        weaponData.Level = this.Level;
    }

    public override List<T> GetListAll<T>()
    {
        List<t_WeaponData> weaponDataList = new List<t_WeaponData>();
        // Rows follow HeroWeaponList order so that the index-based load lines up.
        foreach (WeaponData weaponData in PlayerHero.Instance.HeroWeaponList)
        {
            t_WeaponData tmpData = new t_WeaponData();
            tmpData.PlayerDataToLocal(weaponData);

            weaponDataList.Add(tmpData);
        }

        return weaponDataList as List<T>;
    }

    public override void SetListAll<T>(List<T> lst)
    {
        List<t_WeaponData> t_weaponData = lst as List<t_WeaponData>;
        int index = 0;
        foreach (t_WeaponData tmpData in t_weaponData)
        {
            // HeroWeaponList must already hold an entry for every saved row, matched by index.
            WeaponData weaponData = PlayerHero.Instance.HeroWeaponList[index];
            tmpData.LocalToPlayerData(weaponData);
            index++;
        }
    }
}
