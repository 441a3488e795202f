/*
 * Sets up a common base for the test classes. The constructor resets the static Engine, registers
 * the scenes and seeds Random with a fixed value, so every test starts the same way. Parallel runs
 * are disabled because all tests share that static state.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty scene, empty prefs and time 0, with the example's scenes.</summary>
public abstract class Jogo
{
	protected Jogo()
	{
		Engine.Reset();
		Cenas.Registra();
		Random.InitState(7);
	}

	protected static void Frames(int n) { for (int i = 0; i < n; i++) Engine.Frame(); }
	/// <summary>
	/// First throws when no object has that name, failing the test.
	/// </summary>
	protected static GameObject Obj(string nome) { return Engine.objects.First(g => g.name == nome); }
	protected static T Com<T>(string nome) { return Obj(nome).GetComponent<T>(); }
	protected static void Envia(string nome, string metodo, object valor = null) { Obj(nome).SendMessage(metodo, valor); }
	protected static bool Ativa(string nome) { return Obj(nome).activeSelf; }

	protected static void Perto(Vector3 esperado, Vector3 real)
	{
		// A tolerance of 1e-3 absorbs float error from physics and transforms.
		Assert.True(Vector3.Distance(esperado, real) < 1e-3f, esperado + " != " + real);
	}
}
