using System;
using System.Collections;
using LitJson;
using UnityEngine;

/// <summary>
/// Posts a form to the PHP server (base path + act, e.g. "phpAction.php?act=GetMatchInfo") with
/// WWW from a coroutine on Main, and hands back the JSON reply as PhpData. A failed request, an
/// error reply or a body that is not JSON gives phpData == null. Never throws.
/// </summary>
public class PhpLoader : BSingleton<PhpLoader>
{
	private string strBasePath = string.Empty;

	/// <summary>
	/// The server's base URL (Main.UrlPhpPath); a missing "/" at the end is added.
	/// </summary>
	public void SetPath(string baseUrl)
	{
		strBasePath = baseUrl == null ? string.Empty : baseUrl.Trim();
		if (strBasePath.Length > 0 && !strBasePath.EndsWith("/"))
		{
			strBasePath += "/";
		}
		Log.Debug("PhpLoader path: " + strBasePath);
	}

	public string BasePath
	{
		get { return strBasePath; }
	}

	/// <summary>
	/// The callback runs once, in a later frame, with the reply. Only when there is no Main to run
	/// the coroutine does it run at once, with phpData == null.
	/// </summary>
	public void Load(string act, WWWForm form, Action<PhpData> callBack)
	{
		MonoBehaviour mono = Main.Instance;
		if (mono == null)
		{
			Log.Error("PhpLoader: no Main to run " + act);
			Answer(callBack, new PhpData());
			return;
		}
		mono.StartCoroutine(IEnumeratorLoad(act, form, callBack));
	}

	IEnumerator IEnumeratorLoad(string act, WWWForm form, Action<PhpData> callBack)
	{
		PhpData data = new PhpData();
		WWW www = null;
		if (strBasePath.Length == 0)
		{
			Log.Debug("PhpLoader: no server path, " + act + " not sent");
		}
		else
		{
			try
			{
				www = form != null ? new WWW(strBasePath + act, form) : new WWW(strBasePath + act);
			}
			catch (Exception e)
			{
				Log.Error("PhpLoader " + act + ": " + e.Message);
			}
		}
		if (www != null)
		{
			yield return www;
			data.phpData = Parse(act, www);
		}
		else
		{
			// The answer still comes in a later frame, as a sent request's would.
			yield return null;
		}
		Answer(callBack, data);
	}

	private JsonData Parse(string act, WWW www)
	{
		try
		{
			if (!string.IsNullOrEmpty(www.error))
			{
				Log.Debug("PhpLoader " + act + " failed: " + www.error);
				return null;
			}
			string text = www.text;
			if (string.IsNullOrEmpty(text))
			{
				return null;
			}
			return JsonMapper.ToObject(text);
		}
		catch (Exception e)
		{
			Log.Error("PhpLoader " + act + " bad reply: " + e.Message);
			return null;
		}
	}

	private void Answer(Action<PhpData> callBack, PhpData data)
	{
		if (callBack == null)
		{
			return;
		}
		try
		{
			callBack(data);
		}
		catch (Exception e)
		{
			Log.Error("PhpLoader callback: " + e);
		}
	}
}
