/*
 * Plays background music and one-shot sound effects as prefab instances under the "SoundManage"
 * object. InitSound finds that parent, resets the effect cache and creates the music instance only
 * once. AddSoundOnce loads each effect resource once by its enum name and instantiates a new copy
 * per call. IsMusic and IsSound gate each kind.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerSound : BSingleton<PlayerSound>
{
    public bool IsMusic = true;
    public bool IsSound = true;
    GameObject backMusic;
    GameObject soundParent;
    Dictionary<string, Object> SoundDic;

    public void InitSound()
    {
        soundParent = GameObject.Find("SoundManage");
        // The cache is rebuilt on every InitSound call, even when the music already exists.
        SoundDic = new Dictionary<string, Object>();
        if (backMusic != null)
            return;
        Object obj = BSingleton<LoaderControlRes>.Instance.SonudLoadByName(SoundType.BackMusic.ToString());
        backMusic = Object.Instantiate(obj) as GameObject;
        backMusic.transform.parent = soundParent.transform;
        SetBackMusic(IsMusic);
    }
    public void AddSoundOnce(SoundType type)
    {
        if (!IsSound) return;
        string key = type.ToString();
        Object obj;
        if(SoundDic.ContainsKey(key))
        {
            obj = SoundDic[key];
        }
        else
        {
            obj = BSingleton<LoaderControlRes>.Instance.SonudLoadByName(key);
            SoundDic.Add(key, obj);
        }
        GameObject go = Object.Instantiate(obj) as GameObject;
        go.AddComponent<AttackEffectLogic>();
        go.transform.parent = soundParent.transform;
    }
    public void SetBackMusic(bool state)
    {
        if (backMusic == null) return;
        AudioSource source = backMusic.GetComponent<AudioSource>();
        if (source == null) return;
        // A request matching the current state returns early, and false pauses rather than stops,
        // so playing again resumes.
        if (source.isPlaying==state)
            return;
        if (state)
        {
            source.Play();
        }
        else
        {
            source.Pause();
        }
    }

}
