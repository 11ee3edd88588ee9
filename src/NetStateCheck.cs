using System;
using System.Collections;
using System.Diagnostics;
using UnityEngine;

/// <summary>
/// Connectivity check against the game server: Start (from Main.Awake) asks the server's base URL
/// (Main.UrlPhpPath) at once and then every fCheckInterval seconds, from a coroutine on Main.
/// bHasInterNet is true while the server answers. After each check the registered actions run:
/// the "has internet" ones when the server answered, the "no internet" ones when it did not, so
/// OfflineTime's HasInternet keeps the server's last login time current while the game runs.
/// OnPause holds the actions back (the leave time must stay the pause time) until the game
/// registers its actions again on resume.
/// </summary>
public class NetStateCheck : BSingleton<NetStateCheck>
{
	/// <summary>
	/// Seconds OfflineTime waits before it reads bHasInterNet; the first check has its answer by
	/// then (reading bHasInterNet waits up to fProbeTimeout real seconds for a check in flight).
	/// </summary>
	public float fPingTime = 1f;
	/// <summary>Seconds between two checks.</summary>
	public float fCheckInterval = 5f;
	/// <summary>Real seconds that reading bHasInterNet may wait for a check still in flight.</summary>
	public float fProbeTimeout = 2f;

	private bool hasInterNet;
	private WWW probe;
	private bool isChecking;
	private bool isPaused;
	private Action hasInternetActions;
	private Action noInternetActions;

	/// <summary>
	/// Whether the server answered the last check. A check still in flight is waited for first
	/// (bounded by fProbeTimeout), so the value read is a finished check's.
	/// </summary>
	public bool bHasInterNet
	{
		get
		{
			WaitForProbe();
			return hasInterNet;
		}
		set
		{
			hasInterNet = value;
		}
	}

	public void Start()
	{
		if (isChecking)
		{
			return;
		}
		if (Main.Instance == null)
		{
			Log.Error("NetStateCheck: no Main to run the checks");
			return;
		}
		isChecking = true;
		Main.Instance.StartCoroutine(IEnumeratorCheck());
	}

	/// <summary>
	/// The game is paused: checks go on, but no action runs until actions are registered again.
	/// </summary>
	public void OnPause()
	{
		isPaused = true;
		Log.Debug("NetStateCheck OnPause");
	}

	public void AddHasInternetAction(Action action)
	{
		if (action == null)
		{
			return;
		}
		// Registering twice (OfflineTime does so on every resume) keeps one copy.
		hasInternetActions -= action;
		hasInternetActions += action;
		isPaused = false;
	}

	public void AddNoInternetAction(Action action)
	{
		if (action == null)
		{
			return;
		}
		noInternetActions -= action;
		noInternetActions += action;
		isPaused = false;
	}

	IEnumerator IEnumeratorCheck()
	{
		while (true)
		{
			StartProbe();
			if (probe != null)
			{
				yield return probe;
			}
			ReadProbe();
			if (!isPaused)
			{
				RunActions(hasInterNet ? hasInternetActions : noInternetActions);
			}
			yield return new WaitForSeconds(fCheckInterval);
		}
	}

	private void StartProbe()
	{
		probe = null;
		string url = Main.Instance != null ? Main.Instance.UrlPhpPath : null;
		if (string.IsNullOrEmpty(url))
		{
			hasInterNet = false;
			return;
		}
		try
		{
			probe = new WWW(url);
		}
		catch (Exception e)
		{
			Log.Error("NetStateCheck: " + e.Message);
			hasInterNet = false;
		}
	}

	private void ReadProbe()
	{
		if (probe == null)
		{
			return;
		}
		bool answered = false;
		try
		{
			answered = probe.isDone && string.IsNullOrEmpty(probe.error);
		}
		catch (Exception e)
		{
			Log.Error("NetStateCheck: " + e.Message);
		}
		if (answered != hasInterNet)
		{
			Log.Debug("NetStateCheck bHasInterNet: " + answered);
		}
		hasInterNet = answered;
		probe = null;
	}

	private void WaitForProbe()
	{
		if (probe == null)
		{
			return;
		}
		bool done = false;
		Stopwatch watch = Stopwatch.StartNew();
		try
		{
			while (!(done = probe.isDone) && watch.Elapsed.TotalSeconds < fProbeTimeout)
			{
				System.Threading.Thread.Sleep(1);
			}
		}
		catch (Exception e)
		{
			Log.Error("NetStateCheck: " + e.Message);
		}
		if (done)
		{
			ReadProbe();
		}
	}

	private void RunActions(Action actions)
	{
		if (actions == null)
		{
			return;
		}
		foreach (Delegate one in actions.GetInvocationList())
		{
			try
			{
				((Action)one)();
			}
			catch (Exception e)
			{
				Log.Error("NetStateCheck action: " + e);
			}
		}
	}
}
