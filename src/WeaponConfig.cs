/*
 * Holds one weapon row from a TabFile. ReadItem fills WeaponId, HeroId and BaseAdd and always
 * returns true. GetKey1 returns WeaponId, the key WeaponData uses with WeaponConfigMgr to fetch
 * BaseAdd.
 */
using UnityEngine;

internal class WeaponConfig : ITabItem, ITabItemWith1Key<uint>
{
    public uint GetKey1() { return WeaponId; }

    public static readonly string _KEY_WeaponId = "WeaponId";
    public static readonly string _KEY_HeroId = "HeroId";
    public static readonly string _KEY_BaseAdd = "BaseAdd";

    public uint WeaponId { get; private set; }
    public uint HeroId { get; private set; }
    public float BaseAdd { get; private set; }

    public bool ReadItem(TabFile tf)
    {
        WeaponId = tf.Get<uint>(WeaponConfig._KEY_WeaponId);
        HeroId = tf.Get<uint>(WeaponConfig._KEY_HeroId);
        BaseAdd = tf.Get<float>(WeaponConfig._KEY_BaseAdd);
        return true;
    }
}
