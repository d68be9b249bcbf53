// Stand-in for Unity's UI and event system (UnityEngine.UI, UnityEngine.Events,
// UnityEngine.EventSystems): texts, images and buttons hold what they show; a button's onClick runs
// its listeners; the pointer is never over UI.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	/// <summary>
	/// Persistent calls are the ones a scene wires (a method of an object, with its arguments); an
	/// Instantiate copy keeps them, pointed at the copies. Listeners added at run time are not copied.
	/// </summary>
	public class UnityEvent
	{
		readonly List<KeyValuePair<Object, KeyValuePair<string, object[]>>> m_PersistentCalls = new List<KeyValuePair<Object, KeyValuePair<string, object[]>>>();
		readonly List<UnityAction> m_Listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { m_Listeners.Add(call); }

		public void AddPersistentListener(Object target, string method, params object[] args)
		{
			m_PersistentCalls.Add(new KeyValuePair<Object, KeyValuePair<string, object[]>>(target, new KeyValuePair<string, object[]>(method, args)));
		}

		public int GetPersistentEventCount() { return m_PersistentCalls.Count; }

		public Object GetPersistentTarget(int index) { return m_PersistentCalls[index].Key; }

		public string GetPersistentMethodName(int index) { return m_PersistentCalls[index].Value.Key; }

		internal T CopyTo<T>(T copy, System.Func<object, object> remap) where T : UnityEvent
		{
			foreach (var c in m_PersistentCalls)
			{
				copy.AddPersistentListener((Object)remap(c.Key), c.Value.Key, c.Value.Value);
			}
			return copy;
		}

		public void Invoke()
		{
			foreach (var c in m_PersistentCalls.ToArray())
			{
				c.Key.GetType().GetMethod(c.Value.Key, System.Array.ConvertAll(c.Value.Value, a => a.GetType())).Invoke(c.Key, c.Value.Value);
			}
			foreach (UnityAction call in m_Listeners.ToArray())
			{
				call();
			}
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform { get { return (RectTransform)transform; } }
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Button : Behaviour
	{
		public class ButtonClickedEvent : Events.UnityEvent
		{
		}

		public bool interactable = true;
		[SerializeField]
		ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick { get { return m_OnClick; } }
	}

	public class CanvasScaler : Behaviour
	{
		public float matchWidthOrHeight = 1f;
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : Behaviour
	{
		public static EventSystem current { get; private set; }

		void OnEnable()
		{
			current = this;
		}

		public bool IsPointerOverGameObject()
		{
			return false;
		}
	}
}
