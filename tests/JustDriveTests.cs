/*
 * Checks how the free-drive scene picks, places and restarts the player's vehicle from saved
 * prefs, all through the InicioGameJustDrive component in that scene.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class JustDriveTests : Jogo
{
	static InicioGameJustDrive Inicio() { return Com<InicioGameJustDrive>("InicioGameJustDrive"); }

	[Fact]
	public void FreeDriveSpawnsTheSavedVehicleAndRestarts()
	{
		// vAt 1 picks the truck; c1 1 is expected to unlock the second entry of vAberto.
		PlayerPrefs.SetInt("vAt", 1);
		PlayerPrefs.SetInt("c1", 1);
		Program.Cena("JustDrive");
		var inicio = Inicio();
		Assert.Equal("CaminhaoJD(Clone)", inicio.player.name);
		Assert.True(inicio.souCaminhao);
		Assert.Equal(new ObscuredBool[] { false, true }, inicio.vAberto);
		Assert.False(Com<Renderer>("Ponto0").enabled);
		Assert.Equal(1, inicio.qualCarreta);
		Assert.Contains(inicio.pontosIniciais, p => Vector3.Distance(p.transform.position, inicio.player.transform.position) < 1e-3f);

		var reboque = Obj("InformaQualCarreta");
		// Registering the current trailer lets Reinicia remove it, and a removed object compares
		// false below.
		Envia("InicioGameJustDrive", "CarretaAtual", reboque);
		var corpo = inicio.player.GetComponent<Rigidbody>();
		corpo.velocity = new Vector3(5, 0, 0);
		corpo.angularVelocity = new Vector3(0, 1, 0);
		// Reinicia must clear this flag back to 0.
		PlayerPrefs.SetInt("vOutCen", 1);
		Envia("InicioGameJustDrive", "Reinicia");
		Assert.False(reboque);
		Assert.Equal("CarretaJD1(Clone)", inicio.carreta.name);
		Perto(Vector3.zero, corpo.velocity);
		Perto(Vector3.zero, corpo.angularVelocity);
		Assert.Equal(0, PlayerPrefs.GetInt("vOutCen"));
		Assert.Contains(inicio.pontosIniciais, p => Vector3.Distance(p.transform.position, inicio.player.transform.position) < 1e-3f);
	}

	[Fact]
	public void ArrivingFromAnotherSceneUsesTheEntryPoint()
	{
		// With only the flag set, the default car spawns at the entry point Ponto2 instead of a
		// start point.
		PlayerPrefs.SetInt("vOutCen", 1);
		Program.Cena("JustDrive");
		Assert.Equal("Carro(Clone)", Inicio().player.name);
		Assert.False(Inicio().souCaminhao);
		Perto(Obj("Ponto2").transform.position, Inicio().player.transform.position);
	}
}
