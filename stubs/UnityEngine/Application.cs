// Stand-in for UnityEngine's Application, PlayerPrefs, Screen, SleepTimeout, RuntimePlatform and
// Debug (Unity 4 API), written for this project's host.
// persistentDataPath = env GAME_DATA_PATH, else <AppContext.BaseDirectory>/PersistentData.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
	}

	public static class Application
	{
		public static string persistentDataPath
		{
			get
			{
				string env = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				string path = !string.IsNullOrEmpty(env) ? env : Path.Combine(AppContext.BaseDirectory, "PersistentData");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		/// <summary>
		/// Only ever reports a player value chosen from the host's operating system, so editor,
		/// iPhone and Android values never come back, whereas Unity reports the platform the game
		/// actually runs on.
		/// </summary>
		public static RuntimePlatform platform
		{
			get
			{
				if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
					return RuntimePlatform.WindowsPlayer;
				if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
					return RuntimePlatform.OSXPlayer;
				return RuntimePlatform.LinuxPlayer;
			}
		}

		// OnApplicationQuit runs (Engine.Quit) and Engine.HasQuit is set; the host ends the loop.
		public static void Quit()
		{
			Engine.Quit();
		}
	}

	// Kept in one file, PlayerPrefs.txt under persistentDataPath, written on every change.
	public static class PlayerPrefs
	{
		private static Dictionary<string, string> s_Values;

		private static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
		}

		private static Dictionary<string, string> Values
		{
			get
			{
				if (s_Values == null)
				{
					s_Values = new Dictionary<string, string>();
					string file = FilePath;
					if (File.Exists(file))
					{
						foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0)
								s_Values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
						}
					}
				}
				return s_Values;
			}
		}

		private static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		private static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					char n = s[++i];
					sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
				}
				else
				{
					sb.Append(c);
				}
			}
			return sb.ToString();
		}

		public static void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, string> kv in Values)
				sb.Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value)).Append('\n');
			string file = FilePath;
			string tmp = file + ".tmp";
			File.WriteAllText(tmp, sb.ToString(), new UTF8Encoding(false));
			File.Move(tmp, file, true);
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			string s;
			float f;
			if (Values.TryGetValue(key, out s) && float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
				return f;
			return defaultValue;
		}

		public static void SetFloat(string key, float value)
		{
			Values[key] = value.ToString("R", CultureInfo.InvariantCulture);
			Save();
		}

		public static string GetString(string key, string defaultValue = "")
		{
			string s;
			return Values.TryGetValue(key, out s) ? s : defaultValue;
		}

	}

	public static class Screen
	{
		private static int s_SleepTimeout = SleepTimeout.SystemSetting;

		/// <summary>
		/// Fixed portrait size of 720 by 1280 whatever the host, where Unity reports the current
		/// screen or window resolution.
		/// </summary>
		public static int width
		{
			get { return 720; }
		}

		public static int height
		{
			get { return 1280; }
		}

		/// <summary>
		/// Only stored; unlike Unity, setting it changes nothing on any device.
		/// </summary>
		public static int sleepTimeout
		{
			get { return s_SleepTimeout; }
			set { s_SleepTimeout = value; }
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	// Messages go to standard error, as Unity's console.
	public static class Debug
	{
		public static void Log(object message)
		{
			Console.Error.WriteLine("Log: " + (message == null ? "Null" : message.ToString()));
		}
	}
}
