/*
 * Tests game rules on single components built on bare objects, without loading a scene. Each test
 * fills public fields, calls a method or sends Update by message, then checks fields and saved
 * prefs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RegrasTests : Jogo
{
	static T Novo<T>() where T : Component, new() { return new GameObject(typeof(T).Name).AddComponent<T>(); }

	[Fact]
	public void TheTripGeneratorFillsEveryButtonOnceAndStops()
	{
		var viagens = Novo<ViagensOnibus>();
		viagens.viagens = new[] { new ViagensOnibus.novasViagens(2, "Curitiba", "Leito", new Sprite(), 1500) { idDestino = 3 } };
		viagens.botoes = Enumerable.Range(0, 3).Select(i => new ViagensOnibus.botoesViagens { textDestino = Novo<Text>(), textTipo = Novo<Text>(), textValor = Novo<Text>(), imagem = Novo<Image>() }).ToArray();
		var gerador = Novo<AutoViagensOnibus>();
		// Status 1 asks for one generation pass, which sets it back to 0 after filling all three
		// buttons from the single trip.
		gerador.status = 1;
		gerador.SendMessage("Update");
		Assert.Equal(0, gerador.status);
		Assert.Equal(3, gerador.fretesGerados);
		foreach (var b in viagens.botoes)
		{
			// A value of 1500 is shown as "$ 1500.00".
			Assert.Equal((3, 2, 1500f, "Curitiba", "Leito", "$ 1500.00"), (b.idDestino, b.classe, b.valor, b.textDestino.text, b.textTipo.text, b.textValor.text));
			Assert.Equal(viagens.viagens[0].foto, b.imagem.sprite);
		}
		viagens.botoes[0].valor = 0;
		// With status 0 a second Update must leave the buttons alone.
		gerador.SendMessage("Update");
		Assert.Equal(0, viagens.botoes[0].valor);
	}

	[Fact]
	public void ExpLevelsUpCarryingTheRestAndStopsAtTheLastLevel()
	{
		var exp = Novo<ExpPoints>();
		exp.expLevelsPoints = new[] { 100, 200 };
		// 250 points pass the first threshold of 100, giving level 1 with 150 left; at the last
		// level another 100 only raises exp to 250.
		exp.AddPoints(250);
		Assert.Equal((1, 150), ((int)exp.cLevel, (int)exp.cExp));
		exp.AddPoints(100);
		Assert.Equal((1, 250), ((int)exp.cLevel, (int)exp.cExp));
		Assert.Equal(250, PlayerPrefs.GetInt("cExp"));
		Assert.Equal(1, PlayerPrefs.GetInt("cLevel"));
	}

	[Fact]
	public void PauseScreenShowsOneScreenAndTheDeliveryResultOnlyOnTime()
	{
		var tela = Novo<TelaPause>();
		tela.telas = Enumerable.Range(0, 8).Select(i => new GameObject("Tela" + i)).ToArray();
		tela.telaSaved = new GameObject("TelaSaved");
		tela.TrocaTela(4);
		Assert.Equal(new[] { 4 }, Enumerable.Range(0, 8).Where(i => tela.telas[i].activeSelf));
		tela.estadoTelaEntrega = 1;
		// The delivery result waits until this deadline; before it, screen 4 stays shown, and
		// after it screen 7 shows and the state returns to 0.
		tela.tempoEsperaTelaEntrega = Time.time + 2;
		tela.SendMessage("Update");
		Assert.True(tela.telas[4].activeSelf);
		Time.time += 3;
		tela.SendMessage("Update");
		Assert.True(tela.telas[7].activeSelf);
		Assert.Equal(0, tela.estadoTelaEntrega);
	}

	[Fact]
	public void AwakeTimeResumesFromTheSave()
	{
		PlayerPrefs.SetFloat("mSono", 100);
		var sono = Novo<Sono>();
		// The frame advances time by 0.5 on top of the saved 100.
		Engine.Frame(0.5f);
		Assert.Equal(100.5f, sono.tempoAcordado, 4);
	}
}
