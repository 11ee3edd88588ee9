// Stand-in for Unity's engine loop (player loop, Time, message dispatch), written for this
// project's host. Engine is the one extra class: the host's handle on the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		// Simulated seconds per frame.
		public static float Step = 0.02f;
		// Set once Quit has run (Application.Quit or the host).
		public static bool HasQuit;

		internal static double s_Time;
		internal static double s_RealTime;
		internal static float s_DeltaTime;
		internal static int s_FrameCount;

		internal static readonly List<GameObject> s_Roots = new List<GameObject>();
		internal static readonly List<Component> s_Components = new List<Component>();

		private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		private static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
		private static readonly List<DestroyEntry> s_Destroys = new List<DestroyEntry>();
		private static HashSet<KeyCode> s_PendingKeys = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> s_KeysUp = new HashSet<KeyCode>();

		private const double Epsilon = 1e-6;

		private sealed class InvokeEntry
		{
			public MonoBehaviour Owner;
			public string Method;
			public double Due;
		}

		private sealed class DestroyEntry
		{
			public Object Target;
			public double Due;
		}

		// ---------------------------------------------------------------- host API

		// One frame: time advances; Start; FixedUpdate and physics; Update; Animators; coroutines;
		// Invoke timers; LateUpdate; then the destroys that are due.
		public static void Frame()
		{
			s_FrameCount++;
			// deltaTime is always Step, and FixedUpdate and the physics step run exactly once per
			// frame, whereas Unity varies deltaTime and runs FixedUpdate zero or more times per
			// frame.
			s_DeltaTime = Step;
			s_Time += Step;
			// Real time advances by the same simulated step, so Time.realtimeSinceStartup does not
			// follow the wall clock as it does in Unity.
			s_RealTime += Step;
			s_KeysUp = s_PendingKeys;
			s_PendingKeys = new HashSet<KeyCode>();

			RunStarts();

			foreach (Component c in s_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (!ReferenceEquals(mb, null) && mb.m_Started && IsRunnable(mb))
					CallMessage(mb, "FixedUpdate");
			}
			foreach (Component c in s_Components.ToArray())
			{
				Rigidbody rb = c as Rigidbody;
				if (!ReferenceEquals(rb, null) && !rb.m_Destroyed && rb.m_GameObject.activeInHierarchy)
					rb.Step(s_DeltaTime);
			}
			foreach (Component c in s_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (!ReferenceEquals(mb, null) && mb.m_Started && IsRunnable(mb))
					CallMessage(mb, "Update");
			}
			foreach (Component c in s_Components.ToArray())
			{
				Animator an = c as Animator;
				if (!ReferenceEquals(an, null) && !an.m_Destroyed && an.m_Enabled && an.m_GameObject.activeInHierarchy)
					an.Advance(s_DeltaTime);
			}
			RunCoroutines();
			RunInvokes();
			foreach (Component c in s_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (!ReferenceEquals(mb, null) && mb.m_Started && IsRunnable(mb))
					CallMessage(mb, "LateUpdate");
			}
			RunDestroys();
			s_KeysUp = new HashSet<KeyCode>();
		}

		// Frames until Time.time has advanced by `seconds`.
		public static void Run(float seconds)
		{
			double end = s_Time + seconds;
			while (s_Time + Step * 0.5 <= end)
				Frame();
		}

		// OnApplicationQuit to every component of every live object (once).
		public static void Quit()
		{
			if (HasQuit)
				return;
			HasQuit = true;
			foreach (Component c in s_Components.ToArray())
			{
				if (c is MonoBehaviour && IsLive(c))
					CallMessage(c, "OnApplicationQuit");
			}
		}

		// OnApplicationPause(paused) to every component of every live object.
		public static void Pause(bool paused)
		{
			foreach (Component c in s_Components.ToArray())
			{
				if (c is MonoBehaviour && IsLive(c))
				{
					MethodInfo mi = FindMethod(c.GetType(), "OnApplicationPause", 1);
					if (mi != null)
						Call(mi, c, new object[] { paused });
				}
			}
		}

		// Live root objects of the scene.
		public static List<GameObject> Roots()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in s_Roots)
			{
				if (!go.m_Destroyed)
					list.Add(go);
			}
			return list;
		}

		// Input.GetKeyUp(key) is true during the next frame only.
		public static void PressKey(KeyCode key)
		{
			s_PendingKeys.Add(key);
		}

		// ---------------------------------------------------------------- life cycle

		private static bool IsLive(Component c)
		{
			return !c.m_Destroyed && c.m_Awoken && !ReferenceEquals(c.m_GameObject, null) && c.m_GameObject.activeInHierarchy;
		}

		private static bool IsRunnable(MonoBehaviour mb)
		{
			return !mb.m_Destroyed && mb.m_Awoken && mb.m_Enabled && mb.m_GameObject.activeInHierarchy;
		}

		private static void RunStarts()
		{
			for (int pass = 0; pass < 100; pass++)
			{
				bool any = false;
				foreach (Component c in s_Components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (ReferenceEquals(mb, null) || mb.m_Started || !IsRunnable(mb))
						continue;
					mb.m_Started = true;
					any = true;
					IEnumerator routine = CallMessage(mb, "Start") as IEnumerator;
					if (routine != null)
						StartCoroutine(mb, routine);
				}
				if (!any)
					break;
			}
		}

		internal static void AwakeAndRefresh(Component c)
		{
			if (!c.m_Awoken)
			{
				c.m_Awoken = true;
				if (c is MonoBehaviour)
					CallMessage(c, "Awake");
			}
			RefreshEnabled(c);
		}

		// Brings OnEnable/OnDisable in line with "awake, enabled and active in the hierarchy".
		internal static void RefreshEnabled(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (ReferenceEquals(mb, null) || ReferenceEquals(mb.m_GameObject, null))
				return;
			bool should = mb.m_Awoken && !mb.m_Destroyed && !mb.m_GameObject.m_IsAsset && mb.m_Enabled && mb.m_GameObject.activeInHierarchy;
			if (should == mb.m_EnabledState)
				return;
			mb.m_EnabledState = should;
			CallMessage(mb, should ? "OnEnable" : "OnDisable");
		}

		// After an activation change under `go`: Awake what became active, OnEnable/OnDisable,
		// and stop the coroutines of what became inactive.
		internal static void RefreshTree(GameObject go)
		{
			if (go.m_Destroyed)
				return;
			bool active = go.activeInHierarchy;
			foreach (Component c in go.m_Components.ToArray())
			{
				if (c is Transform || c.m_Destroyed)
					continue;
				if (active)
				{
					if (!go.activeInHierarchy)
						break;
					AwakeAndRefresh(c);
				}
				else
				{
					RefreshEnabled(c);
					MonoBehaviour mb = c as MonoBehaviour;
					if (!ReferenceEquals(mb, null))
						StopCoroutines(mb);
				}
			}
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
				RefreshTree(child.m_GameObject);
		}

		// ---------------------------------------------------------------- messages

		private static readonly Dictionary<(Type, string, int), MethodInfo> s_MethodCache = new Dictionary<(Type, string, int), MethodInfo>();

		internal static MethodInfo FindMethod(Type type, string name, int paramCount)
		{
			(Type, string, int) key = (type, name, paramCount);
			MethodInfo found;
			if (s_MethodCache.TryGetValue(key, out found))
				return found;
			found = null;
			for (Type t = type; t != null && t != typeof(Object) && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == paramCount)
					{
						found = m;
						break;
					}
				}
			}
			s_MethodCache[key] = found;
			return found;
		}

		internal static object CallMessage(Component target, string name)
		{
			MethodInfo mi = FindMethod(target.GetType(), name, 0);
			if (mi == null)
				return null;
			return Call(mi, target, null);
		}

		internal static object Call(MethodInfo mi, object target, object[] args)
		{
			try
			{
				return mi.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
			catch (Exception ex)
			{
				Report(ex);
				return null;
			}
		}

		internal static void Report(Exception ex)
		{
			Console.Error.WriteLine("Exception: " + ex);
		}

		/// <summary>
		/// A message with no receiving method is silently dropped, where Unity's SendMessage by
		/// default logs an error for having no receiver.
		/// </summary>
		internal static void SendMessage(GameObject go, string methodName, bool hasArg, object value)
		{
			if (go.m_Destroyed || !go.activeInHierarchy)
				return;
			foreach (Component c in go.m_Components.ToArray())
			{
				if (c.m_Destroyed || !(c is MonoBehaviour))
					continue;
				if (hasArg)
				{
					MethodInfo one = FindMethod(c.GetType(), methodName, 1);
					if (one != null)
					{
						Type pt = one.GetParameters()[0].ParameterType;
						if (value == null ? !pt.IsValueType : pt.IsInstanceOfType(value))
						{
							Call(one, c, new object[] { value });
							continue;
						}
					}
				}
				MethodInfo zero = FindMethod(c.GetType(), methodName, 0);
				if (zero != null)
					Call(zero, c, null);
			}
		}

		internal static bool IsAutoFillType(Type t)
		{
			return t.Assembly == typeof(Engine).Assembly
				&& typeof(Component).IsAssignableFrom(t)
				&& !t.IsAbstract && !t.IsInterface && !t.ContainsGenericParameters
				&& t != typeof(Transform) && t != typeof(Component) && t != typeof(Behaviour)
				&& t != typeof(MonoBehaviour) && t != typeof(Renderer) && t != typeof(Collider);
		}

		// ---------------------------------------------------------------- coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null)
				return null;
			if (ReferenceEquals(owner.m_GameObject, null) || owner.m_Destroyed || !owner.m_GameObject.activeInHierarchy)
			{
				Console.Error.WriteLine("Error: Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.m_Owner = owner;
			co.m_Routine = routine;
			s_Coroutines.Add(co);
			StepCoroutine(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in s_Coroutines)
			{
				if (ReferenceEquals(co.m_Owner, owner))
					co.m_Done = true;
			}
			s_Coroutines.RemoveAll(co => co.m_Done);
		}

		private static void StepCoroutine(Coroutine co)
		{
			co.m_LastFrame = s_FrameCount;
			bool more;
			try
			{
				more = co.m_Routine.MoveNext();
			}
			catch (Exception ex)
			{
				Report(ex);
				more = false;
			}
			if (!more)
			{
				co.m_Done = true;
				s_Coroutines.Remove(co);
				return;
			}
			object y = co.m_Routine.Current;
			co.m_Wait = y;
			WaitForSeconds w = y as WaitForSeconds;
			if (w != null)
				co.m_ResumeAt = s_Time + w.m_Seconds;
		}

		private static bool IsReady(Coroutine co)
		{
			if (co.m_LastFrame == s_FrameCount)
				return false;
			object wait = co.m_Wait;
			if (wait == null)
				return true;
			if (wait is WaitForSeconds)
				return s_Time + Epsilon >= co.m_ResumeAt;
			WWW www = wait as WWW;
			if (www != null)
				return www.isDone;
			Coroutine other = wait as Coroutine;
			if (other != null)
				return other.m_Done;
			return true;
		}

		private static void RunCoroutines()
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (co.m_Done)
					continue;
				MonoBehaviour owner = co.m_Owner;
				if (owner.m_Destroyed || !owner.m_GameObject.activeInHierarchy)
				{
					co.m_Done = true;
					s_Coroutines.Remove(co);
					continue;
				}
				if (IsReady(co))
					StepCoroutine(co);
			}
		}

		// ---------------------------------------------------------------- Invoke

		internal static void AddInvoke(MonoBehaviour owner, string method, float time)
		{
			InvokeEntry e = new InvokeEntry();
			e.Owner = owner;
			e.Method = method;
			e.Due = s_Time + time;
			s_Invokes.Add(e);
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			s_Invokes.RemoveAll(e => ReferenceEquals(e.Owner, owner) && (method == null || e.Method == method));
		}

		private static void RunInvokes()
		{
			List<InvokeEntry> due = s_Invokes.FindAll(e => e.Due <= s_Time + Epsilon);
			foreach (InvokeEntry e in due)
			{
				if (!s_Invokes.Remove(e))
					continue; // cancelled by an earlier call this frame
				if (e.Owner.m_Destroyed)
					continue;
				MethodInfo mi = FindMethod(e.Owner.GetType(), e.Method, 0);
				if (mi == null)
					Console.Error.WriteLine("Error: Trying to Invoke method: " + e.Owner.GetType().Name + "." + e.Method + " couldn't be called.");
				else
					Call(mi, e.Owner, null);
			}
		}

		// ---------------------------------------------------------------- Destroy

		internal static void QueueDestroy(Object obj, float t)
		{
			if (ReferenceEquals(obj, null) || obj.m_Destroyed)
				return;
			DestroyEntry e = new DestroyEntry();
			e.Target = obj;
			e.Due = s_Time + t;
			s_Destroys.Add(e);
		}

		private static void RunDestroys()
		{
			for (int pass = 0; pass < 100; pass++)
			{
				List<DestroyEntry> due = s_Destroys.FindAll(e => e.Due <= s_Time + Epsilon);
				if (due.Count == 0)
					break;
				s_Destroys.RemoveAll(e => e.Due <= s_Time + Epsilon);
				foreach (DestroyEntry e in due)
					DestroyNow(e.Target);
			}
		}

		private static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed)
				return;
			GameObject go = obj as GameObject;
			if (!ReferenceEquals(go, null))
			{
				DestroyGameObject(go);
				return;
			}
			Component comp = obj as Component;
			if (!ReferenceEquals(comp, null))
			{
				if (comp is Transform)
				{
					Console.Error.WriteLine("Error: Can't destroy Transform component of '" + comp.name + "'.");
					return;
				}
				if (!ReferenceEquals(comp.m_GameObject, null) && comp.m_GameObject.m_IsAsset)
				{
					Console.Error.WriteLine("Error: Destroying assets is not permitted to avoid data loss.");
					return;
				}
				BeforeDestroy(comp);
				comp.m_Destroyed = true;
				if (!ReferenceEquals(comp.m_GameObject, null))
					comp.m_GameObject.m_Components.Remove(comp);
				s_Components.Remove(comp);
				ForgetOwner(comp);
				return;
			}
			obj.m_Destroyed = true;
		}

		private static void BeforeDestroy(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (ReferenceEquals(mb, null))
				return;
			if (mb.m_EnabledState)
			{
				mb.m_EnabledState = false;
				CallMessage(mb, "OnDisable");
			}
			if (mb.m_Awoken)
				CallMessage(mb, "OnDestroy");
		}

		private static void ForgetOwner(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (ReferenceEquals(mb, null))
				return;
			s_Invokes.RemoveAll(e => ReferenceEquals(e.Owner, mb));
			StopCoroutines(mb);
		}

		private static void CollectTree(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform child in go.m_Transform.m_Children)
				CollectTree(child.m_GameObject, list);
		}

		private static void DestroyGameObject(GameObject go)
		{
			if (go.m_IsAsset)
			{
				Console.Error.WriteLine("Error: Destroying assets is not permitted to avoid data loss.");
				return;
			}
			List<GameObject> tree = new List<GameObject>();
			CollectTree(go, tree);
			foreach (GameObject g in tree)
			{
				foreach (Component c in g.m_Components.ToArray())
				{
					if (!c.m_Destroyed)
						BeforeDestroy(c);
				}
			}
			if (go.m_Destroyed)
				return;
			foreach (GameObject g in tree)
			{
				g.m_Destroyed = true;
				foreach (Component c in g.m_Components)
					c.m_Destroyed = true;
			}
			s_Components.RemoveAll(c => c.m_Destroyed);
			s_Invokes.RemoveAll(e => e.Owner.m_Destroyed);
			foreach (Coroutine co in s_Coroutines)
			{
				if (co.m_Owner.m_Destroyed)
					co.m_Done = true;
			}
			s_Coroutines.RemoveAll(co => co.m_Done);
			Transform parent = go.m_Transform.m_Parent;
			if (ReferenceEquals(parent, null))
				s_Roots.Remove(go);
			else
				parent.m_Children.Remove(go.m_Transform);
			go.m_Transform.m_Parent = null;
		}
	}

	public static class Time
	{
		public static float time
		{
			get { return (float)Engine.s_Time; }
		}

		public static float deltaTime
		{
			get { return Engine.s_DeltaTime; }
		}

		public static float realtimeSinceStartup
		{
			get { return (float)Engine.s_RealTime; }
		}
	}
}
