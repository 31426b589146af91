// Stand-in for Unity's GameObject, Component, Behaviour and MonoBehaviour: plain, only what the project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> components = new List<Component>();
		[NonSerialized] internal bool m_active = true;
		public int layer { get; set; }
		public string tag { get; set; } = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			Attach(new Transform());
			Engine.objects.Add(this);
		}

		public Transform transform => (Transform)components[0];
		public bool activeSelf => m_active;
		public bool activeInHierarchy => !destroyed && m_active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			// Changing a destroyed object is silently ignored in this stub, where Unity throws a
			// MissingReferenceException.
			if (m_active == value || destroyed) return;
			m_active = value;
			Engine.Refresh(this);
		}

		internal Component Attach(Component c)
		{
			c.m_go = this;
			components.Add(c);
			return c;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			// This stub swaps the abstract Collider for a BoxCollider. Unity refuses to add an
			// abstract component and logs an error instead.
			if (type == typeof(Collider)) type = typeof(BoxCollider);
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type need in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (need != null && GetComponent(need) == null) AddComponent(need);
			Component c = Attach((Component)Activator.CreateInstance(type, true));
			if (c is MonoBehaviour mb)
			{
				Engine.behaviours.Add(mb);
				Engine.Refresh(new[] { mb });
			}
			return c;
		}

		// T may be an interface.
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T[] GetComponents<T>() => components.OfType<T>().ToArray();

		// Self first, then the children depth first; inactive objects are skipped.
		public T GetComponentInChildren<T>()
		{
			Component own = activeInHierarchy ? GetComponent(typeof(T)) : null;
			if (own != null) return (T)(object)own;
			foreach (Transform child in transform)
			{
				T found = child.gameObject.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return default;
		}

		// Calls the method of that name (any access, 0 or 1 parameter) on every script of this object, if active.
		public void SendMessage(string methodName) => Send(methodName, new object[0]);
		public void SendMessage(string methodName, object value) => Send(methodName, new[] { value });
		public void SendMessage(string methodName, object value, SendMessageOptions options) => Send(methodName, new[] { value }, options);

		void Send(string methodName, object[] args, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!activeInHierarchy) return;
			bool received = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed)
					received |= Engine.Call(mb, methodName, false, args);
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Collider collider => GetComponent<Collider>();
		public Renderer renderer => GetComponent<Renderer>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Animation animation => GetComponent<Animation>();
		public Camera camera => GetComponent<Camera>();
		public Light light => GetComponent<Light>();
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject m_go;

		public GameObject gameObject => m_go;
		public Transform transform => m_go.transform;
		public override string name { get { return m_go.name; } set { m_go.name = value; } }

		public T GetComponent<T>() => m_go.GetComponent<T>();
		public Component GetComponent(Type type) => m_go.GetComponent(type);
		public T[] GetComponents<T>() => m_go.GetComponents<T>();
		public T GetComponentInChildren<T>() => m_go.GetComponentInChildren<T>();
		public void SendMessage(string methodName) => m_go.SendMessage(methodName);
		public void SendMessage(string methodName, object value) => m_go.SendMessage(methodName, value);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => m_go.SendMessage(methodName, value, options);

		public Rigidbody rigidbody => m_go.rigidbody;
		public Collider collider => m_go.collider;
		public Renderer renderer => m_go.renderer;
		public AudioSource audio => m_go.audio;
		public Animation animation => m_go.animation;
		public Camera camera => m_go.camera;
		public Light light => m_go.light;
	}

	public class Behaviour : Component
	{
		bool m_enabled = true;

		// Scripts get OnEnable/OnDisable when this changes on an active object.
		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				if (this is MonoBehaviour mb) Engine.UpdateState(mb);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		// awoken: Awake ran; started: Start ran; live: enabled on an active object (OnEnable sent).
		[NonSerialized] internal bool awoken, started, live;

		// Runs the routine at once up to its first yield, as Unity does.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = this, routine = routine };
			Engine.coroutines.Add(co);
			Engine.Advance(co);
			return co;
		}

		public void StopAllCoroutines() => Engine.StopCoroutines(this);
	}
}
