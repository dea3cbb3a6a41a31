// Stand-in for Unity's object model (UnityEngine): Object, GameObject, Component, Behaviour,
// MonoBehaviour and coroutines. Own code, written from what the game's scripts call. A destroyed
// object compares equal to null, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		internal bool destroyed;

		public static bool operator ==(Object a, Object b)
		{
			bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => o != null;
		public override bool Equals(object o) => o is Object ob ? this == ob : o == null && destroyed;
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name + " (" + GetType().Name + ")";

		public static T Instantiate<T>(T original) where T : Object => Engine.Clone(original, null, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
			Engine.Clone(original, position, rotation);
		public static void Destroy(Object obj) { if (obj != null) Engine.destroyQueue.Add(obj); }
		public static void DontDestroyOnLoad(Object obj) { ((obj as Component)?.gameObject ?? (GameObject)obj).kept = true; }

		public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
		public static Object FindObjectOfType(Type t) => Active().FirstOrDefault(t.IsInstanceOfType);
		public static T[] FindObjectsOfType<T>() where T : Object => Active().OfType<T>().ToArray();
		/// <summary> As in Unity, only the components of active objects are found. </summary>
		static IEnumerable<Component> Active() => Engine.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(c => !c.destroyed);
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		public Transform transform { get; }
		public string tag = "Untagged";
		public int layer;
		internal bool active = true;
		internal bool awake, kept, prefab;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			awake = !Engine.loading;
			transform = new Transform();
			Attach(transform);
			Engine.all.Add(this);
		}

		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (value == active) return;
			bool was = activeInHierarchy;
			active = value;
			Engine.ActiveChanged(this, was);
		}

		public bool CompareTag(string t) => tag == t;

		internal void Attach(Component c) { c.gameObject = this; components.Add(c); }

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type t)
		{
			var c = (Component)Activator.CreateInstance(t);
			Attach(c);
			if (awake && activeInHierarchy) Engine.Wake(c);
			return c;
		}

		public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
			transform.Subtree().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();

		/// <summary> The active object of that name, or a path such as "a/b". </summary>
		public static GameObject Find(string name)
		{
			string[] path = name.TrimStart('/').Split('/');
			foreach (GameObject g in Engine.Live())
				if (g.name == path[0] && g.activeInHierarchy)
				{
					Transform t = path.Length > 1 ? g.transform.Find(string.Join("/", path.Skip(1))) : g.transform;
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
			return null;
		}
		public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Live().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public bool CompareTag(string t) => gameObject.tag == t;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponents<T>() => gameObject.GetComponents<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
	}

	public class Behaviour : Component
	{
		internal bool on = true;
		public bool enabled
		{
			get => on;
			set
			{
				if (on == value) return;
				on = value;
				if (gameObject != null && gameObject.awake && gameObject.activeInHierarchy)
					Engine.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
		public bool isActiveAndEnabled => on && gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started, awoken;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine { owner = this, routine = routine };
			Engine.coroutines.Add(c);
			c.Step();
			return c;
		}

		public Coroutine StartCoroutine(string methodName) =>
			StartCoroutine((IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, null));
	}

	public class YieldInstruction { }

	/// <summary> Waits in scaled time, so it stalls while Time.timeScale is 0. </summary>
	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float resumeAt = -1;
		internal bool done;

		internal void Step()
		{
			if (Time.time < resumeAt) return;
			try
			{
				done = !routine.MoveNext();
			}
			catch (Exception e)
			{
				done = true;
				Debug.LogException(e);
			}
			if (done) Engine.coroutines.Remove(this);
			else resumeAt = routine.Current is WaitForSeconds w ? Time.time + w.seconds : -1;
		}
	}

	public enum Space { World, Self }

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();

		public Transform parent { get => _parent; set => SetParent(value); }

		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			Vector3 pos = position; Quaternion rot = rotation;
			_parent?.children.Remove(this);
			_parent = p;
			p?.children.Add(this);
			if (worldPositionStays) { position = pos; rotation = rot; }
		}

		public Vector3 lossyScale => _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);

		public Vector3 position
		{
			get => _parent == null ? localPosition : _parent.TransformPoint(localPosition);
			set => localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
		}

		public Quaternion rotation
		{
			get => _parent == null ? localRotation : _parent.rotation * localRotation;
			set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
		}

		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 up => rotation * Vector3.up;

		public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale, q = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(q.x / s.x, q.y / s.y, q.z / s.z);
		}
		public Vector3 TransformDirection(Vector3 d) => rotation * d;

		public void Translate(Vector3 v, Space space = Space.Self) => position += space == Space.World ? v : rotation * v;
		public void Rotate(Vector3 euler) => localRotation = localRotation * Quaternion.Euler(euler);

		/// <summary> A child by name, or by a path of names such as "a/b/c". </summary>
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.FirstOrDefault(c => !c.destroyed && c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		internal IEnumerable<GameObject> Subtree() =>
			new[] { gameObject }.Concat(children.ToList().SelectMany(c => c.Subtree()));
	}

	[AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	[AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
}
