// Stand-in for the LeanTween tweening library: a small working replacement whose tweens really run
// over the engine stand-in's frames (move, moveX, moveY, scale, rotate, value) with the named easings,
// delays and callbacks.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each LeanTween call queues an LTDescr holding the target, duration and setter; Update, hooked
/// once onto Engine.FrameUpdate, ticks every queued tween and drops those that ended or lost their
/// object.
/// </summary>
public enum LeanTweenType { linear, easeInQuad, easeOutQuad, easeInCubic, easeOutCubic, easeOutSine, easeInOutCirc, easeInBack, easeOutBack }

public class LTDescr
{
	internal GameObject m_Target;
	internal float m_Time;
	internal float m_Delay;
	internal float m_Elapsed;
	internal LeanTweenType m_Ease = LeanTweenType.linear;
	internal Action m_Begin;
	internal Action<float> m_Apply;
	internal Func<float, float> m_Value = v => v;
	internal Action<float> m_OnUpdate;
	internal Action<Color> m_OnUpdateColor;
	internal Func<float, Color> m_Color;
	internal Action m_OnComplete;

	public LTDescr setDelay(float delay) { m_Delay = delay; return this; }
	public LTDescr setEase(LeanTweenType ease) { m_Ease = ease; return this; }
	public LTDescr setOnUpdate(Action<float> onUpdate) { m_OnUpdate = onUpdate; return this; }
	public LTDescr setOnUpdate(Action<Color> onUpdate) { m_OnUpdateColor = onUpdate; return this; }
	public LTDescr setOnComplete(Action onComplete) { m_OnComplete = onComplete; return this; }

	/// <summary>
	/// Moves the tween on by a frame; true once it has ended.
	/// </summary>
	internal bool Tick(float dt)
	{
		m_Elapsed += dt;
		if (m_Elapsed < m_Delay)
		{
			return false;
		}
		if (m_Begin != null)
		{
			m_Begin();
			m_Begin = null;
		}
		float t = m_Time <= 0 ? 1 : Mathf.Clamp01((m_Elapsed - m_Delay) / m_Time);
		float v = LeanTween.Ease(m_Ease, t);
		m_Apply(v);
		if (m_OnUpdate != null)
		{
			m_OnUpdate(m_Value(v));
		}
		if (m_OnUpdateColor != null)
		{
			m_OnUpdateColor(m_Color(v));
		}
		if (t < 1)
		{
			return false;
		}
		if (m_OnComplete != null)
		{
			m_OnComplete();
		}
		return true;
	}
}

/// <summary>
/// A path through points; the game builds one and uses it no further.
/// </summary>
public class LTSpline
{
	/// <summary>
	/// The points are ignored here, while LeanTween's LTSpline keeps them and builds a curve
	/// through them.
	/// </summary>
	public LTSpline(params Vector3[] pts)
	{
	}
}

public static class LeanTween
{
	static readonly List<LTDescr> s_Tweens = new List<LTDescr>();

	public static LTDescr move(GameObject go, Vector3 to, float time)
	{
		Vector3 from = Vector3.zero;
		return Add(go, time, () => from = go.transform.position, v => go.transform.position = Vector3.LerpUnclamped(from, to, v));
	}

	/// <summary>
	/// Along the point array, at an even pace over its segments.
	/// </summary>
	public static LTDescr move(GameObject go, Vector3[] path, float time)
	{
		// Each segment gets an equal share of the time, straight from point to point (3 points, v
		// = 0.75: at = 1.5, halfway from path[1] to path[2]); LeanTween reads this array as Bézier
		// control points instead.
		return Add(go, time, null, v =>
		{
			float at = Mathf.Clamp01(v) * (path.Length - 1);
			int i = Math.Min((int)at, path.Length - 2);
			go.transform.position = Vector3.LerpUnclamped(path[i], path[i + 1], at - i);
		});
	}

	public static LTDescr moveX(GameObject go, float to, float time)
	{
		float from = 0;
		return Add(go, time, () => from = go.transform.position.x, v =>
		{
			Vector3 p = go.transform.position;
			go.transform.position = new Vector3(from + (to - from) * v, p.y, p.z);
		});
	}

	public static LTDescr moveY(GameObject go, float to, float time)
	{
		float from = 0;
		return Add(go, time, () => from = go.transform.position.y, v =>
		{
			Vector3 p = go.transform.position;
			go.transform.position = new Vector3(p.x, from + (to - from) * v, p.z);
		});
	}

	public static LTDescr scale(GameObject go, Vector3 to, float time)
	{
		Vector3 from = Vector3.zero;
		return Add(go, time, () => from = go.transform.localScale, v => go.transform.localScale = Vector3.LerpUnclamped(from, to, v));
	}

	public static LTDescr rotate(GameObject go, Vector3 to, float time)
	{
		Vector3 from = Vector3.zero;
		return Add(go, time, () => from = go.transform.rotation.eulerAngles, v => go.transform.rotation = Quaternion.Euler(Vector3.LerpUnclamped(from, to, v)));
	}

	public static LTDescr value(GameObject go, float from, float to, float time)
	{
		LTDescr d = Add(go, time, null, v => { });
		d.m_Value = v => from + (to - from) * v;
		return d;
	}

	public static LTDescr value(GameObject go, Color from, Color to, float time)
	{
		LTDescr d = Add(go, time, null, v => { });
		d.m_Color = v => Color.LerpUnclamped(from, to, v);
		return d;
	}

	static LTDescr Add(GameObject go, float time, Action begin, Action<float> apply)
	{
		Engine.FrameUpdate -= Update;
		Engine.FrameUpdate += Update;
		var d = new LTDescr { m_Target = go, m_Time = time, m_Begin = begin, m_Apply = apply };
		s_Tweens.Add(d);
		return d;
	}

	/// <summary>
	/// Runs every tween a frame on; a tween whose object is destroyed is dropped.
	/// </summary>
	static void Update()
	{
		foreach (LTDescr d in s_Tweens.ToArray())
		{
			if (d.m_Target == null || d.Tick(Time.deltaTime))
			{
				s_Tweens.Remove(d);
			}
		}
	}

	internal static float Ease(LeanTweenType ease, float t)
	{
		const float s = 1.70158f;
		float u = t - 1;
		switch (ease)
		{
			case LeanTweenType.easeInQuad: return t * t;
			case LeanTweenType.easeOutQuad: return t * (2 - t);
			case LeanTweenType.easeInCubic: return t * t * t;
			case LeanTweenType.easeOutCubic: return u * u * u + 1;
			case LeanTweenType.easeOutSine: return Mathf.Sin(t * Mathf.PI / 2);
			case LeanTweenType.easeInOutCirc:
				return t < 0.5f ? (1 - (float)Math.Sqrt(1 - 4 * t * t)) / 2 : ((float)Math.Sqrt(1 - 4 * u * u) + 1) / 2;
			case LeanTweenType.easeInBack: return t * t * ((s + 1) * t - s);
			case LeanTweenType.easeOutBack: return u * u * ((s + 1) * u + s) + 1;
		}
		return t;
	}
}
