/*
 * Runs the engine from standard input: Main registers the scene builders and loads the scene in
 * args[0], or else SplashJogo. It then carries out one command per line until input ends, and
 * saves PlayerPrefs. A failing command prints "? " and its message, and reading goes on. Valor
 * turns typed words into values for send, pref and set.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Unity's part: loads the scenes, runs the frames and passes on the typed button presses, keys and values.
/// </summary>
public static class Program
{
	const BindingFlags Campos = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

	public static void Main(string[] args)
	{
		Cenas.Registra();
		Cena(args.Length > 0 ? args[0] : "SplashJogo");
		for (string linha; (linha = Console.ReadLine()) != null;)
		{
			var p = linha.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (p.Length == 0) continue;
			try { Comando(p); }
			catch (Exception e) { Console.WriteLine("? " + e.Message); }
		}
		PlayerPrefs.Save();
	}

	static void Comando(string[] p)
	{
		switch (p[0])
		{
			case "scene": Cena(p[1]); break;
			case "frames":
				// "frames 3 0.5" runs three frames of 0.5 s each; Frame multiplies the length by
				// Time.timeScale, so no game time passes while it is 0.
				for (int i = int.Parse(p[1]); i > 0; i--) Engine.Frame(p.Length > 2 ? float.Parse(p[2], CultureInfo.InvariantCulture) : 1 / 30f);
				break;
			case "send": Objeto(p[1]).SendMessage(p[2], p.Length > 3 ? Valor(p[3]) : null); break;
			case "key": Engine.Press(p.Skip(1).Select(Enum.Parse<KeyCode>).ToArray()); break;
			case "pref":
				// "pref cLevel 2" stores an int and "pref cDinheiro 10.5" a float; bools, object
				// names and other words are stored as the typed text.
				var v = Valor(p[2]);
				if (v is int i2) PlayerPrefs.SetInt(p[1], i2);
				else if (v is float f) PlayerPrefs.SetFloat(p[1], f);
				else PlayerPrefs.SetString(p[1], p[2]);
				break;
			case "move":
				Objeto(p[1]).transform.position = new Vector3(Float(p[2]), Float(p[3]), Float(p[4]));
				break;
			case "set": Define(Objeto(p[1]).GetComponents<Component>().First(c => c.GetType().Name == p[2]), p[3].Split('.'), p[4]); break;
			case "show": Mostra(Objeto(p[1])); break;
			default: Console.WriteLine("unknown command: " + p[0]); break;
		}
	}

	/// <summary>Loads the scene, then runs frames until it has started.</summary>
	public static void Cena(string nome)
	{
		SceneManager.LoadScene(nome);
		int cargas;
		// Engine.loads rises whenever a frame builds a scene; frames run until one builds none, so
		// a scene that loads another at once is followed to the last one.
		do
		{
			cargas = Engine.loads;
			Engine.Frame();
		} while (cargas != Engine.loads);
	}

	static GameObject Objeto(string nome)
	{
		// Active objects sort first, so an active object wins over an inactive one of the same
		// name; prefabs are not in Engine.objects and are never found.
		return Engine.objects.OrderBy(g => !g.activeInHierarchy).FirstOrDefault(g => g.name == nome)
			?? throw new ArgumentException("no object named " + nome);
	}

	static float Float(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static object Valor(string s)
	{
		// Order decides the type: "3" is an int, "3.5" a float, "true" a bool, an existing
		// object's name that object, and anything else the text itself.
		if (int.TryParse(s, out var i)) return i;
		if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var f)) return f;
		if (bool.TryParse(s, out var b)) return b;
		return Engine.objects.Any(g => g.name == s) ? Objeto(s) : s;
	}

	/// <summary>Sets the field at the dotted path, writing back through the structs on the way.</summary>
	static object Define(object alvo, string[] caminho, string texto)
	{
		var f = Campo(alvo.GetType(), caminho[0]);
		// For a path such as vehicle.speed on VPTelemetry, the inner call changes speed in a boxed
		// copy of the struct, and this SetValue stores that copy back.
		if (caminho.Length > 1) f.SetValue(alvo, Define(f.GetValue(alvo), caminho.Skip(1).ToArray(), texto));
		else
		{
			var valor = Valor(texto);
			// Enums parse by name; a Component field given an object's name takes that object's
			// first component of the field's type; a string field keeps the raw text, so "007"
			// stays "007"; other types go through their implicit operator, so an ObscuredInt field
			// given "5" receives op_Implicit(5).
			var tipo = f.FieldType;
			if (tipo.IsEnum) valor = Enum.Parse(tipo, texto);
			else if (valor is GameObject g && typeof(Component).IsAssignableFrom(tipo)) valor = g.GetComponents<Component>().First(tipo.IsInstanceOfType);
			else if (tipo.IsPrimitive || tipo == typeof(string)) valor = Convert.ChangeType(tipo == typeof(string) ? texto : valor, tipo, CultureInfo.InvariantCulture);
			else if (!tipo.IsInstanceOfType(valor)) valor = tipo.GetMethods().First(m => m.Name == "op_Implicit" && m.ReturnType == tipo).Invoke(null, new[] { valor });
			f.SetValue(alvo, valor);
		}
		return alvo;
	}

	static FieldInfo Campo(Type tipo, string nome)
	{
		for (var t = tipo; t != null; t = t.BaseType)
			if (t.GetField(nome, Campos) is FieldInfo f) return f;
		throw new ArgumentException("no field " + nome);
	}

	/// <summary>As Unity's inspector in debug mode: the object, then every field of each component.</summary>
	static void Mostra(GameObject g)
	{
		Console.WriteLine(g.name + (g.activeInHierarchy ? " active " : " inactive ") + g.transform.position + " " + g.transform.eulerAngles);
		foreach (var c in g.GetComponents<Component>())
		{
			Console.WriteLine("  " + c.GetType().Name + (c is Behaviour b && !b.enabled ? " (disabled)" : ""));
			for (var t = c.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (var f in t.GetFields(Campos).Where(f => !f.Name.Contains('<')))
					Console.WriteLine("    " + f.Name + " = " + Texto(f.GetValue(c), 0));
			if (c is Camera cam) Console.WriteLine("    projectionMatrix[0,0] = " + cam.projectionMatrix[0, 0] + ", GL.revertBackfacing = " + GL.revertBackfacing);
		}
	}

	static string Texto(object v, int nivel)
	{
		if (v is UnityEngine.UI.Text texto) return texto ? "\"" + texto.text + "\"" : "null";
		if (v is UnityEngine.Object o) return o ? o.name : "null";
		if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v == null ? "null" : v.ToString();
		if (v is IEnumerable lista) return "[" + string.Join(", ", lista.Cast<object>().Select(x => Texto(x, nivel + 1))) + "]";
		// Below level 1, and for any type in a namespace such as Vector3, ToString is used; only
		// types without a namespace at levels 0 and 1 list their public fields.
		if (nivel > 1 || v.GetType().Namespace != null) return v.ToString();
		return "{" + string.Join(", ", v.GetType().GetFields().Select(f => f.Name + "=" + Texto(f.GetValue(v), nivel + 1))) + "}";
	}
}
