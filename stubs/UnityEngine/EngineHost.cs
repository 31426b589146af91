// Stand-in for Unity's player loop: EngineHost (for the example and the tests) steps frames; Engine keeps the scene's
// objects, sends the script messages, runs coroutines and the deferred destroys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		// One frame is one fixed step.
		public const float FrameTime = 0.02f;

		// Each frame: Start for new scripts, FixedUpdate, physics, Update, coroutines, LateUpdate, end-of-frame
		// coroutines, then the destroys that are due.
		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++)
			{
				Time.frameCount++;
				Time.now = Time.frameCount * 0.02;
				Time.deltaTime = FrameTime;
				Engine.RunStarts();
				Engine.Broadcast("FixedUpdate");
				Physics.Simulate();
				Engine.RunStarts();
				Engine.Broadcast("Update");
				Engine.ResumeCoroutines(false);
				Engine.Broadcast("LateUpdate");
				Engine.ResumeCoroutines(true);
				Engine.RunDestroys();
			}
		}

		public static void Run(float seconds) => Step((int)Math.Ceiling(Math.Round(seconds / (double)FrameTime, 3)));

		// Holds mouse button 0 down for exactly one frame at that screen position.
		public static void Click(Vector3 screenPosition)
		{
			Input.mousePosition = screenPosition;
			Input.pressed[0] = true;
			Step();
			Input.pressed[0] = false;
		}

		// Forgets every object (no messages) and puts the engine's global state back as at start.
		public static void Reset()
		{
			foreach (GameObject go in Engine.objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			Engine.objects.Clear();
			Engine.behaviours.Clear();
			foreach (Coroutine co in Engine.coroutines) co.done = true;
			Engine.coroutines.Clear();
			Engine.destroys.Clear();
			Physics.Reset();
			Gizmos.Drawn.Clear();
			Gizmos.color = Color.white;
			Shader.s_colors.Clear();
			Shader.s_floats.Clear();
			RenderSettings.Reset();
			Time.now = 0;
			Time.frameCount = 0;
			Time.deltaTime = FrameTime;
			Input.mousePosition = Vector3.zero;
			Array.Clear(Input.pressed, 0, Input.pressed.Length);
			AudioListener.volume = 1f;
			Screen.SetResolution(1024, 768, true);
			QualitySettings.SetQualityLevel(3);
			Random.seed = 0;
			PlayerPrefs.Reload();
		}
	}

	internal static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<(Object obj, double at)> destroys = new List<(Object, double)>();
		internal static long phase;
		static readonly Dictionary<(Type, string, int, bool), MethodInfo> s_methods = new Dictionary<(Type, string, int, bool), MethodInfo>();

		// A method of that name, whatever its access, from the runtime type up; exact: argc parameters, otherwise 0 or 1.
		static MethodInfo Find(Type type, string name, int argc, bool exact)
		{
			var key = (type, name, argc, exact);
			if (s_methods.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo[] named = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && !m.ContainsGenericParameters).ToArray();
				found = named.FirstOrDefault(m => m.GetParameters().Length == argc) ?? (exact ? null : named.FirstOrDefault(m => m.GetParameters().Length <= 1));
			}
			return s_methods[key] = found;
		}

		// Calls a message on a script; false if it has none. Exceptions are logged, as Unity does; a returned
		// IEnumerator runs as a coroutine.
		internal static bool Call(MonoBehaviour mb, string name, bool exact, params object[] args)
		{
			MethodInfo m = Find(mb.GetType(), name, args.Length, exact);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length != args.Length)
				args = ps.Length == 0 ? new object[0] : new[] { ps[0].HasDefaultValue ? ps[0].DefaultValue : ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null };
			try
			{
				if (m.Invoke(mb, args) is IEnumerator routine) mb.StartCoroutine(routine);
			}
			catch (Exception e)
			{
				Debug.LogError((e as TargetInvocationException)?.InnerException ?? e);
			}
			return true;
		}

		static void Collect(GameObject go, List<MonoBehaviour> scripts, List<Object> all)
		{
			all?.Add(go);
			foreach (Component c in go.components)
			{
				all?.Add(c);
				if (c is MonoBehaviour mb) scripts.Add(mb);
			}
			foreach (Transform child in go.transform) Collect(child.gameObject, scripts, all);
		}

		internal static void Refresh(GameObject root)
		{
			var scripts = new List<MonoBehaviour>();
			Collect(root, scripts, null);
			Refresh(scripts);
		}

		// Awake for scripts whose object is now active for the first time, then OnEnable/OnDisable where the state changed.
		internal static void Refresh(IList<MonoBehaviour> scripts)
		{
			foreach (MonoBehaviour mb in scripts)
				if (!mb.awoken && !mb.destroyed && mb.gameObject.activeInHierarchy)
				{
					mb.awoken = true;
					Call(mb, "Awake", true);
				}
			foreach (MonoBehaviour mb in scripts) UpdateState(mb);
		}

		internal static void UpdateState(MonoBehaviour mb)
		{
			bool active = !mb.destroyed && mb.gameObject.activeInHierarchy;
			if (!active) StopCoroutines(mb);
			bool on = active && mb.awoken && mb.enabled;
			if (on == mb.live) return;
			mb.live = on;
			Call(mb, on ? "OnEnable" : "OnDisable", true);
		}

		internal static void RunStarts()
		{
			for (bool again = true; again;)
			{
				again = false;
				foreach (MonoBehaviour mb in behaviours.ToArray())
					if (mb.live && !mb.started)
					{
						mb.started = again = true;
						Call(mb, "Start", true);
					}
			}
		}

		internal static void Broadcast(string message)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.live && mb.started) Call(mb, message, true);
		}

		internal static void Advance(Coroutine co)
		{
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { Debug.LogError(e); more = false; }
			if (co.done) return;
			if (!more)
			{
				co.done = true;
				coroutines.Remove(co);
				if (co.waiter != null && !co.waiter.done) Advance(co.waiter);
				return;
			}
			co.wait = co.routine.Current;
			co.frame = Time.frameCount;
			co.phase = phase;
			if (co.wait is WaitForSeconds w) co.until = Time.now + w.seconds;
			if (co.wait is Coroutine c) c.waiter = co;
		}

		// null and WaitForSeconds resume on a later frame, WaitForEndOfFrame in the end-of-frame pass; a coroutine
		// waiting for another resumes when that one ends.
		internal static void ResumeCoroutines(bool endOfFrame)
		{
			long now = ++phase;
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || co.phase >= now || (co.wait is WaitForEndOfFrame) != endOfFrame) continue;
				if (!endOfFrame && co.frame >= Time.frameCount) continue;
				if (co.wait is WaitForSeconds && Time.now < co.until - 1e-5) continue;
				if (co.wait is Coroutine c && !c.done) continue;
				Advance(co);
			}
		}

		internal static void StopCoroutines(MonoBehaviour mb)
		{
			foreach (Coroutine co in coroutines.ToArray())
				if (ReferenceEquals(co.owner, mb))
				{
					co.done = true;
					coroutines.Remove(co);
				}
		}

		internal static void RunDestroys()
		{
			for (int i; (i = destroys.FindIndex(d => d.at <= Time.now + 1e-5)) >= 0;)
			{
				Object obj = destroys[i].obj;
				destroys.RemoveAt(i);
				DestroyNow(obj);
			}
		}

		// Destroys at once: a GameObject with its children and components, or a single component. Scripts get
		// OnDisable then OnDestroy.
		internal static void DestroyNow(Object obj)
		{
			if (!obj) return;
			if (obj is Transform)
			{
				Debug.LogError("Destroying the Transform component is not allowed; destroy the GameObject.");
				return;
			}
			var scripts = new List<MonoBehaviour>();
			var all = new List<Object>();
			if (obj is GameObject go) Collect(go, scripts, all);
			else
			{
				all.Add(obj);
				if (obj is MonoBehaviour one) scripts.Add(one);
			}
			foreach (MonoBehaviour mb in scripts)
			{
				StopCoroutines(mb);
				if (mb.live)
				{
					mb.live = false;
					Call(mb, "OnDisable", true);
				}
			}
			foreach (MonoBehaviour mb in scripts)
				if (mb.awoken) Call(mb, "OnDestroy", true);
			if (obj is GameObject root) root.transform.Unlink();
			foreach (Object o in all)
			{
				if (o is GameObject g) objects.Remove(g);
				if (o is MonoBehaviour mb) behaviours.Remove(mb);
				if (o is Component c && !(obj is GameObject)) c.gameObject.components.Remove(c);
				o.destroyed = true;
			}
		}
	}
}
