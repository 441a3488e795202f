// Stand-in of the Unity engine: objects, game objects and components, as the scripts use them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b) { return Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return Alive(o); }
		public override string ToString() { return name; }

		public static T Instantiate<T>(T original) where T : Object
		{
			var root = original as GameObject ?? ((Component)(Object)original).gameObject;
			var map = new Dictionary<Object, Object>();
			var copy = Clone(root, map);
			copy.transform.parentTransform = null;
			copy.name = root.name + "(Clone)";
			foreach (var c in map.Values.OfType<Component>())
				for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						var v = f.GetValue(c);
						if (v is Object o && map.TryGetValue(o, out var n)) f.SetValue(c, n);
						else if (v is Object[] a && a.Any(e => e != null && map.ContainsKey(e)))
						{
							var b = (Object[])a.Clone();
							for (int i = 0; i < b.Length; i++) if (b[i] != null && map.TryGetValue(b[i], out n)) b[i] = n;
							f.SetValue(c, b);
						}
					}
			Engine.Wake(copy);
			return (T)map[original];
		}

		static GameObject Clone(GameObject g, Dictionary<Object, Object> map)
		{
			var copy = (GameObject)g.MemberwiseClone();
			map[g] = copy;
			copy.prefab = false;
			copy.components = new List<Component>();
			foreach (var c in g.components)
			{
				var k = (Component)c.MemberwiseClone();
				k.gameObject = copy;
				if (k is Behaviour b) b.ResetState();
				copy.components.Add(k);
				map[c] = k;
			}
			copy.transform = (Transform)map[g.transform];
			copy.transform.children = new List<Transform>();
			foreach (var child in g.transform.children)
			{
				var cc = Clone(child.gameObject, map);
				cc.transform.parentTransform = copy.transform;
				copy.transform.children.Add(cc.transform);
			}
			Engine.objects.Add(copy);
			return copy;
		}

		/// <summary>
		/// A component is removed at once here and gets no OnDisable or OnDestroy call. Unity
		/// defers destruction until after the current frame's update loop and calls those methods
		/// on a destroyed MonoBehaviour.
		/// </summary>
		public static void Destroy(Object o)
		{
			if (o is GameObject g)
			{
				g.transform.parentTransform?.children.Remove(g.transform);
				g.transform.parentTransform = null;
				Engine.Drop(g);
			}
			else if (o is Component c)
			{
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
		}

		public static T FindObjectOfType<T>() where T : Object { return Engine.Components().OfType<T>().FirstOrDefault(); }
		public static Object FindObjectOfType(Type type) { return Engine.Components().FirstOrDefault(type.IsInstanceOfType); }
		public static T[] FindObjectsOfType<T>() where T : Object { return Engine.Components().OfType<T>().ToArray(); }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		public Transform transform;
		internal bool active = true;
		internal bool prefab;
		internal List<Component> components = new List<Component>();

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !prefab && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			bool before = activeInHierarchy;
			active = value;
			if (!before && activeInHierarchy) Engine.Wake(this);
			else if (before && !activeInHierarchy) Engine.Sleep(this);
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T();
			c.gameObject = this;
			if (c is Transform t)
			{
				components.Remove(transform);
				transform = t;
			}
			components.Add(c);
			if (!Engine.building && activeInHierarchy && c is Behaviour b) Engine.Wake(b);
			return c;
		}

		/// <summary>
		/// Compares the whole name only. Unity's GameObject.Find treats a name containing '/' as a
		/// path through the hierarchy.
		/// </summary>
		public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy); }

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			Receive(new[] { this }, methodName, value, options);
		}

		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			var list = new List<GameObject>();
			for (var t = transform; t != null; t = t.parent) list.Add(t.gameObject);
			Receive(list, methodName, value, options);
		}

		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			Receive(Engine.Tree(this).ToList(), methodName, value, options);
		}

		static void Receive(IEnumerable<GameObject> targets, string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (var g in targets)
				foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
					received |= Engine.Call(b, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInParent<T>() { for (var t = transform; t != null; t = t.parent) if (t.GetComponent<T>() != null) return t.GetComponent<T>(); return default; }
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObject.SendMessage(methodName, value, options); }
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObject.SendMessageUpwards(methodName, value, options); }
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObject.BroadcastMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		internal bool awake, onEnabled, started;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				isEnabled = value;
				if (value && awake && gameObject.activeInHierarchy) Engine.Wake(this);
				else if (!value && onEnabled) Engine.Sleep(this);
			}
		}

		internal virtual void ResetState() { awake = onEnabled = started = false; }
	}

	public class MonoBehaviour : Behaviour
	{
		internal class Invoke { public string method; public float next, rate; }
		internal List<Invoke> invokes = new List<Invoke>();

		internal override void ResetState()
		{
			base.ResetState();
			invokes = new List<Invoke>();
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			invokes.Add(new Invoke { method = methodName, next = Time.time + time, rate = repeatRate });
		}

		public void CancelInvoke(string methodName) { invokes.RemoveAll(i => i.method == methodName); }
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
			set { localPosition = parent == null ? value : parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Transform parent
		{
			get { return parentTransform; }
			// Keeps only world position and rotation across the reparenting, leaving localScale
			// untouched. Unity's parent setter also adjusts the local scale to keep the world
			// scale.
			set
			{
				var p = position;
				var r = rotation;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			return position + rotation * Vector3.Scale(Engine.LossyScale(this), point);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			var s = Engine.LossyScale(this);
			return Vector3.Scale(Quaternion.Inverse(rotation) * (point - position), new Vector3(1 / s.x, 1 / s.y, 1 / s.z));
		}

		public void LookAt(Transform target)
		{
			var direction = target.position - position;
			rotation = direction.magnitude > 0 ? Quaternion.LookRotation(direction) : Quaternion.identity;
		}

		public void Translate(float x, float y, float z) { position += rotation * new Vector3(x, y, z); }
	}

	public class RectTransform : Transform { }
}
