// Stand-in for UnityEngine's Component, Behaviour and the built-in components and assets
// (Unity 4 API), written for this project's host.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GameObject;
		internal bool m_Awoken;
		internal bool m_Started;
		internal bool m_EnabledState; // OnEnable delivered and OnDisable not yet

		public GameObject gameObject
		{
			get { return m_GameObject; }
		}

		public Transform transform
		{
			get { return ReferenceEquals(m_GameObject, null) ? null : m_GameObject.m_Transform; }
		}

		internal override string GetNameInternal()
		{
			return ReferenceEquals(m_GameObject, null) ? base.GetNameInternal() : m_GameObject.name;
		}

		internal override void SetNameInternal(string value)
		{
			if (ReferenceEquals(m_GameObject, null))
				base.SetNameInternal(value);
			else
				m_GameObject.name = value;
		}

		public string tag
		{
			get { return m_GameObject.tag; }
			set { m_GameObject.tag = value; }
		}

		public Rigidbody rigidbody
		{
			get { return GetComponent<Rigidbody>(); }
		}

		public T GetComponent<T>()
		{
			return m_GameObject.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return m_GameObject.GetComponent(type);
		}

		public T GetComponentInChildren<T>()
		{
			return m_GameObject.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return m_GameObject.GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return m_GameObject.GetComponentsInChildren<T>(includeInactive);
		}

		public void SendMessage(string methodName)
		{
			m_GameObject.SendMessage(methodName);
		}

		public void SendMessage(string methodName, object value)
		{
			m_GameObject.SendMessage(methodName, value);
		}
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value)
					return;
				m_Enabled = value;
				if (!ReferenceEquals(m_GameObject, null) && !m_GameObject.m_IsAsset && !m_Destroyed)
					Engine.RefreshEnabled(this);
			}
		}
	}

	public class Camera : Behaviour
	{
		/// <summary>
		/// Returns the point unchanged, with none of the camera projection that Unity applies.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return position;
		}
	}

	public class AudioSource : Behaviour
	{
		private bool m_Playing;

		/// <summary>
		/// Only a flag set by Play and cleared by Pause and Stop; nothing is played, so unlike
		/// Unity it never clears itself when a clip ends.
		/// </summary>
		public bool isPlaying
		{
			get { return m_Playing; }
		}

		public void Play()
		{
			m_Playing = true;
		}

		public void Pause()
		{
			m_Playing = false;
		}

		public void Stop()
		{
			m_Playing = false;
		}
	}

	public class Renderer : Component
	{
		private bool m_RendererEnabled = true;

		public bool enabled
		{
			get { return m_RendererEnabled; }
			set { m_RendererEnabled = value; }
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
	}

	public class Collider : Component
	{
		private bool m_ColliderEnabled = true;

		public bool enabled
		{
			get { return m_ColliderEnabled; }
			set { m_ColliderEnabled = value; }
		}
	}

	public class BoxCollider : Collider
	{
	}

	// Blank particles play nothing: the system always reports stopped.
	public class ParticleSystem : Component
	{
		public bool isStopped
		{
			get { return true; }
		}
	}

	// Mass 1; forces accumulate until the next physics step (once per frame, after FixedUpdate).
	public class Rigidbody : Component
	{
		internal static readonly Vector3 Gravity = new Vector3(0f, -981f, 0f);
		private Vector3 m_Velocity;
		private Vector3 m_Force;

		public Vector3 velocity
		{
			get { return m_Velocity; }
			set { m_Velocity = value; }
		}

		public void AddForce(Vector3 force)
		{
			m_Force = m_Force + force;
		}

		/// <summary>
		/// Moves the transform with no collisions or drag, unlike Unity's physics.
		/// </summary>
		internal void Step(float dt)
		{
			Vector3 accel = m_Force + Gravity;
			m_Force = Vector3.zero;
			m_Velocity = m_Velocity + accel * dt;
			Transform t = transform;
			t.localPosition = t.localPosition + m_Velocity * dt;
		}
	}

	public class Texture : Object
	{
	}

	public class TextAsset : Object
	{
		internal string m_Text = "";

		public string text
		{
			get { return m_Text; }
		}

		public override string ToString()
		{
			return m_Text;
		}
	}

	public class Sprite : Object
	{
		/// <summary>
		/// Every sprite reports the same 100 by 100 rect, where Unity gives each sprite its own
		/// texture area.
		/// </summary>
		internal Rect m_Rect = new Rect(0f, 0f, 100f, 100f);

		public Rect rect
		{
			get { return m_Rect; }
		}
	}
}
