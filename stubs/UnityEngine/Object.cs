// Stand-in for the Unity engine's object model: Object, GameObject, Component, Transform and
// RectTransform, with activation, Instantiate (a deep copy whose inner references point at the copies),
// Destroy and FindObjectOfType, behaving as Unity does where the game relies on it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	public class Object
	{
		internal bool m_Destroyed;
		string m_Name;

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		/// <summary>
		/// A destroyed object equals null, as in Unity.
		/// </summary>
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.m_Destroyed;
			bool bNull = (object)b == null || b.m_Destroyed;
			if (aNull || bNull)
			{
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = Clone(source, map, null);
			copy.name = source.name + "(Clone)";
			foreach (var pair in map)
			{
				if (pair.Key is Component)
				{
					CopyFields((Component)pair.Key, (Component)pair.Value, map);
				}
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			if (copy.activeSelf)
			{
				Engine.OnActiveChanged(copy, true);
			}
			return (T)map[original];
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			// This stub places the copy at the origin with no rotation, unlike Unity, whose
			// one-argument Instantiate keeps the original's position and rotation.
			return Instantiate(original, Vector3.zero, Quaternion.identity);
		}

		static GameObject Clone(GameObject source, Dictionary<Object, Object> map, Transform parent)
		{
			var go = new GameObject(source.name);
			go.m_Active = source.m_Active;
			go.transform.m_Parent = parent;
			if (parent != null)
			{
				parent.m_Children.Add(go.transform);
			}
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (Component c in source.m_Components)
			{
				if (!(c is Transform))
				{
					map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType()));
				}
			}
			foreach (Transform child in source.transform.m_Children)
			{
				Clone(child.gameObject, map, go.transform);
			}
			return go;
		}

		/// <summary>
		/// Copies what Unity serializes: public fields and [SerializeField] ones. References to objects
		/// of the copied hierarchy are pointed at their copies; arrays and lists are copied.
		/// </summary>
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Public fields marked [NonSerialized], and readonly ones, are copied here
					// too, and an object of a plain class is shared by reference, unlike Unity,
					// which skips those fields and copies serializable classes by value.
					if (f.IsPublic || f.IsDefined(typeof(SerializeField)))
					{
						f.SetValue(to, Remap(f.GetValue(from), map));
					}
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object mapped;
			if (value is Object && map.TryGetValue((Object)value, out mapped))
			{
				return mapped;
			}
			if (value is Events.UnityEvent)
			{
				return ((Events.UnityEvent)value).CopyTo((Events.UnityEvent)Activator.CreateInstance(value.GetType()), v => Remap(v, map));
			}
			if (value is Array)
			{
				var array = (Array)((Array)value).Clone();
				for (int i = 0; i < array.Length; i++)
				{
					array.SetValue(Remap(array.GetValue(i), map), i);
				}
				return array;
			}
			if (value is IList && value.GetType().IsGenericType)
			{
				var list = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in (IList)value)
				{
					list.Add(Remap(item, map));
				}
				return list;
			}
			return value;
		}

		public static void Destroy(Object obj)
		{
			var go = obj as GameObject;
			if (go == null)
			{
				// A destroyed component is only flagged, at once: it stays in its object's list
				// and no callback runs, unlike Unity, which removes it after the current frame's
				// updates and calls OnDestroy.
				obj.m_Destroyed = true;
				return;
			}
			if (go.activeInHierarchy)
			{
				Engine.OnActiveChanged(go, false);
			}
			go.transform.SetParent(null);
			Engine.MarkDestroyed(go);
		}

		/// <summary>
		/// The body is empty in this stub, unlike Unity, which keeps the object alive across scene
		/// loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object obj)
		{
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Engine.s_Objects)
			{
				if (go.activeInHierarchy)
				{
					Component c = go.GetComponent(type);
					if (c != null)
					{
						return c;
					}
				}
			}
			return null;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_Active = true;

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			// Every object starts with a RectTransform here, unlike Unity, whose constructor adds
			// a plain Transform.
			Attach(new RectTransform());
			Engine.s_Objects.Add(this);
		}

		public Transform transform { get { return (Transform)m_Components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_Active; } }

		public bool activeInHierarchy
		{
			get { return m_Active && !m_Destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (m_Active == value)
			{
				return;
			}
			bool before = activeInHierarchy;
			m_Active = value;
			if (before != activeInHierarchy)
			{
				Engine.OnActiveChanged(this, !before);
			}
		}

		internal Component Attach(Component c)
		{
			c.gameObject = this;
			m_Components.Add(c);
			return c;
		}

		/// <summary>
		/// Added to a live object after the scene has loaded, the component wakes at once.
		/// </summary>
		public T AddComponent<T>() where T : Component
		{
			var c = (T)Attach(Activator.CreateInstance<T>());
			if (activeInHierarchy && c is Behaviour)
			{
				Engine.Wake((Behaviour)(Component)c);
			}
			return c;
		}

		public Component GetComponent(Type type)
		{
			return m_Components.Find(c => type.IsInstanceOfType(c));
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Transform : Component
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return m_Parent; } set { SetParent(value); } }
		public int childCount { get { return m_Children.Count; } }
		public Transform GetChild(int i) { return m_Children[i]; }

		public Quaternion rotation
		{
			get { return m_Parent == null ? localRotation : m_Parent.rotation * localRotation; }
			set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}

		public Vector3 lossyScale
		{
			get { return m_Parent == null ? localScale : Vector3.Scale(m_Parent.lossyScale, localScale); }
		}

		public Vector3 position
		{
			get { return m_Parent == null ? localPosition : m_Parent.position + m_Parent.rotation * Vector3.Scale(m_Parent.lossyScale, localPosition); }
			set { localPosition = m_Parent == null ? value : Divide(Quaternion.Inverse(m_Parent.rotation) * (value - m_Parent.position), m_Parent.lossyScale); }
		}

		static Vector3 Divide(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
		}

		/// <summary>
		/// Keeps the world position, rotation and scale, as Unity does.
		/// </summary>
		public void SetParent(Transform newParent)
		{
			bool wasActive = gameObject.activeInHierarchy;
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			if (m_Parent != null)
			{
				m_Parent.m_Children.Remove(this);
			}
			m_Parent = newParent;
			if (newParent != null)
			{
				newParent.m_Children.Add(this);
			}
			position = pos;
			rotation = rot;
			localScale = newParent == null ? scale : Divide(scale, newParent.lossyScale);
			if (wasActive != gameObject.activeInHierarchy)
			{
				Engine.OnActiveChanged(gameObject, !wasActive);
			}
		}

		/// <summary>
		/// Finds a child by name, or by a path of names such as "a/b"; inactive children count.
		/// </summary>
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.m_Children.Find(c => c.name == part);
				if (t == null)
				{
					return null;
				}
			}
			return t;
		}
	}

	/// <summary>
	/// Anchored at the parent's centre, so anchoredPosition is the local position in the plane.
	/// </summary>
	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;

		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
	}
}
