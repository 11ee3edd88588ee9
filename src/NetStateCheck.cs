using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Connectivity to the game server: Start (from Main.Awake) asks the server's base URL
/// (Main.UrlPhpPath) every fCheckInterval seconds from a coroutine on Main, and bHasInterNet is
/// true while it answers. After each check the "has internet" actions run when it answered and
/// the "no internet" ones when it did not, so OfflineTime keeps the server's last login time
/// current while the game runs. OnPause holds the actions back (the leave time stays the pause
/// time) until the game registers them again on resume.
/// </summary>
public class NetStateCheck : BSingleton<NetStateCheck>
{
	/// <summary>
	/// Seconds OfflineTime waits before it reads bHasInterNet; the first check has answered by then.
	/// </summary>
	public float fPingTime = 1f;
	public float fCheckInterval = 5f;
	public bool bHasInterNet;

	private bool isPaused;
	private Action hasInternetActions;
	private Action noInternetActions;

	public void Start()
	{
		Main.Instance.StartCoroutine(IEnumeratorCheck());
	}

	public void OnPause()
	{
		isPaused = true;
	}

	/// <summary>
	/// Registering again (OfflineTime does so on every resume) keeps one copy.
	/// </summary>
	public void AddHasInternetAction(Action action)
	{
		hasInternetActions -= action;
		hasInternetActions += action;
		isPaused = false;
	}

	public void AddNoInternetAction(Action action)
	{
		noInternetActions -= action;
		noInternetActions += action;
		isPaused = false;
	}

	IEnumerator IEnumeratorCheck()
	{
		while (true)
		{
			WWW www = new WWW(Main.Instance.UrlPhpPath);
			yield return www;
			bHasInterNet = string.IsNullOrEmpty(www.error);
			Action actions = bHasInterNet ? hasInternetActions : noInternetActions;
			if (!isPaused && actions != null)
			{
				actions();
			}
			yield return new WaitForSeconds(fCheckInterval);
		}
	}
}
