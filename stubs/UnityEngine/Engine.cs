// Stand-in for the Unity engine's player loop: Behaviour and MonoBehaviour with Awake, OnEnable,
// Start, Update and OnDisable found by reflection, coroutines and their yield instructions, and the
// one static entry (Engine) through which a host loads its scene and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool m_Awoken;
		internal bool m_Started;
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>
		/// The first step runs at once. On an inactive object nothing starts, and the error is
		/// logged, as in Unity.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { m_Routine = routine, m_Owner = this };
			if (Engine.Step(c))
			{
				Engine.s_Coroutines.Add(c);
			}
			return c;
		}
	}

	public sealed class Coroutine
	{
		internal IEnumerator m_Routine;
		internal MonoBehaviour m_Owner;
		internal int m_Frame;
		internal float m_ResumeAt;
		internal bool m_EndOfFrame;
		internal bool m_Dead;
	}

	public sealed class WaitForSeconds
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame
	{
	}

	public sealed class WaitForFixedUpdate
	{
	}

	public static class Engine
	{
		internal static readonly List<GameObject> s_Objects = new List<GameObject>();
		internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
		static bool s_Loaded;
		static int s_Frame;

		/// <summary>
		/// Run once a frame after the scripts' Update, as a library's own updater would be.
		/// </summary>
		public static event Action FrameUpdate;

		public static IEnumerable<GameObject> Objects { get { return s_Objects.ToArray(); } }

		/// <summary>
		/// Called by the host once its scene is built and wired: active objects wake.
		/// </summary>
		public static void Load()
		{
			s_Loaded = true;
			foreach (GameObject go in s_Objects.ToArray())
			{
				if (go.activeInHierarchy)
				{
					foreach (Component c in go.m_Components.ToArray())
					{
						if (c is Behaviour)
						{
							Wake((Behaviour)c);
						}
					}
				}
			}
		}

		/// <summary>
		/// Destroys every object, so the next scene starts clean.
		/// </summary>
		public static void Unload()
		{
			s_Loaded = false;
			foreach (GameObject go in s_Objects.ToArray())
			{
				MarkDestroyed(go);
			}
			s_Coroutines.Clear();
			FrameUpdate = null;
		}

		public static void RunFrame()
		{
			s_Frame++;
			Time.time += Time.deltaTime;
			foreach (Behaviour b in LiveBehaviours())
			{
				if (!b.m_Started && b.enabled && b.gameObject.activeInHierarchy)
				{
					b.m_Started = true;
					Call(b, "Start");
				}
			}
			foreach (Behaviour b in LiveBehaviours())
			{
				if (b.m_Started && b.enabled && b.gameObject.activeInHierarchy)
				{
					Call(b, "Update");
				}
			}
			foreach (Coroutine c in s_Coroutines.ToArray())
			{
				if (!c.m_EndOfFrame && c.m_Frame < s_Frame && Time.time >= c.m_ResumeAt)
				{
					Resume(c);
				}
			}
			Guard(FrameUpdate);
			foreach (Coroutine c in s_Coroutines.ToArray())
			{
				if (c.m_EndOfFrame)
				{
					Resume(c);
				}
			}
			s_Coroutines.RemoveAll(c => c.m_Dead);
			Input.EndFrame();
		}

		public static void Run(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++)
			{
				RunFrame();
			}
		}

		static List<Behaviour> LiveBehaviours()
		{
			var list = new List<Behaviour>();
			foreach (GameObject go in s_Objects)
			{
				foreach (Component c in go.m_Components)
				{
					if (c is Behaviour)
					{
						list.Add((Behaviour)c);
					}
				}
			}
			return list;
		}

		static void Resume(Coroutine c)
		{
			if (c.m_Dead || !c.m_Owner.gameObject.activeInHierarchy)
			{
				c.m_Dead = true;
				return;
			}
			if (!Step(c))
			{
				c.m_Dead = true;
			}
		}

		/// <summary>
		/// Runs a coroutine to its next yield and notes what it waits for; false once it has ended.
		/// </summary>
		internal static bool Step(Coroutine c)
		{
			c.m_EndOfFrame = false;
			bool more = false;
			Guard(() => more = c.m_Routine.MoveNext());
			if (!more)
			{
				return false;
			}
			object wait = c.m_Routine.Current;
			c.m_Frame = s_Frame;
			c.m_ResumeAt = wait is WaitForSeconds ? Time.time + ((WaitForSeconds)wait).m_Seconds : 0;
			c.m_EndOfFrame = wait is WaitForEndOfFrame;
			return true;
		}

		internal static void Wake(Behaviour b)
		{
			if (!s_Loaded)
			{
				return;
			}
			if (!b.m_Awoken)
			{
				b.m_Awoken = true;
				Call(b, "Awake");
			}
			if (b.enabled && b.gameObject.activeInHierarchy)
			{
				Call(b, "OnEnable");
			}
		}

		/// <summary>
		/// Runs OnEnable (and a first Awake) or OnDisable through the part of the hierarchy whose
		/// activeInHierarchy changed; coroutines of what went inactive stop.
		/// </summary>
		internal static void OnActiveChanged(GameObject go, bool active)
		{
			if (!s_Loaded)
			{
				return;
			}
			foreach (Component c in go.m_Components.ToArray())
			{
				if (!(c is Behaviour))
				{
					continue;
				}
				if (active)
				{
					Wake((Behaviour)c);
				}
				else
				{
					if (((Behaviour)c).enabled && ((Behaviour)c).m_Awoken)
					{
						Call((Behaviour)c, "OnDisable");
					}
					s_Coroutines.ForEach(co => co.m_Dead |= co.m_Owner == c);
				}
			}
			foreach (Transform child in go.transform.m_Children.ToArray())
			{
				if (child.gameObject.m_Active)
				{
					OnActiveChanged(child.gameObject, active);
				}
			}
		}

		internal static void MarkDestroyed(GameObject go)
		{
			go.m_Destroyed = true;
			s_Objects.Remove(go);
			foreach (Component c in go.m_Components)
			{
				c.m_Destroyed = true;
				s_Coroutines.ForEach(co => co.m_Dead |= co.m_Owner == c);
			}
			foreach (Transform child in go.transform.m_Children.ToArray())
			{
				MarkDestroyed(child.gameObject);
			}
		}

		static void Call(Behaviour b, string method)
		{
			string key = b.GetType().FullName + "." + method;
			MethodInfo m;
			if (!s_Methods.TryGetValue(key, out m))
			{
				for (Type t = b.GetType(); m == null && t != typeof(Behaviour); t = t.BaseType)
				{
					m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				}
				s_Methods[key] = m;
			}
			if (m != null)
			{
				Guard(() => m.Invoke(b, null));
			}
		}

		/// <summary>
		/// What game code throws is logged and the frame goes on, as in Unity.
		/// </summary>
		static void Guard(Action action)
		{
			if (action == null)
			{
				return;
			}
			try
			{
				action();
			}
			catch (Exception e)
			{
				Debug.LogException(e is TargetInvocationException ? e.InnerException : e);
			}
		}
	}
}
