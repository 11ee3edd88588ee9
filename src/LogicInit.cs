using UnityEngine;

//chushihua
public class LogicInit : BSingleton<LogicInit>{

	public bool isInit = false;
	
	/// <summary>
	/// Startup chain: offline time, then local data, then the main UI, with the loading picture
	/// advancing through 2, 3 and 4.
	/// </summary>
	public void Init()
	{
		UpdateLoadingPic(2);
		BSingleton<OfflineTime>.Instance.AddOfflineCompleteAction(OfflineComplete);
		BSingleton<OfflineTime>.Instance.Init();
	}
	
	void OfflineComplete()
	{
		// OfflineComplete runs again on every resume: local data loads only once, and later the
		// time away counts against the cooldowns and may offer the offline gold.
		if(isInit)
		{
			BSingleton<PlayerData>.Instance.UpdateSkillCdTime();
			BSingleton<PlayerData>.Instance.Ngui_Main.CheckOfflineTime();
			return;
		}
		UpdateLoadingPic(3);
		BSingleton<LocalDataMgr>.Instance.LoadDataComplete += InitNgui;
		BSingleton<LocalDataMgr>.Instance.LoadAllData();
		isInit = true;
	}
	
	void InitNgui()
	{
		UpdateLoadingPic(4);
		BSingleton<NGUIManager>.Instance.Add<NGUI_Main>("NGUI_Main");
		if(BSingleton<PlayerData>.Instance.IsFrist)
		{
			BSingleton<NGUIManager>.Instance.Add<NGUI_InputName>("NGUI_InputName");
		}

		GameObject.FindGameObjectWithTag("Loading").SetActive(false);
	}

	public void UpdateLoadingPic(int state)
	{
		GameObject.FindGameObjectWithTag("Load").GetComponent<UITexture>().mainTexture = (Texture)BSingleton<LoaderControlRes>.Instance.LoadingPicLoadByName("load_" + state);
	}
	
	void Update()
	{
	}
}
