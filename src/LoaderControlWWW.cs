using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs WWW requests as coroutines on a host MonoBehaviour and keeps each finished request by its
/// full path until Dispose frees it.
/// </summary>
public class LoaderControlWWW : BSingleton<LoaderControlWWW>
{
    private MonoBehaviour mono;
    private Dictionary<string, WWW> wwwDic = new Dictionary<string, WWW>();

    /// <summary>
    /// The MonoBehaviour that runs the coroutines; it must be set before the first load.
    /// </summary>
    public void SetMono(MonoBehaviour host)
    {
        mono = host;
    }

    /// <summary>
    /// Starts a request for fullPath and calls back with it once it is done.
    /// </summary>
    public void Load(string fullPath, Action<WWW> callBack)
    {
        mono.StartCoroutine(LoadWWW(fullPath, callBack));
    }

    private IEnumerator LoadWWW(string fullPath, Action<WWW> callBack)
    {
        WWW www = new WWW(fullPath);
        yield return www;
        wwwDic[fullPath] = www;
        if (callBack != null)
            callBack(www);
    }

    /// <summary>
    /// Frees the request loaded from that path; an unknown path is ignored.
    /// </summary>
    public void Dispose(string fullPath)
    {
        WWW www;
        if (!wwwDic.TryGetValue(fullPath, out www))
            return;
        wwwDic.Remove(fullPath);
        www.Dispose();
    }
}
