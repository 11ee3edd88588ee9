/*
 * Holds one owned artifact's id and level and derives its stats from the matching ArtifactConfig
 * row on every read. DamageAdd scales the row's base by level and by an extra percent taken from
 * PlayerArtifact. EffectAdd is linear in level, and LevelUpCost follows a power curve.
 */
using UnityEngine;
using W3b.Sine;

public class ArtifactData 
{

    public uint ArtifactId;
    public uint ArtifactLevel;
    public BigNum TotalCost = 0;

    public BigNum DamageAdd
    {
        get
        {
            ArtifactConfig artifactConfig = BSingleton<ArtifactConfigMgr>.Instance.GetConfig(ArtifactId);
            float percent = DamageAddPercent();
            // Level 1 yields exactly the base times (1 + percent), and each further level adds the
            // base times the ArtifactDamageAdd constant.
            return BigMathTool.StringToBigNum((string)((artifactConfig.DamageAdd + (long)(ArtifactLevel - 1) * (Const.GetConst(Const.ArtifactDamageAdd) * artifactConfig.DamageAdd)) * (1f + percent)), true);

        }
    }

    private float DamageAddPercent()
    {
        return BSingleton<PlayerArtifact>.Instance.GetArtifactEffectByType((uint)ArtifactEffectType.EFFECT_DAMAGE_B);
    }


    public float EffectAdd
    {
        get
        {
            ArtifactConfig artifactConfig = BSingleton<ArtifactConfigMgr>.Instance.GetConfig(ArtifactId);
            return artifactConfig.EffectAdd * ArtifactLevel;
        }
    }

    public BigNum LevelUpCost
    {
        get
        {
            ArtifactConfig artifactConfig = BSingleton<ArtifactConfigMgr>.Instance.GetConfig(ArtifactId);
            // The power is computed in float before the conversion, and the result is rounded up.
            return BigMathTool.Ceiling(artifactConfig.CostCoEff * Mathf.Pow(ArtifactLevel + 1, artifactConfig.CostExpo));
        }
    }

}
