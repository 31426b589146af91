using UnityEngine;

/// <summary>
/// Slides its panel in from m_offset whenever it is enabled; Disable slides it back out and then
/// deactivates the panel.
/// </summary>
public class HUDAnimateOnEnable : MonoBehaviour
{
	public Vector3 m_offset = new Vector3(0, -600, 0);
	public float m_duration = 0.5f;
	TweenPosition m_tween;

	void Awake()
	{
		Vector3 shown = transform.localPosition;
		m_tween = gameObject.AddComponent<TweenPosition>();
		m_tween.from = shown + m_offset;
		m_tween.to = shown;
		m_tween.duration = m_duration;
		m_tween.enabled = false;
	}

	void OnEnable()
	{
		m_tween.onFinished = null;
		// Play sets the direction first, so Reset then puts the panel back at the offset.
		m_tween.Play(true);
		m_tween.Reset();
	}

	public void Disable()
	{
		m_tween.onFinished = OnHidden;
		m_tween.Play(false);
	}

	void OnHidden(UITweener tween)
	{
		gameObject.SetActive(false);
	}
}
