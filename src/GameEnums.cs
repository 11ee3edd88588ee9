/// <summary>
/// How many coins one gold drop shows (see NGUI_Main.GoldDrop).
/// </summary>
public enum GoldDropNumType
{
    None,
    Critical,
    DiamondToGold,
    OfflineGold,
}

/// <summary>
/// What a dropped coin credits.
/// </summary>
public enum DropType
{
    Gold,
    Diamond,
}

/// <summary>
/// Names equal the FairyConfig Type strings (compared case-sensitively and used as language ids).
/// </summary>
public enum FairyType
{
    FairyGold,
    FairyDiamond,
    FairyDiamondPlus,
    Goldrock,
    GuardianShield,
    BonusCash,
    HalfMonsterHP,
    PowerOfHolding,
}

/// <summary>
/// Names equal the AchievementConfig Type strings (also language ids).
/// </summary>
public enum AchievementType
{
    MonsterKill,
    CollectGold,
    ReachStage,
    CollectRelics,
    OwnArtifacts,
    HeroDPS,
    BossKill,
    TapCount,
    PrestigeCount,
    HeroLevelUp,
    ChestsOpened,
    FairyCount,
    JumpAttackCount,
    CriticalAttackCount,
}

/// <summary>
/// Names are the sound prefab names under Sound/.
/// </summary>
public enum SoundType
{
    BackMusic,
    CloneAttackSound,
    HitSound,
    ClickSound,
}

/// <summary>
/// Names are the effect prefab names under Effect/.
/// </summary>
public enum EffectType
{
    TapDamage,
    HeroAttackSpeed,
    CloneAttack,
    IncreaseTapDamage,
    CriticalChance,
    MonsterGold,
    BossFail,
    BossEnter,
    MinBoss,
    FatalAttack,
    BonusCash,
    HalfMonsterHP,
    PowerOfHolding,
    GuardianShield,
    AttackEffect,
    MonsterEnter,
    TapEffect,
}

/// <summary>
/// Values equal the ActiveSkillConfig SkillType numbers.
/// </summary>
public enum SkillType
{
    FatalAttackType = 101,
    CloneAttackType = 102,
    CriticalChanceType = 103,
    HeroAttackSpeedType = 104,
    IncreaseTapDamageType = 105,
    MonsterGoldType = 106,
}

/// <summary>
/// Skill effects checked by the stage; AddMoneyMultiple is the gold skill (SkillType 106).
/// </summary>
public enum SceneSkillEffect
{
    AddMoneyMultiple = 106,
}

/// <summary>
/// Values equal the ArtifactConfig BonusType numbers of these effects.
/// </summary>
public enum ArtifactEffect
{
    GoldAdd = 1,
    AllGoldAdd = 2,
    BossHpAdd = 3,
    BossTimeAdd = 5,
    ChestGoldAdd = 18,
    GoldChanceAdd = 19,
    Gold10xMultiple = 21,
    BossGoldAdd = 25,
    MonsterTotalAdd = 26,
    BigGoldChanceAdd = 27,
}

/// <summary>
/// ArtifactConfig BonusType of the bonus on every artifact's damage.
/// </summary>
public enum ArtifactEffectType
{
    EFFECT_DAMAGE_B = 30,
}

/// <summary>
/// PlayerMatch.MatchState value while the player is signed up for a running match.
/// </summary>
public enum MatchState
{
    Sign = 2,
}

/// <summary>
/// PlayerMatch.MatchState values: 0 no match, 1 sign-up open, 2 in a match (3 = reward ready).
/// </summary>
public enum MatchBtnState
{
    Match = 0,
    SignUp = 1,
    MatchAgain = 2,
}
