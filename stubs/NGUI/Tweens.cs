// Stand-in for NGUI's UITweener, TweenPosition and TweenColor: plain, only what the project calls.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, BounceIn, BackOut }
	public delegate void OnFinished(UITweener tween);

	public Method method = Method.Linear;
	public float duration = 1f;
	public float delay;
	public OnFinished onFinished;

	float m_factor;
	bool m_forward = true;
	bool m_started;
	float m_startTime;

	// Plays from the current factor toward 1 (forward) or 0 (reverse).
	public void Play(bool forward)
	{
		m_forward = forward;
		enabled = true;
	}

	// Back to the start of the current direction, applied at once.
	public void Reset()
	{
		m_started = false;
		m_factor = m_forward ? 0f : 1f;
		Sample(m_factor, false);
	}

	void Update()
	{
		if (!m_started)
		{
			m_started = true;
			m_startTime = Time.time + delay;
		}
		if (Time.time < m_startTime)
			return;
		float step = duration > 0f ? Time.deltaTime / duration : 1f;
		m_factor += m_forward ? step : -step;
		if (m_factor > 0f && m_factor < 1f)
		{
			Sample(m_factor, false);
			return;
		}
		m_factor = Mathf.Clamp01(m_factor);
		Sample(m_factor, true);
		enabled = false;
		if (onFinished != null)
			onFinished(this);
	}

	void Sample(float factor, bool isFinished)
	{
		OnUpdate(Ease(method, factor), isFinished);
	}

	static float Ease(Method method, float t)
	{
		switch (method)
		{
			case Method.BounceIn: return Bounce(t);
			case Method.BackOut:
				// Overshoots past 1 near the end and settles back at 1.
				float s = 1.70158f, u = t - 1f;
				return u * u * ((s + 1f) * u + s) + 1f;
			default: return t;
		}
	}

	// Falls in and bounces on the end value with shrinking hops; exactly 1 at the end.
	static float Bounce(float t)
	{
		if (t >= 1f) return 1f;
		const float k = 7.5625f;
		if (t < 1f / 2.75f) return k * t * t;
		if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return k * t * t + 0.75f; }
		if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return k * t * t + 0.9375f; }
		t -= 2.625f / 2.75f;
		return k * t * t + 0.984375f;
	}

	protected abstract void OnUpdate(float factor, bool isFinished);
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localPosition = from + (to - from) * factor;
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	// Colours the widget on this object, else its renderer's material, else its light.
	protected override void OnUpdate(float factor, bool isFinished)
	{
		Color c = from + (to - from) * factor;
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null)
			widget.color = c;
		else if (renderer != null)
			renderer.material.color = c;
		else if (light != null)
			light.color = c;
	}
}
