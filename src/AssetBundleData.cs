using UnityEngine;

/// <summary>
/// A finished bundle request and the full path it was loaded from (the key for
/// LoaderControlWWW.Dispose).
/// </summary>
public class AssetBundleData
{
    public WWW www;
    public string strDataFullPath;
}
