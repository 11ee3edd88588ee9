using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Device data sent to the server.
/// </summary>
public static class SystemComData
{
	/// <summary>
	/// This device's id ("f_uuid"): made once and kept in uuid.txt under
	/// Application.persistentDataPath, so it stays the same across runs.
	/// </summary>
	public static string GetUUID
	{
		get
		{
			string path = Path.Combine(Application.persistentDataPath, "uuid.txt");
			if (!File.Exists(path))
			{
				File.WriteAllText(path, Guid.NewGuid().ToString("N"));
			}
			return File.ReadAllText(path);
		}
	}
}
