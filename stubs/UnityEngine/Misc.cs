// Stand-in of the Unity engine: time, input, prefs, logging and the components that the scripts touch.
// Nothing is drawn, lit, animated or simulated: the components keep the values that the scripts set.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time, deltaTime, timeScale = 1;
	}

	public enum KeyCode { A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Space, Return, Escape }

	public static class Input
	{
		public static bool GetKey(KeyCode key) { return Engine.keysDown.Contains(key); }
		/// <summary>
		/// GetKeyDown here is true for every frame in which the key is held, the same as GetKey. In
		/// Unity it is true only in the frame the key goes down.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key); }
	}

	public static class Application
	{
		/// <summary>
		/// Always true in this stub. In Unity it is false in the editor outside play mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }
		/// <summary>
		/// Only logs the URL through Debug.Log, so the line lands in Engine.log. Unity opens the
		/// URL instead.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Engine.log.Add(message + "");
			Console.WriteLine(message);
		}
		public static void LogError(object message) { Log("Error: " + message); }
		/// <summary>
		/// Draws nothing in this stub. Unity draws the line in the editor's scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public static class Gizmos
	{
		public static void DrawIcon(Vector3 center, string name) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	/// <summary>Save writes the prefs to PlayerPrefs.txt in the working folder, read back at the next run.</summary>
	public static class PlayerPrefs
	{
		const string file = "PlayerPrefs.txt";
		static readonly Dictionary<string, object> prefs = Load();

		static Dictionary<string, object> Load()
		{
			var d = new Dictionary<string, object>();
			if (File.Exists(file))
				foreach (var p in File.ReadAllLines(file).Select(l => l.Split('\t')))
					d[p[0]] = p[1] == "i" ? int.Parse(p[2]) : p[1] == "f" ? float.Parse(p[2], System.Globalization.CultureInfo.InvariantCulture) : (object)p[2];
			return d;
		}

		public static void Save()
		{
			File.WriteAllLines(file, prefs.Select(p => p.Key + "\t" + (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + Convert.ToString(p.Value, System.Globalization.CultureInfo.InvariantCulture)));
		}

		static T Get<T>(string key, T otherwise) { return prefs.TryGetValue(key, out var v) && v is T t ? t : otherwise; }
		public static int GetInt(string key) { return Get(key, 0); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static string GetString(string key) { return Get(key, ""); }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetFloat(string key, float value) { prefs[key] = value; }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void DeleteAll() { prefs.Clear(); }
	}

	public enum LightShadows { None, Hard, Soft }

	public class Light : Behaviour
	{
		public LightShadows shadows;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60, aspect = 16 / 9f, nearClipPlane = 0.3f, farClipPlane = 1000;
		Matrix4x4? projection;

		public Matrix4x4 projectionMatrix
		{
			get { return projection ?? Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane); }
			set { projection = value; }
		}

		public void ResetProjectionMatrix() { projection = null; }
		public void ResetWorldToCameraMatrix() { }
	}

	public static class GL
	{
		/// <summary>Whether backface culling is reversed, as the last call set it.</summary>
		public static bool revertBackfacing;
		public static void SetRevertBackfacing(bool revertBackFaces) { revertBackfacing = revertBackFaces; }
	}

	[Flags]
	public enum RigidbodyConstraints { None = 0, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64 }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public RigidbodyConstraints constraints;
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public void SetFloat(string name, float value) { floats[name] = value; }
		public float GetFloat(string name) { return floats.TryGetValue(name, out var v) ? v : 0; }
	}

	public class ParticleSystem : Component
	{
		public float startSpeed, emissionRate;
		public Color startColor;
	}

	public class WheelCollider : Component { }
	public class Sprite : Object { }

	public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
}
