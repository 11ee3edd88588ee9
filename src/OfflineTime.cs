/*
 * Works out how long the player was away and then runs the OfflineComplete callbacks. After
 * fPingTime seconds, when online it asks the server for the delta since the last leave and
 * subtracts the seconds played offline, which are kept in PlayerPrefs. When offline it adds this
 * session's running time to that stored value instead. Network listeners then keep the stored
 * value current: regaining a connection clears it and reports the login time to the server, and
 * losing the connection saves it again.
 */
using UnityEngine;
using System.Collections;
using System;

public class OfflineTime : BSingleton<OfflineTime> {
	
	/// <summary>
	/// Seconds played without a connection, loaded from PlayerPrefs under singlePlayKey.
	/// </summary>
	private float singleLoginValue = 0;
	string singlePlayKey = "singlePlayKey";
	public int offlineTime = 0;
	public Action OfflineComplete;
	
	public void Init()
	{
		Main.Instance.StartCoroutine(IEnumeratorFirstLogin(BSingleton<NetStateCheck>.Instance.fPingTime));
	}
	
	IEnumerator IEnumeratorFirstLogin(float delay)
	{
		yield return new WaitForSeconds(delay);
		if(PlayerPrefs.HasKey(singlePlayKey))
		{
			singleLoginValue = PlayerPrefs.GetFloat(singlePlayKey);
		}
		
		Log.Debug("IEnumeratorFirstLogin singleLoginValue: " + singleLoginValue);
		
		if(BSingleton<NetStateCheck>.Instance.bHasInterNet)
		{
			// The local offline counter is cleared when online, because the server delta supersedes
			// it.
			PlayerPrefs.SetFloat(singlePlayKey , 0f);
			GetLastLeaveDeltaTime(t=>
			                      {
				Debug.Log("离线奖励时间: " + (t - singleLoginValue) + " " + t);
				// For example, a server delta of 500 with 120 seconds played offline gives 380
				// seconds away.
				SetOfflineTime((int)(t - singleLoginValue));
				
				if(OfflineComplete != null)
				{
					OfflineComplete();
				}
				// The network listeners are registered after the callback, which a request that
				// returns no data also reaches, with a delta of 0.
				BSingleton<NetStateCheck>.Instance.AddHasInternetAction(HasInternet);
				BSingleton<NetStateCheck>.Instance.AddNoInternetAction(NoInternet);
			});
		}
		else
		{
			BSingleton<NetStateCheck>.Instance.AddHasInternetAction(HasInternet);
			BSingleton<NetStateCheck>.Instance.AddNoInternetAction(NoInternet);
			PlayerPrefs.SetFloat(singlePlayKey,singleLoginValue  + Time.realtimeSinceStartup);
			
			if(OfflineComplete != null)
			{
				OfflineComplete();
			}
		}
	}
	
	void SetOfflineTime(int time)
	{
		// The result is clamped to the range 0..MaxOfflineTime, so a negative delta, as when
		// offline play exceeds the server delta, becomes 0.
		if(time > Const.GetConstf(Const.MaxOfflineTime))
		{
			time = (int)Const.GetConstf(Const.MaxOfflineTime);
		}
		offlineTime = time;
		if (offlineTime < 0)
		{
			offlineTime = 0;
		}
	}
	
	public void AddOfflineCompleteAction(Action callBack)
	{
		OfflineComplete += callBack;
	}
	
	public void HasInternet()
	{
		singleLoginValue = 0;
		PlayerPrefs.SetFloat(singlePlayKey,0);
		UpdateLastLoginTime();
	}
	
	public void UpdateLastLoginTime()
	{
		BSingleton<LoaderControlWWW>.Instance.SetMono(Main.Instance);
		string act = "phpAction.php?act=UpdateLastLoginTime";
		WWWForm form = new WWWForm();
		form.AddField("f_uuid",SystemComData.GetUUID);
		form.AddField("f_name", BSingleton<PlayerData>.Instance.PlayerName);
		BSingleton<PhpLoader>.Instance.Load(act, form, (PhpData dat) =>
		{
			if(null == dat.phpData)
			{
				return;
			}
		});
	}
	
	public void GetLastLeaveDeltaTime(Action<int> callBack)
	{
		BSingleton<LoaderControlWWW>.Instance.SetMono(Main.Instance);
		string act = "phpAction.php?act=GetLastLeaveDeltaTime";
		WWWForm form = new WWWForm();
		form.AddField("f_uuid",SystemComData.GetUUID);
		form.AddField("f_name", BSingleton<PlayerData>.Instance.PlayerName);
		BSingleton<PhpLoader>.Instance.Load(act, form, (PhpData dat) =>
		{
			if(null == dat.phpData)
			{
				callBack(0);
				return;
			}
			Log.Debug("GetLastLeaveDeltaTime: " + dat.phpData.ToString());
			callBack((int)dat.phpData["delta"]);
			
		});
	}
	
	
	public void NoInternet()
	{
		// realtimeSinceStartup counts the whole run and singleLoginValue is not updated here, so
		// each save rewrites the total rather than adding to the previous save.
		Debug.Log(singleLoginValue + Time.realtimeSinceStartup);
		PlayerPrefs.SetFloat(singlePlayKey,singleLoginValue  + Time.realtimeSinceStartup);
	}
	
}
