// Stand-in for UnityEngine's Transform (Unity 4 API), written for this project's host.
// Positions only translate: world position = parent world position + localPosition (no rotation/scale math).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		internal Vector3 m_LocalPosition = Vector3.zero;
		internal Vector3 m_LocalScale = Vector3.one;
		internal Vector3 m_LocalEulerAngles = Vector3.zero;

		public Vector3 localPosition
		{
			get { return m_LocalPosition; }
			set { m_LocalPosition = value; }
		}

		public Vector3 position
		{
			get { return ReferenceEquals(m_Parent, null) ? m_LocalPosition : m_Parent.position + m_LocalPosition; }
			set { m_LocalPosition = ReferenceEquals(m_Parent, null) ? value : value - m_Parent.position; }
		}

		public Vector3 localScale
		{
			get { return m_LocalScale; }
			set { m_LocalScale = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return m_LocalEulerAngles; }
			set { m_LocalEulerAngles = value; }
		}

		// Setting the parent keeps the world position, as Unity does.
		public Transform parent
		{
			get { return m_Parent; }
			set { SetParentInternal(value, true); }
		}

		internal void SetParentInternal(Transform newParent, bool keepWorld)
		{
			if (ReferenceEquals(newParent, m_Parent))
				return;
			for (Transform t = newParent; !ReferenceEquals(t, null); t = t.m_Parent)
			{
				if (ReferenceEquals(t, this))
				{
					Console.Error.WriteLine("Error: cannot parent " + name + " under its own child");
					return;
				}
			}
			Vector3 world = position;
			GameObject go = m_GameObject;
			if (ReferenceEquals(m_Parent, null))
				Engine.s_Roots.Remove(go);
			else
				m_Parent.m_Children.Remove(this);
			m_Parent = newParent;
			if (ReferenceEquals(newParent, null))
			{
				if (!go.m_IsAsset && !go.m_Destroyed)
					Engine.s_Roots.Add(go);
			}
			else
			{
				newParent.m_Children.Add(this);
			}
			if (keepWorld)
				position = world;
			if (!go.m_IsAsset && !go.m_Destroyed)
				Engine.RefreshTree(go);
		}

		public int childCount
		{
			get { return m_Children.Count; }
		}

		public Transform GetChild(int index)
		{
			return m_Children[index];
		}

		public Transform FindChild(string name)
		{
			return Find(name);
		}

		// Path lookup ("a/b/c") among children, active or not. On an auto-fill object a missing
		// path is created as empty active objects, except a "(Clone)" name: Instantiate makes
		// those at run time, so no prefab authors them and a missing one is really missing.
		public Transform Find(string name)
		{
			if (name == null)
				return null;
			Transform current = this;
			foreach (string part in name.Split('/'))
			{
				if (part.Length == 0)
					continue;
				Transform next = null;
				foreach (Transform child in current.m_Children)
				{
					if (!child.m_Destroyed && child.m_GameObject.name == part)
					{
						next = child;
						break;
					}
				}
				if (ReferenceEquals(next, null))
				{
					if (!m_GameObject.m_AutoFill || part.EndsWith("(Clone)"))
						return null;
					next = current.CreateChild(part);
				}
				current = next;
			}
			return current;
		}

		internal Transform CreateChild(string childName)
		{
			GameObject owner = m_GameObject;
			GameObject child = new GameObject(childName, true);
			child.m_IsAsset = owner.m_IsAsset;
			child.m_AutoFill = true;
			child.m_Transform.m_Awoken = !owner.m_IsAsset;
			child.m_Transform.m_Parent = this;
			m_Children.Add(child.m_Transform);
			return child.m_Transform;
		}

		public void Translate(Vector3 translation)
		{
			m_LocalPosition = m_LocalPosition + translation;
		}

		public IEnumerator GetEnumerator()
		{
			return new List<Transform>(m_Children).GetEnumerator();
		}
	}
}
