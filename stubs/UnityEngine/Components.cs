// Stand-in for the Unity engine's components that the game drives: AudioClip and AudioSource (a play
// is logged and remembered), Animator (a trigger enters the state the scene maps it to), Sprite,
// SpriteRenderer, LineRenderer and CanvasGroup. Nothing is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;

		/// <summary>
		/// The clip most recently played by any source.
		/// </summary>
		public static AudioClip lastPlayed { get; private set; }

		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
			Played(clip, volume);
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f)
		{
			Played(clip, volume);
		}

		static void Played(AudioClip clip, float volume)
		{
			lastPlayed = clip;
			Debug.Log("Sound: " + (clip == null ? "none" : clip.name) + " at volume " + volume);
		}
	}

	public struct AnimatorStateInfo
	{
		internal string m_Name;
		public float normalizedTime { get; internal set; }
		public bool IsName(string name) { return m_Name == name; }
	}

	/// <summary>
	/// SetTrigger enters the state the scene maps the trigger to; normalizedTime runs from 0 to 1
	/// over that state's length. Enabling the animator puts it back in its default state.
	/// </summary>
	public class Animator : Behaviour
	{
		[SerializeField]
		Dictionary<string, KeyValuePair<string, float>> m_Triggers = new Dictionary<string, KeyValuePair<string, float>>();
		string m_State = "";
		float m_Length = 1f;
		float m_EnteredAt;

		public void MapTrigger(string trigger, string state, float length)
		{
			m_Triggers[trigger] = new KeyValuePair<string, float>(state, length);
		}

		void OnEnable()
		{
			m_State = "";
		}

		public void SetTrigger(string trigger)
		{
			KeyValuePair<string, float> target;
			if (m_Triggers.TryGetValue(trigger, out target))
			{
				m_State = target.Key;
				m_Length = target.Value;
				m_EnteredAt = Time.time;
			}
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
		{
			return new AnimatorStateInfo { m_Name = m_State, normalizedTime = (Time.time - m_EnteredAt) / m_Length };
		}
	}

	public class Sprite : Object
	{
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
	}

	public class LineRenderer : Component
	{
		Vector3[] m_Points = new Vector3[0];

		public int positionCount
		{
			get { return m_Points.Length; }
			set { System.Array.Resize(ref m_Points, value); }
		}

		public void SetPosition(int index, Vector3 position)
		{
			m_Points[index] = position;
		}
	}

	public class CanvasGroup : Component
	{
		public float alpha = 1f;
	}
}
