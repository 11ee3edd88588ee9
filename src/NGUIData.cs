/*
 * Holds one panel's name, live instance, loaded bundle data and prefab, shared by loader and
 * manager.
 */
using UnityEngine;

public class NGUIData  {
	public string strName;
	public GameObject gameObject;
	public AssetBundleData assetBundleData;
	public Object prefab;

}
