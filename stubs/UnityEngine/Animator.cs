// Stand-in for UnityEngine's Animator, AnimatorStateInfo and RuntimeAnimatorController (Unity 4 API),
// written for this project's host. A controller is a list of states (clip length, optional next
// state) and bool-driven transitions; the Animator advances once per frame in Engine's loop.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	internal sealed class AnimState
	{
		public string Name;
		public float Length;
		public string Next; // null: the clip loops
	}

	internal sealed class AnimTransition
	{
		public string From; // null: any state
		public string Param;
		public bool Value;
		public string To;
	}

	public class RuntimeAnimatorController : Object
	{
		internal List<AnimState> m_States = new List<AnimState>();
		internal List<AnimTransition> m_Transitions = new List<AnimTransition>();

		internal AnimState FindState(string stateName)
		{
			foreach (AnimState s in m_States)
			{
				if (s.Name == stateName)
					return s;
			}
			return null;
		}
	}

	public struct AnimatorStateInfo
	{
		internal string m_Name;
		internal float m_NormalizedTime;

		public float normalizedTime
		{
			get { return m_NormalizedTime; }
		}

		public bool IsName(string name)
		{
			if (m_Name == null || name == null)
				return false;
			return name == m_Name || name == "Base Layer." + m_Name;
		}
	}

	public class Animator : Behaviour
	{
		private const string LayerPrefix = "Base Layer.";
		private RuntimeAnimatorController m_Controller;
		private AnimState m_State;
		private float m_Time;
		private Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();

		public RuntimeAnimatorController runtimeAnimatorController
		{
			get { return m_Controller; }
			set
			{
				m_Controller = value;
				m_Bools = new Dictionary<string, bool>();
				m_Time = 0f;
				m_State = Object.IsAlive(value) && value.m_States.Count > 0 ? value.m_States[0] : null;
			}
		}

		public void SetBool(string name, bool value)
		{
			m_Bools[name] = value;
		}

		public bool GetBool(string name)
		{
			bool v;
			return m_Bools.TryGetValue(name, out v) && v;
		}

		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			if (!Object.IsAlive(m_Controller) || stateName == null)
				return;
			string n = stateName.StartsWith(LayerPrefix) ? stateName.Substring(LayerPrefix.Length) : stateName;
			AnimState st = m_Controller.FindState(n);
			if (st == null)
			{
				Console.Error.WriteLine("Warning: Animator.Play: State could not be found: " + stateName);
				return;
			}
			m_State = st;
			m_Time = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime * st.Length;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			AnimatorStateInfo info = new AnimatorStateInfo();
			if (m_State != null)
			{
				info.m_Name = m_State.Name;
				info.m_NormalizedTime = m_State.Length > 0f ? m_Time / m_State.Length : 1f;
			}
			return info;
		}

		private void Enter(string stateName, float time)
		{
			AnimState st = m_Controller.FindState(stateName);
			if (st == null)
				return;
			m_State = st;
			m_Time = time;
		}

		// One frame: time in state grows; a clip with a next state moves on at its end; then the
		// first bool transition (file order) that matches is taken.
		internal void Advance(float dt)
		{
			if (!Object.IsAlive(m_Controller) || m_Controller.m_States.Count == 0)
				return;
			if (m_State == null)
				m_State = m_Controller.m_States[0];
			m_Time += dt;
			if (m_State.Next != null && m_Time >= m_State.Length)
				Enter(m_State.Next, Math.Max(0f, m_Time - m_State.Length));
			foreach (AnimTransition tr in m_Controller.m_Transitions)
			{
				if (tr.From != null && tr.From != m_State.Name)
					continue;
				if (tr.To == m_State.Name || GetBool(tr.Param) != tr.Value)
					continue;
				Enter(tr.To, 0f);
				break;
			}
		}
	}
}
