// Stand-in for the iTween library: plain, only what the project calls. One component per running tween.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInOutQuad, easeInOutCubic, easeInExpo, easeOutExpo, easeOutElastic }

	// Holds the camera fade amount (0 clear .. 1 covered).
	public class CameraFade : MonoBehaviour
	{
		public float amount;
	}

	public static GameObject CameraFadeObject;

	static readonly List<iTween> s_tweens = new List<iTween>();

	string m_type;
	float m_time;
	float m_elapsed;
	EaseType m_ease;
	string m_onComplete;
	bool m_done;
	// Reads the start values when the tween begins (after its delay) and returns the per-frame apply.
	Func<Action<float>> m_begin;
	Action<float> m_apply;

	// Pairs of key and value; keys are case-insensitive ("easeType" = "easetype").
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	public static void Init(GameObject target)
	{
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Vector3 to = (Vector3)args["position"];
		Transform t = target.transform;
		Launch(target, args, "move", () => { Vector3 from = t.position; return f => t.position = from + (to - from) * f; });
	}

	public static void ScaleTo(GameObject target, Vector3 scale, float time)
	{
		ScaleTo(target, Hash("scale", scale, "time", time));
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Vector3 to = (Vector3)args["scale"];
		Transform t = target.transform;
		Launch(target, args, "scale", () => { Vector3 from = t.localScale; return f => t.localScale = from + (to - from) * f; });
	}

	// Turns each Euler angle the short way round to "rotation".
	public static void RotateTo(GameObject target, Hashtable args)
	{
		Vector3 to = (Vector3)args["rotation"];
		Transform t = target.transform;
		Launch(target, args, "rotate", () =>
		{
			Vector3 from = t.eulerAngles;
			Vector3 turn = new Vector3(ShortAngle(to.x - from.x), ShortAngle(to.y - from.y), ShortAngle(to.z - from.z));
			return f => t.rotation = Quaternion.Euler(from + turn * f);
		});
	}

	public static void ColorTo(GameObject target, Color color, float time)
	{
		Launch(target, Hash("time", time), "color", () => { Color from = GetColor(target); return f => SetColor(target, from + (color - from) * f); });
	}

	// Shows "color" at once and tweens back to the current colour.
	public static void ColorFrom(GameObject target, Color color, float time)
	{
		Color original = GetColor(target);
		SetColor(target, color);
		Launch(target, Hash("time", time), "color", () => f => SetColor(target, color + (original - color) * f));
	}

	// Each frame sends "onupdate" to the target with the current float, Color or Vector3.
	public static void ValueTo(GameObject target, Hashtable args)
	{
		object from = args["from"], to = args["to"];
		string onUpdate = (string)args["onupdate"];
		Func<float, object> value;
		if (from is Color)
			value = f => (Color)from + ((Color)to - (Color)from) * f;
		else if (from is Vector3)
			value = f => (Vector3)from + ((Vector3)to - (Vector3)from) * f;
		else
			value = f => Mathf.LerpUnclamped(Convert.ToSingle(from), Convert.ToSingle(to), f);
		Launch(target, args, "value", () => f => target.SendMessage(onUpdate, value(f)));
	}

	// Random offsets up to "amount" that shrink to zero; ends at the original position.
	public static void ShakePosition(GameObject target, Vector3 amount, float time)
	{
		Transform t = target.transform;
		Launch(target, Hash("time", time, "easetype", EaseType.linear), "shake", () =>
		{
			Vector3 origin = t.position;
			return f =>
			{
				Vector3 a = amount * (1f - f);
				t.position = origin + new Vector3(UnityEngine.Random.Range(-a.x, a.x), UnityEngine.Random.Range(-a.y, a.y), UnityEngine.Random.Range(-a.z, a.z));
			};
		});
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween tween in Running(target, null))
			tween.Finish();
	}

	public static GameObject CameraFadeAdd()
	{
		if (CameraFadeObject == null)
		{
			CameraFadeObject = new GameObject("iTween Camera Fade");
			CameraFadeObject.AddComponent<CameraFade>();
		}
		return CameraFadeObject;
	}

	// Tweens the camera fade "amount" over "time".
	public static void CameraFadeTo(Hashtable args)
	{
		float to = Convert.ToSingle(args["amount"]);
		CameraFade fade = CameraFadeAdd().GetComponent<CameraFade>();
		Launch(CameraFadeObject, args, "camerafade", () => { float from = fade.amount; return f => fade.amount = Mathf.LerpUnclamped(from, to, f); });
	}

	// Length of the Catmull-Rom path through the points, summed over 20 samples per point.
	public static float PathLength(Vector3[] path)
	{
		Vector3[] pts = ControlPoints(path);
		int samples = path.Length * 20;
		float length = 0f;
		Vector3 prev = Interp(pts, 0f);
		for (int i = 1; i <= samples; i++)
		{
			Vector3 p = Interp(pts, i / (float)samples);
			length += Vector3.Distance(prev, p);
			prev = p;
		}
		return length;
	}

	// The point at "percent" (clamped to 0..1) along the Catmull-Rom path through the points.
	public static Vector3 PointOnPath(Vector3[] path, float percent)
	{
		return path.Length < 2 ? path[0] : Interp(ControlPoints(path), Mathf.Clamp01(percent));
	}

	// The path with an extra point mirrored beyond each end.
	static Vector3[] ControlPoints(Vector3[] path)
	{
		int n = path.Length;
		Vector3[] pts = new Vector3[n + 2];
		Array.Copy(path, 0, pts, 1, n);
		pts[0] = path[0] + (path[0] - path[Math.Min(1, n - 1)]);
		pts[n + 1] = path[n - 1] + (path[n - 1] - path[Math.Max(n - 2, 0)]);
		return pts;
	}

	static Vector3 Interp(Vector3[] pts, float t)
	{
		int sections = pts.Length - 3;
		int i = Math.Max(Math.Min((int)Math.Floor(t * sections), sections - 1), 0);
		float u = t * sections - i;
		Vector3 a = pts[i], b = pts[i + 1], c = pts[i + 2], d = pts[i + 3];
		return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u + 2f * b);
	}

	static void Launch(GameObject target, Hashtable args, string type, Func<Action<float>> begin)
	{
		// A new tween replaces a running one of the same kind; value tweens run side by side.
		if (type != "value")
			foreach (iTween old in Running(target, type))
				old.Finish();
		iTween tween = target.AddComponent<iTween>();
		tween.m_type = type;
		tween.m_time = Convert.ToSingle(args["time"] ?? 1f);
		tween.m_elapsed = -Convert.ToSingle(args["delay"] ?? 0f);
		object ease = args["easetype"];
		tween.m_ease = ease == null ? EaseType.easeOutExpo : ease is string ? (EaseType)Enum.Parse(typeof(EaseType), (string)ease, true) : (EaseType)ease;
		tween.m_onComplete = (string)args["oncomplete"];
		tween.m_begin = begin;
		s_tweens.Add(tween);
	}

	static List<iTween> Running(GameObject target, string type)
	{
		s_tweens.RemoveAll(t => t == null || t.m_done);
		return s_tweens.FindAll(t => t.gameObject == target && (type == null || t.m_type == type));
	}

	void Update()
	{
		if (m_done)
			return;
		m_elapsed += Time.deltaTime;
		if (m_elapsed < 0f)
			return;
		if (m_apply == null)
			m_apply = m_begin();
		float p = m_time > 0f ? Mathf.Clamp01(m_elapsed / m_time) : 1f;
		m_apply(Ease(m_ease, p));
		if (p < 1f)
			return;
		Finish();
		if (!string.IsNullOrEmpty(m_onComplete))
			gameObject.SendMessage(m_onComplete);
	}

	void Finish()
	{
		m_done = true;
		enabled = false;
		Destroy(this);
	}

	static float Ease(EaseType ease, float t)
	{
		switch (ease)
		{
			case EaseType.linear: return t;
			case EaseType.easeInOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
			case EaseType.easeInOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - 4f * (1f - t) * (1f - t) * (1f - t);
			case EaseType.easeInExpo: return t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
			case EaseType.easeOutElastic:
				// Springs past the end and wobbles in to 1.
				return t <= 0f || t >= 1f ? t : Mathf.Pow(2f, -10f * t) * Mathf.Sin((t - 0.075f) * 2f * Mathf.PI / 0.3f) + 1f;
			default: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
		}
	}

	static float ShortAngle(float degrees)
	{
		degrees %= 360f;
		return degrees > 180f ? degrees - 360f : degrees < -180f ? degrees + 360f : degrees;
	}

	static Color GetColor(GameObject go)
	{
		return go.light != null ? go.light.color : go.renderer.material.color;
	}

	static void SetColor(GameObject go, Color color)
	{
		if (go.light != null)
			go.light.color = color;
		else
			go.renderer.material.color = color;
	}
}
