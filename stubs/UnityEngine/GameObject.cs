// Stand-in for UnityEngine's GameObject (Unity 4 API), written for this project's host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;
		internal string m_Tag = "Untagged";
		// Asset: loaded by Resources (a prefab), not part of the scene; never awake or updated.
		internal bool m_IsAsset;
		// Auto-fill mark: missing child paths and engine/NGUI components are created on demand.
		internal bool m_AutoFill;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, false)
		{
		}

		public GameObject(string name, params Type[] components) : this(name, false)
		{
			if (components != null)
			{
				foreach (Type t in components)
					AddComponent(t);
			}
		}

		internal GameObject(string name, bool asset)
		{
			this.name = name;
			m_IsAsset = asset;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Transform.m_Awoken = !asset;
			m_Components.Add(m_Transform);
			if (!asset)
				Engine.s_Roots.Add(this);
		}

		public Transform transform
		{
			get { return m_Transform; }
		}

		public bool activeSelf
		{
			get { return m_ActiveSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				Transform p = m_Transform.m_Parent;
				return m_ActiveSelf && (ReferenceEquals(p, null) || p.m_GameObject.activeInHierarchy);
			}
		}

		public string tag
		{
			get { return m_Tag; }
			// Any string is accepted as a tag here, whereas Unity throws when the tag is not
			// defined in the tag manager.
			set { m_Tag = value; }
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value)
				return;
			m_ActiveSelf = value;
			if (m_IsAsset || m_Destroyed)
				return;
			Engine.RefreshTree(this);
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			Component c = FindComponent(type);
			// When the auto-fill mark is set and the type qualifies, a missing component is added
			// and returned, whereas Unity returns null for a component the object lacks.
			if (ReferenceEquals(c, null) && m_AutoFill && Engine.IsAutoFillType(type))
				c = AddComponent(type);
			return c;
		}

		/// <summary>The components of that type on this object; the placeholder rule adds none.</summary>
		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in m_Components)
			{
				if (!c.m_Destroyed && c is T)
					list.Add((T)(object)c);
			}
			return list.ToArray();
		}

		internal Component FindComponent(Type type)
		{
			foreach (Component c in m_Components)
			{
				if (!c.m_Destroyed && type.IsInstanceOfType(c))
					return c;
			}
			return null;
		}

		public T GetComponentInChildren<T>()
		{
			return (T)(object)FindInChildren(this, typeof(T));
		}

		private static Component FindInChildren(GameObject go, Type type)
		{
			if (!go.activeInHierarchy || go.m_Destroyed)
				return null;
			Component c = go.FindComponent(type);
			if (!ReferenceEquals(c, null))
				return c;
			foreach (Transform child in go.m_Transform.m_Children)
			{
				c = FindInChildren(child.m_GameObject, type);
				if (!ReferenceEquals(c, null))
					return c;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			CollectInChildren(this, typeof(T), includeInactive, list);
			return list.ToArray();
		}

		private static void CollectInChildren<T>(GameObject go, Type type, bool includeInactive, List<T> list)
		{
			if (go.m_Destroyed || (!includeInactive && !go.activeInHierarchy))
				return;
			foreach (Component c in go.m_Components)
			{
				if (!c.m_Destroyed && type.IsInstanceOfType(c))
					list.Add((T)(object)c);
			}
			foreach (Transform child in go.m_Transform.m_Children)
				CollectInChildren(child.m_GameObject, type, includeInactive, list);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
				throw new ArgumentException("AddComponent: " + componentType + " is not a component type");
			if (componentType == typeof(Transform))
				return m_Transform;
			Component c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			if (!m_IsAsset && !m_Destroyed && activeInHierarchy)
				Engine.AwakeAndRefresh(c);
			return c;
		}

		internal void Attach(Component c)
		{
			c.m_GameObject = this;
			m_Components.Add(c);
			if (!m_IsAsset)
				Engine.s_Components.Add(c);
		}

		public void SendMessage(string methodName)
		{
			Engine.SendMessage(this, methodName, false, null);
		}

		public void SendMessage(string methodName, object value)
		{
			Engine.SendMessage(this, methodName, true, value);
		}

		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name))
				return null;
			bool rooted = name.StartsWith("/");
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject root in Engine.s_Roots.ToArray())
			{
				GameObject found = FindByPath(root, parts, rooted);
				if (!ReferenceEquals(found, null))
					return found;
			}
			return null;
		}

		private static GameObject FindByPath(GameObject go, string[] parts, bool rooted)
		{
			if (go.m_Destroyed || !go.m_ActiveSelf)
				return null;
			if (go.name == parts[parts.Length - 1] && MatchesAncestors(go, parts, rooted))
				return go;
			foreach (Transform child in go.m_Transform.m_Children)
			{
				GameObject found = FindByPath(child.m_GameObject, parts, rooted);
				if (!ReferenceEquals(found, null))
					return found;
			}
			return null;
		}

		private static bool MatchesAncestors(GameObject go, string[] parts, bool rooted)
		{
			Transform t = go.m_Transform;
			for (int i = parts.Length - 2; i >= 0; i--)
			{
				t = t.m_Parent;
				if (ReferenceEquals(t, null) || t.m_GameObject.name != parts[i])
					return false;
			}
			return !rooted || ReferenceEquals(t.m_Parent, null);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			// A tag that no object carries just gives null here, whereas Unity throws for a tag
			// that is not defined.
			foreach (GameObject root in Engine.s_Roots.ToArray())
			{
				GameObject found = FindByTag(root, tag);
				if (!ReferenceEquals(found, null))
					return found;
			}
			return null;
		}

		private static GameObject FindByTag(GameObject go, string tag)
		{
			if (go.m_Destroyed || !go.m_ActiveSelf)
				return null;
			if (go.m_Tag == tag)
				return go;
			foreach (Transform child in go.m_Transform.m_Children)
			{
				GameObject found = FindByTag(child.m_GameObject, tag);
				if (!ReferenceEquals(found, null))
					return found;
			}
			return null;
		}
	}
}
