using System;
using System.Collections;
using LitJson;
using UnityEngine;

/// <summary>
/// Posts a form to the PHP server (base path + act, e.g. "phpAction.php?act=GetMatchInfo") with
/// WWW from a coroutine on Main, and hands the JSON reply back as PhpData in a later frame; a
/// failed request gives phpData == null.
/// </summary>
public class PhpLoader : BSingleton<PhpLoader>
{
	private string strBasePath;

	public void SetPath(string baseUrl)
	{
		strBasePath = baseUrl;
		Log.Debug("PhpLoader path: " + strBasePath);
	}

	public void Load(string act, WWWForm form, Action<PhpData> callBack)
	{
		Main.Instance.StartCoroutine(IEnumeratorLoad(act, form, callBack));
	}

	IEnumerator IEnumeratorLoad(string act, WWWForm form, Action<PhpData> callBack)
	{
		WWW www = new WWW(strBasePath + act, form);
		yield return www;
		PhpData data = new PhpData();
		if (string.IsNullOrEmpty(www.error))
		{
			data.phpData = JsonMapper.ToObject(www.text);
		}
		else
		{
			Log.Debug("PhpLoader " + act + " failed: " + www.error);
		}
		if (callBack != null)
		{
			callBack(data);
		}
	}
}
