/*
 * A keyed manager of StageConfig rows, looked up by their uint f_Id.
 */
using UnityEngine;

internal class StageConfigMgr : CCfg1KeyMgrTemplate<StageConfigMgr, uint, StageConfig> {

}
