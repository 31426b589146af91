// Stand-in for Unity's Object, ScriptableObject, yield instructions and script attributes: plain, only what the project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string m_name = "";

		public virtual string name { get { return m_name; } set { m_name = value; } }

		// A destroyed object compares equal to null, as in Unity.
		static bool IsNull(Object o) => o is null || o.destroyed;
		public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);
		public override bool Equals(object o) => o is Object x ? this == x : o == null && destroyed;
		public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
		public override string ToString() => name + " (" + GetType().FullName + ")";

		public static Object Instantiate(Object original) => Clone(original, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, position, rotation);

		public static void Destroy(Object obj) => Destroy(obj, 0f);
		public static void Destroy(Object obj, float t)
		{
			if (obj) Engine.destroys.Add((obj, Time.now + t));
		}
		public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
		/// <summary>
		/// The empty body does nothing here, while Unity keeps the object alive when a new scene
		/// loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in Engine.objects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c)) found.Add(c);
			}
			return found.ToArray();
		}

		// Clones a GameObject (or a Component's GameObject) with its children and components. Fields that point into
		// the original hierarchy are re-pointed to the copy; arrays and lists are copied; delegates are not copied.
		static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				Object copy = (Object)original.MemberwiseClone();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(source, map);
			foreach (var pair in map)
				if (pair.Key is Component c && !(c is Transform))
					CopyFields(c, (Component)pair.Value, map);
			clone.name = source.name + "(Clone)";
			clone.transform.localPosition = position ?? source.transform.position;
			clone.transform.localRotation = rotation ?? source.transform.rotation;
			clone.transform.localScale = source.transform.localScale;
			foreach (var value in map.Values)
				if (value is MonoBehaviour mb) Engine.behaviours.Add(mb);
			Engine.Refresh(clone);
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name) { layer = source.layer, tag = source.tag };
			go.m_active = source.activeSelf;
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
				if (!(c is Transform))
					map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType(), true));
			foreach (Transform child in source.transform)
				CloneTree(child.gameObject, map).transform.Link(go.transform);
			return go;
		}

		/// <summary>
		/// This stub copies every field not marked NonSerialized, private ones too, and shares
		/// other class instances between original and copy. Unity's Instantiate copies only
		/// serialized fields, so private fields without SerializeField keep their defaults, and it
		/// gives serializable class fields their own copies.
		/// </summary>
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
						f.SetValue(to, Remap(f.GetValue(from), map));
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o)
				return map.TryGetValue(o, out Object copy) ? copy : o;
			if (value is Array a && a.Rank == 1)
			{
				var array = (Array)a.Clone();
				for (int i = 0; i < array.Length; i++) array.SetValue(Remap(a.GetValue(i), map), i);
				return array;
			}
			Type type = value?.GetType();
			if (type != null && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(type);
				foreach (object e in (IList)value) list.Add(Remap(e, map));
				return list;
			}
			return value;
		}
	}

	public class ScriptableObject : Object { }

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	// A running coroutine; yield it from another coroutine to wait for it.
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal object wait;
		internal int frame;
		internal long phase;
		internal double until;
		internal Coroutine waiter;
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type type, Type type1 = null, Type type2 = null) { m_Type0 = type; m_Type1 = type1; m_Type2 = type2; }
	}

	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class ContextMenu : Attribute
	{
		public ContextMenu(string name) { }
	}
}
