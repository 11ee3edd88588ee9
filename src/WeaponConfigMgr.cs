/*
 * A keyed manager of WeaponConfig rows, looked up by their uint WeaponId.
 */
using UnityEngine;

internal class WeaponConfigMgr : CCfg1KeyMgrTemplate<WeaponConfigMgr, uint, WeaponConfig>
{

}
