// Stand-in of the anti-cheat package (CodeStage.AntiCheat): its types keep plain values, and ObscuredPrefs
// keeps them in PlayerPrefs as they are. Nothing is encrypted or decoded.
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredInt
	{
		int value;
		public static implicit operator ObscuredInt(int v) { return new ObscuredInt { value = v }; }
		public static implicit operator int(ObscuredInt o) { return o.value; }
		public override string ToString() { return value.ToString(); }
	}

	public struct ObscuredFloat
	{
		float value;
		public static implicit operator ObscuredFloat(float v) { return new ObscuredFloat { value = v }; }
		public static implicit operator float(ObscuredFloat o) { return o.value; }
		public override string ToString() { return value.ToString(); }
	}

	public struct ObscuredBool
	{
		bool value;
		public static implicit operator ObscuredBool(bool v) { return new ObscuredBool { value = v }; }
		public static implicit operator bool(ObscuredBool o) { return o.value; }
		public override string ToString() { return value.ToString(); }
	}

	public class ObscuredString
	{
		string value;
		public static implicit operator ObscuredString(string v) { return new ObscuredString { value = v }; }
		public static implicit operator string(ObscuredString o) { return o?.value; }
		public override string ToString() { return value; }
	}

	public static class ObscuredPrefs
	{
		public static int GetInt(string key) { return PlayerPrefs.GetInt(key); }
		public static float GetFloat(string key) { return PlayerPrefs.GetFloat(key); }
		public static string GetString(string key) { return PlayerPrefs.GetString(key); }
		public static bool GetBool(string key) { return PlayerPrefs.GetInt(key) != 0; }
		public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
		public static void SetFloat(string key, float value) { PlayerPrefs.SetFloat(key, value); }
		public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }
		public static bool HasKey(string key) { return PlayerPrefs.HasKey(key); }
	}
}
