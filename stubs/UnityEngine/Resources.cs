// Stand-in for UnityEngine's Resources (Unity 4 API), written for this project's host.
// Resources folder = env GAME_RESOURCES_PATH, else <AppContext.BaseDirectory>/Resources.
// <path>.txt -> TextAsset, <path>.view -> prefab GameObject, <path>.controller -> RuntimeAnimatorController;
// no file -> a blank placeholder of the asked type (TextAsset: null). Loaded assets are cached per path.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// With no file for the path, a GameObject or component request gets a new empty object here,
	/// unlike Unity, whose Resources.Load returns null for a missing asset.
	/// </summary>
	public static class Resources
	{
		private static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

		internal static string Folder
		{
			get
			{
				string env = Environment.GetEnvironmentVariable("GAME_RESOURCES_PATH");
				if (!string.IsNullOrEmpty(env))
					return env;
				return Path.Combine(AppContext.BaseDirectory, "Resources");
			}
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (path == null)
				return null;
			Type type = systemTypeInstance ?? typeof(Object);
			string basePath = Path.Combine(Folder, path);
			string assetName = Path.GetFileName(path);

			if (type.IsAssignableFrom(typeof(TextAsset)) && File.Exists(basePath + ".txt"))
			{
				return Cached(path + ".txt", () =>
				{
					TextAsset ta = new TextAsset();
					ta.name = assetName;
					ta.m_Text = File.ReadAllText(basePath + ".txt");
					return ta;
				});
			}
			bool wantsGameObject = type.IsAssignableFrom(typeof(GameObject)) || typeof(Component).IsAssignableFrom(type);
			if (wantsGameObject && File.Exists(basePath + ".view"))
			{
				GameObject prefab = (GameObject)Cached(path + ".view", () => ViewFile.Parse(basePath + ".view", assetName));
				return ReturnAs(prefab, type);
			}
			if (type.IsAssignableFrom(typeof(RuntimeAnimatorController)) && File.Exists(basePath + ".controller"))
			{
				return Cached(path + ".controller", () => ViewFile.ParseController(basePath + ".controller", assetName));
			}

			// Blank placeholders.
			if (type == typeof(TextAsset))
				return null;
			if (wantsGameObject)
			{
				GameObject blank = (GameObject)Cached(path + "|GameObject", () =>
				{
					GameObject go = new GameObject(assetName, true);
					go.m_AutoFill = true;
					return go;
				});
				return ReturnAs(blank, type);
			}
			if (type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null)
				return null;
			return Cached(path + "|" + type.FullName, () =>
			{
				Object o = (Object)Activator.CreateInstance(type);
				o.name = assetName;
				return o;
			});
		}

		private static Object ReturnAs(GameObject prefab, Type type)
		{
			if (typeof(Component).IsAssignableFrom(type))
			{
				Component c = prefab.GetComponent(type);
				// A prefab that lacks the asked component gets one added here, whereas Unity gives
				// null.
				if (ReferenceEquals(c, null) && !type.IsAbstract)
					c = prefab.AddComponent(type);
				return c;
			}
			return prefab;
		}

		private static Object Cached(string key, Func<Object> create)
		{
			Object o;
			if (s_Cache.TryGetValue(key, out o) && !ReferenceEquals(o, null) && !o.m_Destroyed)
				return o;
			o = create();
			s_Cache[key] = o;
			return o;
		}
	}
}
