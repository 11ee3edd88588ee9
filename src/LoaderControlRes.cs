using UnityEngine;

/// <summary>
/// Loads assets from Resources. LoadByName takes a full Resources path; every other loader takes
/// an asset name and adds the folder of its kind.
/// </summary>
public class LoaderControlRes : BSingleton<LoaderControlRes>
{
    private const string strLoadingPicPath = "LoadingPic/";
    private const string strSoundPath = "Sound/";
    private const string strEffectPath = "Effect/";
    private const string strHeroPath = "Hero/";
    private const string strMonsterPath = "Monster/";
    private const string strStagePath = "Stage/";
    private const string strStageIconPath = "StageIcon/";
    private const string strHeroIconPath = "HeroIcon/";
    private const string strHeroSkillIconPath = "HeroSkillIcon/";
    private const string strSkillIconPath = "SkillIcon/";
    private const string strArtifactIconPath = "ArtifactIcon/";
    private const string strAchievementIconPath = "AchievementIcon/";
    private const string strDiamondIconPath = "DiamondIcon/";
    private const string strWeaponIconPath = "WeaponIcon/";

    /// <summary>
    /// Any asset by its full Resources path (config tables, panels, coins, animator controllers).
    /// </summary>
    public Object LoadByName(string path)
    {
        return Resources.Load(path);
    }

    /// <summary>
    /// Loading-screen picture (a Texture).
    /// </summary>
    public Object LoadingPicLoadByName(string name)
    {
        return Resources.Load(strLoadingPicPath + name, typeof(Texture));
    }

    /// <summary>
    /// Sound prefab (an object with an AudioSource), named after a SoundType.
    /// </summary>
    public Object SonudLoadByName(string name)
    {
        return Resources.Load(strSoundPath + name);
    }

    /// <summary>
    /// Effect prefab, named after an EffectType or an effect name.
    /// </summary>
    public Object EffectLoadByName(string name)
    {
        return Resources.Load(strEffectPath + name);
    }

    /// <summary>
    /// Hero model prefab by HeroConfig ModelId; may be null.
    /// </summary>
    public Object PerfabLoadByName(string name)
    {
        return Resources.Load(strHeroPath + name);
    }

    /// <summary>
    /// Monster sprite by monster id. The rect of the sprite it replaces is not needed here.
    /// </summary>
    public Sprite MonsterLoadByName(string monsterId, Rect rect)
    {
        return Resources.Load<Sprite>(strMonsterPath + monsterId);
    }

    public Texture StageLoadByName(string sceneName)
    {
        return LoadTexture(strStagePath + sceneName);
    }

    public Texture StageIconLoadByName(string name)
    {
        return LoadTexture(strStageIconPath + name);
    }

    public Texture HeroIconLoadByName(string heroId)
    {
        return LoadTexture(strHeroIconPath + heroId);
    }

    public Texture HeroSkillIconLoadByName(string icon)
    {
        return LoadTexture(strHeroSkillIconPath + icon);
    }

    public Texture SkillIconLoadByName(string icon)
    {
        return LoadTexture(strSkillIconPath + icon);
    }

    public Texture ArtifactIconLoadByName(string artifactId)
    {
        return LoadTexture(strArtifactIconPath + artifactId);
    }

    public Texture AchievementIconLoadByName(string name)
    {
        return LoadTexture(strAchievementIconPath + name);
    }

    public Texture DiamondIconLoadByName(string icon)
    {
        return LoadTexture(strDiamondIconPath + icon);
    }

    public Texture WeaponIconLoadByName(string weaponId)
    {
        return LoadTexture(strWeaponIconPath + weaponId);
    }

    private Texture LoadTexture(string path)
    {
        return Resources.Load(path, typeof(Texture)) as Texture;
    }
}
