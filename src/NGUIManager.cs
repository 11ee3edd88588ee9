/*
 * Keeps every open UI panel in a dictionary keyed by name and parents each new instance under the
 * UIRoot object. InitNGUI registers an empty NGUIData before asking NGUILoader for the asset, so
 * repeated requests for the same name reuse that entry. When the load finishes, the asset is
 * instantiated, reparented with its own local transform kept, and given the script T. Delete drops
 * the entry and destroys the instance, and a load that finishes after its entry was deleted only
 * disposes the bundle. strCurent names the panel that ReturnLast and DeteteCur act on.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class NGUIManager :BSingleton<NGUIManager>
{
    /// <summary>
    /// Looked up once by name when the constructor runs; panels are parented here, so a UIRoot
    /// object must exist by then.
    /// </summary>
    private GameObject root;
    private Dictionary<string,NGUIData> nguiDic = new Dictionary<string, NGUIData>();
    /// <summary>
    /// Name of the panel last added, activated or set; ReturnLast and DeteteCur read it.
    /// </summary>
    private string strCurent;
    public NGUIManager()
    {
        root = GameObject.Find("UIRoot");
    }
    public void Add<T>(string strName,Action<NGUIData> callBack) where T :MonoBehaviour
    {
            InitNGUI<T>(strName,callBack);
    }
    public void Add<T>(string strName)  where T :MonoBehaviour
    {
        	InitNGUI<T>(strName,null);
    }
    public void InitNGUI<T>(string strName,Action<NGUIData> callBack) where T :MonoBehaviour
    {
        // Set before the duplicate check, so re-adding an existing panel still makes it the
        // current one.
        strCurent = strName;
        if(nguiDic.ContainsKey(strName))
        {
                // An existing entry may still be loading a bundle, so its gameObject can be null
                // when callBack receives it.
                if(callBack!=null)
                {
                    callBack(nguiDic[strName]);
                }
                return;
        }
        NGUIData nguiData = new NGUIData();
        nguiData.strName = strName;
        // Registered before loading starts so that a Delete during an async bundle load removes
        // it, which the load callback then detects.
        nguiDic.Add(strName,nguiData);
        BSingleton<NGUILoader>.Instance.LoadNGUI(nguiData,
                (loadedData)=>
                    {
                        // Deleted while its bundle was loading: the bundle is let go, no panel made.
                        if(!nguiDic.ContainsValue(nguiData))
                        {
                            BSingleton<LoaderControlWWW>.Instance.Dispose(nguiData.assetBundleData.strDataFullPath);
                            return;
                        }
                        nguiData.gameObject = Instantiate(loadedData);
                        Vector3 localPos = nguiData.gameObject.transform.localPosition;
                        Vector3 localRot =  nguiData.gameObject.transform.localEulerAngles;
                        Vector3 localSca = nguiData.gameObject.transform.localScale;
                        // Assigning parent keeps the world transform, so the local values read
                        // above are written back to keep the prefab's own layout under root.
                        nguiData.gameObject.transform.parent = root.transform;
                        nguiData.gameObject.transform.localPosition = localPos;
                        nguiData.gameObject.transform.localEulerAngles = localRot;
                        nguiData.gameObject.transform.localScale = localSca;
                        nguiData.gameObject.AddComponent<T>();
                        
                        if(callBack!=null)
                        {
                            callBack(nguiData);
                        }
                    }
        );
    }
    /// <summary>
    /// Picks the source object by the loader's current AssetType; any other type falls back to
    /// data.prefab.
    /// </summary>
    private GameObject Instantiate(NGUIData data)
    {
        PrefabLoadType type =  BSingleton<NGUILoader>.Instance.AssetType;
        switch (type) {
            case PrefabLoadType.RESOURCES:            
                return UnityEngine.Object.Instantiate(data.prefab) as GameObject;
            case PrefabLoadType.ASSETBUNDE:
                return UnityEngine.Object.Instantiate(data.assetBundleData.www.assetBundle.mainAsset) as GameObject;
            
        }        
        return UnityEngine.Object.Instantiate(data.prefab) as GameObject;
    }
    public void Delete(string strName)
    {
            if(!nguiDic.ContainsKey(strName))
            {
              	return;
            }
            NGUIData nguiData = nguiDic[strName];
            nguiDic.Remove(strName);
            UnityEngine.Object.Destroy(nguiData.gameObject);
            // A bundle still loading has no data yet; its load callback drops it.
            if(BSingleton<NGUILoader>.Instance.AssetType == PrefabLoadType.ASSETBUNDE && nguiData.assetBundleData != null)
            {
                BSingleton<LoaderControlWWW>.Instance.Dispose(nguiData.assetBundleData.strDataFullPath);
                nguiData.assetBundleData = null;
            }
            nguiData.prefab = null;
    }
    public void SetActive(string strName,bool active)
    {
			if(!nguiDic.ContainsKey(strName))
			{
			     return;
			}
			if(active)
			{
                    strCurent = strName;
			}
			NGUIData nguiData = nguiDic[strName];
			// A panel whose bundle is still loading has no object yet.
			if(nguiData.gameObject != null)
			{
			     nguiData.gameObject.SetActive(active);
			}
    }
    /// <summary>
    /// Returns null when no panel of that name is registered.
    /// </summary>
    public T GetNGUIScript<T>(string strName) where T :MonoBehaviour
    {
      if(!nguiDic.ContainsKey(strName))
      {
            return null;
      }
      return nguiDic[strName].gameObject.GetComponent<T>();

    }
    public void SetCurrent(string str)
    {
        strCurent = str;
    }
    public void ReturnLast()
    {
            // Only panels whose script derives from NGUI_Base respond; otherwise the lookup gives
            // null and nothing happens.
            NGUI_Base curNgui = GetNGUIScript<NGUI_Base>(strCurent);
            if (curNgui == null)
            {
                    return;
            }
            curNgui.BackLastMenu();
    }
    /// <summary>
    /// Delete ignores names that are not registered, so calling this after the current panel was
    /// removed does nothing.
    /// </summary>
    public void DeteteCur()
    {
        Delete(strCurent);
    }
}
