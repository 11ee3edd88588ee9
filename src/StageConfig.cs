/*
 * Holds one stage row read from a TabFile: the id, a scene name, a final boss and five monster
 * entries. ReadItem copies each column named by its _KEY_ constant into the matching property.
 * GetKey1 returns f_Id so that StageConfigMgr can look stages up by it.
 */
using UnityEngine;

internal class StageConfig : ITabItem, ITabItemWith1Key<uint> {
    public uint GetKey1() { return f_Id; }

    public static readonly string _KEY_f_Id = "f_Id";
    public static readonly string _KEY_f_SceneName = "f_SceneName";
    public static readonly string _KEY_f_FinalBoss = "f_FinalBoss";
    public static readonly string _KEY_f_Monster1 = "f_Monster1";
    public static readonly string _KEY_f_Monster2 = "f_Monster2";
    public static readonly string _KEY_f_Monster3 = "f_Monster3";
    public static readonly string _KEY_f_Monster4 = "f_Monster4";
    public static readonly string _KEY_f_Monster5 = "f_Monster5";

    public uint f_Id { get; private set; }
    public string f_SceneName { get; private set; }
    public string f_FinalBoss { get; private set; }
    public string f_Monster1 { get; private set; }
    public string f_Monster2 { get; private set; }
    public string f_Monster3 { get; private set; }
    public string f_Monster4 { get; private set; }
    public string f_Monster5 { get; private set; }

    /// <summary>
    /// Reads the eight columns and always returns true, so no row is rejected here. Only f_Id is
    /// parsed as uint; the scene, boss and monster columns stay raw strings for callers to
    /// interpret.
    /// </summary>
    public bool ReadItem(TabFile tf) {
        f_Id = tf.Get<uint>(StageConfig._KEY_f_Id);
        f_SceneName = tf.Get<string>(StageConfig._KEY_f_SceneName);
        f_FinalBoss = tf.Get<string>(StageConfig._KEY_f_FinalBoss);
        f_Monster1 = tf.Get<string>(StageConfig._KEY_f_Monster1);
        f_Monster2 = tf.Get<string>(StageConfig._KEY_f_Monster2);
        f_Monster3 = tf.Get<string>(StageConfig._KEY_f_Monster3);
        f_Monster4 = tf.Get<string>(StageConfig._KEY_f_Monster4);
        f_Monster5 = tf.Get<string>(StageConfig._KEY_f_Monster5);
        return true;
    }
}
