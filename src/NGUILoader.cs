/*
 * Loads a panel's source asset by name from the NGUI/ folder, either at once from resources or
 * through an asset bundle, and then hands the filled NGUIData to a callback.
 */
using UnityEngine;
using System;

public enum PrefabLoadType
{
	NONE = 0x00,
	RESOURCES = 0x01,
	ASSETBUNDE = 0x02,
	WEBLOAD = 0x03,			//http of file system

}
public class NGUILoader :BSingleton<NGUILoader>
{
	public PrefabLoadType AssetType = PrefabLoadType.RESOURCES;
	private string strFolderPath = "NGUI/";
	public void LoadNGUI(NGUIData nguiData,Action<NGUIData> callBack)
	{
		switch (AssetType) 
		{
			case PrefabLoadType.RESOURCES:
			    nguiData.prefab = BSingleton<LoaderControlRes>.Instance.LoadByName(strFolderPath+nguiData.strName);
			    callBack(nguiData);
			    break;
			case PrefabLoadType.ASSETBUNDE:
			    string path = strFolderPath+nguiData.strName+".unity3d";
			    BSingleton<AssetBundleLoader>.Instance.Load(path,
				(data)=>
				{
							nguiData.assetBundleData = data;
							callBack(nguiData);
				});
				break;
		}

	}
	/// <summary>
	/// Items always load from NGUI/Item/ through resources, whatever AssetType is set to, and the
	/// callback runs before this method returns.
	/// </summary>
	public void LoadNGUIItem(string strName,Action<UnityEngine.Object> callBack)
	{
		UnityEngine.Object item = BSingleton<LoaderControlRes>.Instance.LoadByName(strFolderPath+"Item/"+strName);
		callBack(item);
	}
}
