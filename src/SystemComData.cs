using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Device data sent to the server. GetUUID is this device's id ("f_uuid"): made once and kept in
/// uuid.txt under Application.persistentDataPath, so it stays the same across runs on this
/// machine (a fresh data folder gives a new player).
/// </summary>
public static class SystemComData
{
	private const string UUIDFileName = "uuid.txt";
	private static string uuid;

	public static string GetUUID
	{
		get
		{
			if (string.IsNullOrEmpty(uuid))
			{
				uuid = LoadOrCreateUUID();
			}
			return uuid;
		}
	}

	private static string LoadOrCreateUUID()
	{
		string folder = Application.persistentDataPath;
		string path = Path.Combine(folder, UUIDFileName);
		try
		{
			if (File.Exists(path))
			{
				string saved = File.ReadAllText(path).Trim();
				if (saved.Length > 0)
				{
					return saved;
				}
			}
			string created = Guid.NewGuid().ToString("N");
			Directory.CreateDirectory(folder);
			File.WriteAllText(path, created);
			Log.Debug("SystemComData new uuid: " + created);
			return created;
		}
		catch (Exception e)
		{
			// Without a writable data folder the id is derived from the folder path, which is still
			// the same on every run on this machine.
			Log.Error("SystemComData cannot keep the uuid in " + path + ": " + e.Message);
			return DerivedUUID(Environment.MachineName + "|" + folder);
		}
	}

	private static string DerivedUUID(string text)
	{
		// FNV-1a, 64 bit: stable across runs (string.GetHashCode is not).
		ulong hash = 14695981039346656037UL;
		foreach (char c in text)
		{
			hash ^= c;
			hash *= 1099511628211UL;
		}
		return hash.ToString("x16");
	}
}
