// Stand-in of the Unity engine: the host's side. Runs frames and their messages, loads the scenes that the
// host registers, makes prefabs and presses keys. Nothing here is drawn or simulated.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static readonly List<GameObject> objects = new List<GameObject>();
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static readonly List<string> log = new List<string>();
		internal static bool building;
		internal static string pendingScene;
		internal static string activeScene = "";
		/// <summary>How many scenes have been loaded: a host sees from it that a frame ended with a load.</summary>
		public static int loads;
		internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysNext = new HashSet<KeyCode>();

		/// <summary>Empties the scene, the prefs and the log, and sets time back to 0.</summary>
		public static void Reset()
		{
			foreach (var g in objects.ToList()) Drop(g);
			pendingScene = null;
			activeScene = "";
			Time.time = Time.deltaTime = 0;
			Time.timeScale = 1;
			PlayerPrefs.DeleteAll();
			log.Clear();
			keysNext.Clear();
			GL.revertBackfacing = false;
		}

		/// <summary>Takes the object and its children out of the scene: Instantiate copies it in.</summary>
		public static void Prefab(GameObject g)
		{
			foreach (var t in Tree(g).ToList())
			{
				t.prefab = true;
				objects.Remove(t);
			}
		}

		public static void Press(params KeyCode[] keys) { keysNext.UnionWith(keys); }

		/// <summary>Runs one frame of the given length in seconds.</summary>
		public static void Frame(float seconds = 1 / 30f)
		{
			LoadPending();
			keysDown = keysNext;
			keysNext = new HashSet<KeyCode>();
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			for (var news = Running().Where(b => !b.started).ToList(); news.Count > 0; news = Running().Where(b => !b.started).ToList())
				foreach (var b in news)
				{
					b.started = true;
					Call(b, "Start", null);
				}
			// Runs FixedUpdate exactly once per frame, whatever its length; Unity runs it in steps
			// of Time.fixedDeltaTime, zero or more times per frame.
			Each("FixedUpdate");
			Each("Update");
			foreach (var b in Running().ToList())
				foreach (var i in b.invokes.ToList())
					while (i.next <= Time.time && b.invokes.Contains(i) && Runs(b))
					{
						if (i.rate > 0) i.next += i.rate; else b.invokes.Remove(i);
						Call(b, i.method, null);
					}
			Each("LateUpdate");
			foreach (var c in Components().OfType<Camera>().Where(c => c.enabled).ToList())
				foreach (var m in new[] { "OnPreCull", "OnPreRender", "OnPostRender" })
					foreach (var b in c.gameObject.components.OfType<MonoBehaviour>().Where(Runs).ToList()) Call(b, m, null);
			keysDown.Clear();
			LoadPending();
		}

		static void LoadPending()
		{
			if (pendingScene == null) return;
			var name = pendingScene;
			pendingScene = null;
			foreach (var g in objects.ToList()) Drop(g);
			activeScene = name;
			loads++;
			building = true;
			try
			{
				if (scenes.TryGetValue(name, out var build)) build();
				else Debug.Log("Scene '" + name + "' has no builder: empty scene");
			}
			finally { building = false; }
			foreach (var g in objects.ToList()) Wake(g);
		}

		static bool Runs(Behaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }
		static IEnumerable<MonoBehaviour> Running() { return Components().OfType<MonoBehaviour>().Where(b => Runs(b) && b.awake); }

		static void Each(string message)
		{
			foreach (var b in Running().Where(b => b.started).ToList())
				if (Runs(b)) Call(b, message, null);
		}

		internal static IEnumerable<Component> Components()
		{
			return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components);
		}

		internal static IEnumerable<GameObject> Tree(GameObject g)
		{
			return new[] { g }.Concat(g.transform.children.SelectMany(c => Tree(c.gameObject)));
		}

		internal static void Drop(GameObject g)
		{
			foreach (var t in Tree(g).ToList())
			{
				t.destroyed = true;
				t.components.ForEach(c => c.destroyed = true);
				objects.Remove(t);
			}
		}

		internal static void Wake(GameObject g)
		{
			if (!g.activeInHierarchy) return;
			foreach (var b in g.components.OfType<Behaviour>().ToList()) Wake(b);
			foreach (var c in g.transform.children.ToList()) Wake(c.gameObject);
		}

		internal static void Wake(Behaviour b)
		{
			if (!b.awake)
			{
				b.awake = true;
				Call(b, "Awake", null);
			}
			if (b.enabled && !b.onEnabled && b.gameObject.activeInHierarchy)
			{
				b.onEnabled = true;
				Call(b, "OnEnable", null);
			}
		}

		internal static void Sleep(GameObject g)
		{
			foreach (var b in Tree(g).SelectMany(t => t.components).OfType<Behaviour>().Where(b => b.onEnabled).ToList()) Sleep(b);
		}

		internal static void Sleep(Behaviour b)
		{
			b.onEnabled = false;
			Call(b, "OnDisable", null);
		}

		/// <summary>Calls the method of that name, public or private, with no parameter or one; an exception is logged.</summary>
		internal static bool Call(Behaviour b, string name, object value)
		{
			for (var t = b.GetType(); t != null; t = t.BaseType)
			{
				var m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				if (m == null) continue;
				var p = m.GetParameters();
				if (p.Length == 1 && value is IConvertible && p[0].ParameterType.IsPrimitive) value = Convert.ChangeType(value, p[0].ParameterType);
				try { m.Invoke(b, p.Length == 0 ? null : new[] { value }); }
				catch (TargetInvocationException e) { Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " (" + b.GetType().Name + "." + name + ")"); }
				return true;
			}
			return false;
		}

		internal static Vector3 LossyScale(Transform t)
		{
			// Multiplies local scales up the parent chain, ignoring rotation; Unity's lossyScale
			// comes from the world matrix and differs under a rotated parent with uneven scale.
			return t.parent == null ? t.localScale : Vector3.Scale(LossyScale(t.parent), t.localScale);
		}
	}
}
