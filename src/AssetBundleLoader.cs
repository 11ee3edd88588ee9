using System;
using UnityEngine;

/// <summary>
/// Loads asset bundles from the persistent data folder through LoaderControlWWW and calls back
/// when the request is done.
/// </summary>
public class AssetBundleLoader : BSingleton<AssetBundleLoader>
{
    /// <summary>
    /// path is relative to Application.persistentDataPath, e.g. "NGUI/NGUI_Main.unity3d".
    /// </summary>
    public void Load(string path, Action<AssetBundleData> callBack)
    {
        string fullPath = "file://" + Application.persistentDataPath + "/" + path;
        BSingleton<LoaderControlWWW>.Instance.Load(fullPath, (www) =>
        {
            AssetBundleData data = new AssetBundleData();
            data.www = www;
            data.strDataFullPath = fullPath;
            if (callBack != null)
                callBack(data);
        });
    }
}
