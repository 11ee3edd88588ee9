// Stand-in for Unity's prefab and animator-controller assets, written for this project's host:
// reads the plain .view and .controller files (formats in README.md) into prefab
// GameObjects and RuntimeAnimatorControllers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	internal static class ViewFile
	{
		private const BindingFlags AllInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		private static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

		private struct Token
		{
			public string Text;
			public int Start;
			public int End;
		}

		private static List<Token> Tokenize(string line)
		{
			List<Token> list = new List<Token>();
			int i = 0;
			while (i < line.Length)
			{
				while (i < line.Length && char.IsWhiteSpace(line[i]))
					i++;
				if (i >= line.Length)
					break;
				int start = i;
				while (i < line.Length && !char.IsWhiteSpace(line[i]))
					i++;
				Token t;
				t.Text = line.Substring(start, i - start);
				t.Start = start;
				t.End = i;
				list.Add(t);
			}
			return list;
		}

		// Raw text from token `from` to token `to` inclusive (keeps inner spaces).
		private static string Span(string line, List<Token> toks, int from, int to)
		{
			if (from > to)
				return "";
			return line.Substring(toks[from].Start, toks[to].End - toks[from].Start);
		}

		private static void Warn(string file, int lineNo, string message)
		{
			Console.Error.WriteLine("Error: " + Path.GetFileName(file) + ":" + lineNo + ": " + message);
		}

		// ------------------------------------------------------------ .view

		public static GameObject Parse(string file, string name)
		{
			GameObject root = new GameObject(name, true);
			// Auto-fill makes Transform.Find on this prefab create any missing child path as empty
			// objects, unlike Unity, whose Transform.Find returns null for a child that is not
			// there.
			root.m_AutoFill = true;
			string[] lines = File.ReadAllLines(file);
			for (int n = 0; n < lines.Length; n++)
			{
				string line = lines[n].TrimEnd('\r');
				string trimmed = line.Trim();
				if (trimmed.Length == 0 || trimmed.StartsWith("#"))
					continue;
				try
				{
					ParseViewLine(root, line, file, n + 1);
				}
				catch (Exception ex)
				{
					Warn(file, n + 1, ex.Message);
				}
			}
			return root;
		}

		private static void ParseViewLine(GameObject root, string line, string file, int lineNo)
		{
			List<Token> toks = Tokenize(line);
			string cmd = toks[0].Text;
			switch (cmd)
			{
				case "node":
					Ensure(root, Span(line, toks, 1, toks.Count - 1));
					break;
				case "inactive":
					Ensure(root, Span(line, toks, 1, toks.Count - 1)).m_ActiveSelf = false;
					break;
				case "tag":
					Ensure(root, Span(line, toks, 1, toks.Count - 2)).m_Tag = toks[toks.Count - 1].Text;
					break;
				case "add":
				{
					Type type = FindType(toks[toks.Count - 1].Text);
					if (type == null)
					{
						Warn(file, lineNo, "unknown component type " + toks[toks.Count - 1].Text);
						return;
					}
					Ensure(root, Span(line, toks, 1, toks.Count - 2)).AddComponent(type);
					break;
				}
				case "set":
				{
					// set <path> <TypeName> <field> <value>; the path may contain spaces.
					for (int i = 2; i + 1 < toks.Count; i++)
					{
						Type type = FindType(toks[i].Text);
						if (type == null)
							continue;
						MemberInfo member = FindMember(type, toks[i + 1].Text);
						if (member == null)
							continue;
						string raw = i + 2 < toks.Count ? line.Substring(toks[i + 2].Start) : "";
						GameObject go = Ensure(root, Span(line, toks, 1, i - 1));
						Component comp = go.FindComponent(type);
						if (ReferenceEquals(comp, null))
							comp = go.AddComponent(type);
						SetMember(comp, member, raw, root);
						return;
					}
					Warn(file, lineNo, "cannot read: " + line);
					break;
				}
				default:
					Warn(file, lineNo, "unknown directive " + cmd);
					break;
			}
		}

		private static GameObject Ensure(GameObject root, string path)
		{
			path = path.Trim();
			GameObject current = root;
			foreach (string part in path.Split('/'))
			{
				if (part.Length == 0 || part == ".")
					continue;
				Transform next = null;
				foreach (Transform child in current.m_Transform.m_Children)
				{
					if (child.m_GameObject.name == part)
					{
						next = child;
						break;
					}
				}
				if (ReferenceEquals(next, null))
					next = current.m_Transform.CreateChild(part);
				current = next.m_GameObject;
			}
			return current;
		}

		private static int s_IndexedAssemblies = -1;
		private static bool s_LoadedReferences;

		// Component types by class name (and full name), from the loaded assemblies, Stubs first.
		internal static Type FindType(string name)
		{
			BuildIndex();
			Type found;
			if (s_Types.TryGetValue(name, out found))
				return found;
			if (!s_LoadedReferences)
			{
				s_LoadedReferences = true;
				Assembly entry = Assembly.GetEntryAssembly();
				if (entry != null)
				{
					foreach (AssemblyName an in entry.GetReferencedAssemblies())
					{
						try
						{
							Assembly.Load(an);
						}
						catch (Exception)
						{
						}
					}
				}
				BuildIndex();
				if (s_Types.TryGetValue(name, out found))
					return found;
			}
			return null;
		}

		private static void BuildIndex()
		{
			Assembly[] all = AppDomain.CurrentDomain.GetAssemblies();
			if (all.Length == s_IndexedAssemblies)
				return;
			s_IndexedAssemblies = all.Length;
			s_Types.Clear();
			List<Assembly> ordered = new List<Assembly>();
			ordered.Add(typeof(Object).Assembly);
			foreach (Assembly a in all)
			{
				string an = a.GetName().Name;
				if (a == typeof(Object).Assembly || an.StartsWith("System") || an.StartsWith("Microsoft") || an == "netstandard" || an == "mscorlib")
					continue;
				ordered.Add(a);
			}
			foreach (Assembly a in ordered)
			{
				Type[] types;
				try
				{
					types = a.GetTypes();
				}
				catch (ReflectionTypeLoadException ex)
				{
					types = ex.Types;
				}
				foreach (Type t in types)
				{
					if (t == null || !typeof(Component).IsAssignableFrom(t))
						continue;
					if (!s_Types.ContainsKey(t.Name))
						s_Types[t.Name] = t;
					if (t.FullName != null && !s_Types.ContainsKey(t.FullName))
						s_Types[t.FullName] = t;
				}
			}
		}

		private static MemberInfo FindMember(Type type, string name)
		{
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, AllInstance);
				if (f != null)
					return f;
				PropertyInfo p = t.GetProperty(name, AllInstance);
				if (p != null && p.CanWrite)
					return p;
			}
			return null;
		}

		private static void SetMember(Component comp, MemberInfo member, string raw, GameObject root)
		{
			FieldInfo f = member as FieldInfo;
			PropertyInfo p = member as PropertyInfo;
			Type mt = f != null ? f.FieldType : p.PropertyType;
			object current = f != null ? f.GetValue(comp) : (p.CanRead ? p.GetValue(comp) : null);
			object value;
			if (mt.IsArray)
			{
				Type et = mt.GetElementType();
				Array old = current as Array;
				int len = old == null ? 0 : old.Length;
				Array arr = Array.CreateInstance(et, len + 1);
				if (old != null)
					Array.Copy(old, arr, len);
				arr.SetValue(ParseValue(raw, et, root), len);
				value = arr;
			}
			else if (mt.IsGenericType && mt.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = current as IList;
				if (list == null)
					list = (IList)Activator.CreateInstance(mt);
				list.Add(ParseValue(raw, mt.GetGenericArguments()[0], root));
				value = list;
			}
			else
			{
				value = ParseValue(raw, mt, root);
			}
			if (f != null)
				f.SetValue(comp, value);
			else
				p.SetValue(comp, value);
		}

		private static float F(string s)
		{
			return float.Parse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
		}

		private static float[] Floats(string raw)
		{
			string[] parts = raw.Trim().TrimStart('(').TrimEnd(')').Split(',');
			float[] r = new float[parts.Length];
			for (int i = 0; i < parts.Length; i++)
				r[i] = F(parts[i]);
			return r;
		}

		private static object ParseValue(string raw, Type t, GameObject root)
		{
			string s = raw.Trim();
			if (t == typeof(string))
				return raw;
			if (s == "null" && !t.IsValueType)
				return null;
			if (s.StartsWith("@") && (typeof(Object).IsAssignableFrom(t) || t == typeof(object)))
			{
				GameObject go = Ensure(root, s.Substring(1));
				if (t == typeof(GameObject) || t == typeof(Object) || t == typeof(object))
					return go;
				if (t == typeof(Transform))
					return go.m_Transform;
				if (typeof(Component).IsAssignableFrom(t))
					return go.GetComponent(t);
				return null;
			}
			if (s.StartsWith("res:"))
			{
				Type lt = typeof(Object).IsAssignableFrom(t) ? t : typeof(Object);
				return Resources.Load(s.Substring(4).Trim(), lt);
			}
			if (t == typeof(bool))
				return bool.Parse(s);
			if (t.IsEnum)
				return Enum.Parse(t, s);
			if (t.IsPrimitive)
				return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
			if (t == typeof(Vector3))
			{
				float[] v = Floats(s);
				return new Vector3(v[0], v[1], v.Length > 2 ? v[2] : 0f);
			}
			if (t == typeof(Vector2))
			{
				float[] v = Floats(s);
				return new Vector2(v[0], v[1]);
			}
			if (t == typeof(Color))
			{
				float[] v = Floats(s);
				return new Color(v[0], v[1], v[2], v.Length > 3 ? v[3] : 1f);
			}
			if (t == typeof(AnimationCurve))
			{
				List<Keyframe> keys = new List<Keyframe>();
				string[] parts = s.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				for (int i = 0; i < parts.Length; i++)
				{
					if (i == 0 && parts[i] == "curve")
						continue;
					string[] tv = parts[i].Split(',');
					keys.Add(new Keyframe(F(tv[0]), F(tv[1])));
				}
				return new AnimationCurve(keys.ToArray());
			}
			// Other types (e.g. a number class): a static Parse(string) or an implicit conversion.
			MethodInfo parse = t.GetMethod("Parse", BindingFlags.Public | BindingFlags.Static, null, new Type[] { typeof(string) }, null);
			if (parse != null)
				return parse.Invoke(null, new object[] { s });
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Public | BindingFlags.Static))
			{
				if ((m.Name == "op_Implicit" || m.Name == "op_Explicit") && m.ReturnType == t)
				{
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 1 && ps[0].ParameterType == typeof(string))
						return m.Invoke(null, new object[] { s });
				}
			}
			throw new FormatException("cannot read a " + t.Name + " from '" + s + "'");
		}

		// ------------------------------------------------------------ .controller

		public static RuntimeAnimatorController ParseController(string file, string name)
		{
			RuntimeAnimatorController rc = new RuntimeAnimatorController();
			rc.name = name;
			string[] lines = File.ReadAllLines(file);
			for (int n = 0; n < lines.Length; n++)
			{
				string line = lines[n].TrimEnd('\r');
				string trimmed = line.Trim();
				if (trimmed.Length == 0 || trimmed.StartsWith("#"))
					continue;
				try
				{
					List<Token> toks = Tokenize(line);
					if (toks[0].Text == "state")
					{
						AnimState st = new AnimState();
						int nextAt = -1;
						for (int i = 3; i < toks.Count; i++)
						{
							if (toks[i].Text == "next")
							{
								nextAt = i;
								break;
							}
						}
						int lenAt = nextAt >= 0 ? nextAt - 1 : toks.Count - 1;
						st.Length = F(toks[lenAt].Text);
						st.Name = Span(line, toks, 1, lenAt - 1);
						if (nextAt >= 0)
							st.Next = Span(line, toks, nextAt + 1, toks.Count - 1);
						rc.m_States.Add(st);
					}
					else if (toks[0].Text == "when")
					{
						int boolAt = -1;
						for (int i = 3; i < toks.Count; i++)
						{
							if (toks[i].Text == "true" || toks[i].Text == "false")
							{
								boolAt = i;
								break;
							}
						}
						if (boolAt < 0 || boolAt + 1 >= toks.Count)
							throw new FormatException("cannot read: " + line);
						AnimTransition tr = new AnimTransition();
						string from = Span(line, toks, 1, boolAt - 2);
						tr.From = from == "any" ? null : from;
						tr.Param = toks[boolAt - 1].Text;
						tr.Value = toks[boolAt].Text == "true";
						tr.To = Span(line, toks, boolAt + 1, toks.Count - 1);
						rc.m_Transitions.Add(tr);
					}
					else
					{
						throw new FormatException("unknown directive " + toks[0].Text);
					}
				}
				catch (Exception ex)
				{
					Warn(file, n + 1, ex.Message);
				}
			}
			return rc;
		}
	}
}
