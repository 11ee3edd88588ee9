/*
 * Holds one weapon's id, owning hero id and level. It derives the damage bonus as level times the
 * BaseAdd from its WeaponConfig row; for example, level 5 with BaseAdd 0.1 gives 0.5.
 */
using UnityEngine;

public class WeaponData
{
    private uint weaponId;

    public uint WeaponId
    {
        get { return weaponId; }
        set { weaponId = value; }
    }


    private uint heroId;

    public uint HeroId
    {
        get { return heroId; }
        set { heroId = value; }
    }


    private int level;

    public int Level
    {
        get { return level; }
        // Values above WeaponMaxLevel are cut down to it, so with a maximum of 100 a value of 103
        // is stored as 100. Lower values, negative ones included, are stored as given.
        set
        {
            level = value;
            if (level > Const.GetConstInt(Const.WeaponMaxLevel))
            {
                level = Const.GetConstInt(Const.WeaponMaxLevel);
            }
        }
    }

    /// <summary>
    /// Adds the levels (up to WeaponMaxLevel), sets the bonus to the new level times BaseAdd, then
    /// tells PlayerHero to refresh.
    /// </summary>
    public void WeaponUpgrade(int level)
    {
        Level = Level + level;
        WeaponConfig config = WeaponConfigMgr.Instance.GetConfig(WeaponId);
        HeroDamageAdd = Level * config.BaseAdd;
        PlayerHero.Instance.UpdateAllWeaponLevel();
    }

    /// <summary>
    /// The value -1 marks a bonus not yet computed; the first get multiplies the stored level by
    /// BaseAdd and caches the result. Setting Level does not clear this cache, so the bonus changes
    /// only when WeaponUpgrade or the setter writes a new value.
    /// </summary>
    private float heroDamageAdd = -1;
    public float HeroDamageAdd
    {
        get
        {
            if (heroDamageAdd == -1)
            {
                WeaponConfig config = WeaponConfigMgr.Instance.GetConfig(WeaponId);
                heroDamageAdd = level*config.BaseAdd;
            }
            return heroDamageAdd;
        }
        set
        {
            heroDamageAdd = value;
        }
    }

    /// <summary>
    /// Defaults describe weapon 0 at level 0. The level passes through the clamping setter, and the
    /// bonus is left to be computed on first read.
    /// </summary>
    public WeaponData(uint weaponId = 0, uint heroId = 0, int level = 0)
    {
        WeaponId = weaponId;
        HeroId = heroId;
        Level = level;
        

    }

}
