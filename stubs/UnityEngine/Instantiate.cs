// Stand-in for UnityEngine's Object.Instantiate (Unity 4 API), written for this project's host.
// Copies a whole hierarchy: new component instances of the same types. Engine/NGUI (Stubs) component
// fields are all copied; game script fields only as Unity serializes them. References into the
// copied hierarchy are remapped to the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		private static readonly Assembly StubsAssembly = typeof(Object).Assembly;
		private const BindingFlags AllInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		public static Object Instantiate(Object original)
		{
			if (ReferenceEquals(original, null) || original.m_Destroyed)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject;
			Component comp = original as Component;
			if (ReferenceEquals(go, null) && !ReferenceEquals(comp, null))
				go = comp.m_GameObject;
			if (ReferenceEquals(go, null))
			{
				// Objects that are not GameObjects or components get a memberwise copy whose
				// reference fields still point at the original's objects, whereas Unity copies
				// their serialized data into the new object.
				Object copy = original.ShallowCopy();
				copy.m_Destroyed = false;
				copy.name = original.name + "(Clone)";
				return copy;
			}

			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> sources = new List<Component>();
			GameObject clone = CloneTree(go, null, map, sources);
			clone.name = go.name + "(Clone)";
			foreach (Component src in sources)
				CopyFields(src, (Component)map[src], map);
			Engine.RefreshTree(clone);
			if (!ReferenceEquals(comp, null))
				return (Object)map[comp];
			return clone;
		}

		private static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<Component> sources)
		{
			// Created as a detached object, then placed at the root or under its cloned parent.
			GameObject dst = new GameObject(src.name, true);
			dst.m_IsAsset = false;
			dst.m_Tag = src.m_Tag;
			dst.m_ActiveSelf = src.m_ActiveSelf;
			dst.m_AutoFill = src.m_AutoFill;
			Transform t = dst.m_Transform;
			t.m_LocalPosition = ReferenceEquals(parent, null) ? src.m_Transform.position : src.m_Transform.m_LocalPosition;
			t.m_LocalScale = src.m_Transform.m_LocalScale;
			// A root clone keeps the original's local angles rather than its world rotation as
			// Unity does, so cloning a child of a rotated parent gives a differently turned copy.
			t.m_LocalEulerAngles = src.m_Transform.m_LocalEulerAngles;
			t.m_Awoken = true;
			if (ReferenceEquals(parent, null))
			{
				Engine.s_Roots.Add(dst);
			}
			else
			{
				t.m_Parent = parent;
				parent.m_Children.Add(t);
			}
			map[src] = dst;
			map[src.m_Transform] = t;
			foreach (Component c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed)
					continue;
				Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
				dst.Attach(nc);
				map[c] = nc;
				sources.Add(c);
			}
			foreach (Transform child in src.m_Transform.m_Children)
			{
				if (!child.m_Destroyed)
					CloneTree(child.m_GameObject, t, map, sources);
			}
			return dst;
		}

		private static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
		{
			Behaviour sb = src as Behaviour;
			if (!ReferenceEquals(sb, null))
				((Behaviour)dst).m_Enabled = sb.m_Enabled;
			for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				bool stubs = t.Assembly == StubsAssembly;
				foreach (FieldInfo f in t.GetFields(AllInstance))
				{
					if (stubs)
					{
						if (typeof(Delegate).IsAssignableFrom(f.FieldType))
							continue; // Unity does not serialize delegates
						f.SetValue(dst, CopyAll(f.GetValue(src), map));
					}
					else if (IsSerializedField(f))
					{
						object value;
						if (CopySerialized(f.GetValue(src), f.FieldType, map, 0, out value))
							f.SetValue(dst, value);
					}
				}
			}
		}

		private static object Remap(Object o, Dictionary<object, object> map)
		{
			object mapped;
			if (map.TryGetValue(o, out mapped))
				return mapped;
			return o;
		}

		// Stubs components: every field is copied; collections and Stubs-made helper objects are
		// copied (not shared), delegates dropped, other objects shared.
		private static object CopyAll(object v, Dictionary<object, object> map)
		{
			if (v == null)
				return null;
			Object uo = v as Object;
			if (!ReferenceEquals(uo, null))
				return Remap(uo, map);
			Type t = v.GetType();
			if (t.IsValueType || v is string)
				return v;
			if (v is Delegate)
				return null;
			object seen;
			if (map.TryGetValue(v, out seen))
				return seen;
			if (t.IsArray)
			{
				Array a = (Array)v;
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				map[v] = copy;
				for (int i = 0; i < a.Length; i++)
					copy.SetValue(CopyAll(a.GetValue(i), map), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(t);
				map[v] = copy;
				foreach (object item in (IList)v)
					copy.Add(CopyAll(item, map));
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
			{
				IDictionary copy = (IDictionary)Activator.CreateInstance(t);
				map[v] = copy;
				foreach (DictionaryEntry e in (IDictionary)v)
					copy[CopyAll(e.Key, map)] = CopyAll(e.Value, map);
				return copy;
			}
			if (t.Assembly == StubsAssembly)
			{
				object copy = RuntimeHelpers.GetUninitializedObject(t);
				map[v] = copy;
				for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
				{
					foreach (FieldInfo f in bt.GetFields(AllInstance))
						f.SetValue(copy, CopyAll(f.GetValue(v), map));
				}
				return copy;
			}
			return v;
		}

		// ------------------------------------------------------------ Unity serialization rules

		private static bool IsSerializedField(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
				return false;
			if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true))
				return false;
			return IsSerializableType(f.FieldType, true);
		}

		private static bool IsSerializableType(Type t, bool allowCollections)
		{
			if (t.IsPrimitive)
				return t != typeof(IntPtr) && t != typeof(UIntPtr);
			if (t == typeof(string) || t.IsEnum)
				return true;
			if (typeof(Object).IsAssignableFrom(t) || t == typeof(AnimationCurve))
				return true;
			if (typeof(Delegate).IsAssignableFrom(t))
				return false;
			if (t.IsArray)
				return allowCollections && t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), false);
			if (t.IsGenericType)
			{
				if (allowCollections && t.GetGenericTypeDefinition() == typeof(List<>))
					return IsSerializableType(t.GetGenericArguments()[0], false);
				return false;
			}
			if (t.Namespace != null && t.Namespace.StartsWith("System"))
				return false;
			if (t.IsValueType)
				return (t.Assembly == StubsAssembly && t.Namespace == "UnityEngine") || t.IsDefined(typeof(SerializableAttribute), false);
			return !t.IsAbstract && !t.IsInterface && t.IsDefined(typeof(SerializableAttribute), false);
		}

		// Returns false when the destination should keep its own (constructor) value.
		private static bool CopySerialized(object v, Type declared, Dictionary<object, object> map, int depth, out object result)
		{
			result = null;
			if (v == null)
				return true;
			Object uo = v as Object;
			if (!ReferenceEquals(uo, null))
			{
				result = Remap(uo, map);
				return true;
			}
			Type t = v.GetType();
			if (t.IsValueType || v is string)
			{
				result = v;
				return true;
			}
			AnimationCurve curve = v as AnimationCurve;
			if (curve != null)
			{
				result = new AnimationCurve((Keyframe[])curve.keys.Clone());
				return true;
			}
			if (t.IsArray)
			{
				Array a = (Array)v;
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
				{
					object item;
					if (CopySerialized(a.GetValue(i), t.GetElementType(), map, depth, out item))
						copy.SetValue(item, i);
				}
				result = copy;
				return true;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(t);
				Type et = t.GetGenericArguments()[0];
				foreach (object it in (IList)v)
				{
					object item;
					CopySerialized(it, et, map, depth, out item);
					copy.Add(item);
				}
				result = copy;
				return true;
			}
			// A [Serializable] class: a fresh instance with its serialized fields copied.
			if (depth >= 7 || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
				return false;
			object obj = Activator.CreateInstance(t, true);
			for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
			{
				foreach (FieldInfo f in bt.GetFields(AllInstance))
				{
					if (!IsSerializedField(f))
						continue;
					object fv;
					if (CopySerialized(f.GetValue(v), f.FieldType, map, depth + 1, out fv))
						f.SetValue(obj, fv);
				}
			}
			result = obj;
			return true;
		}
	}
}
