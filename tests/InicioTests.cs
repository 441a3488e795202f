/*
 * Runs the startup scenes through the shared engine harness. Each test loads a scene with
 * Program.Cena, advances frames or sends button messages, then checks the active scene, the
 * localization, the engine log or a scene component. Carrega is shared by the two Loading tests:
 * it hooks the Loading scene's builder to capture its component and confirms the scene hands over
 * to the one saved in prefs.
 */
using System.Linq;
using Lean;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class InicioTests : Jogo
{
	[Fact]
	public void SplashLoadsTheNextSceneAfterItsWaitOrAtOk()
	{
		Program.Cena("SplashJogo");
		// The splash must still be showing after 80 frames but gone 15 frames later, so its wait
		// ends somewhere in that window.
		Frames(80);
		Assert.Equal("SplashJogo", SceneManager.GetActiveScene().name);
		Frames(15);
		Assert.Equal("SplashDynamic", SceneManager.GetActiveScene().name);

		Program.Cena("SplashJogo");
		// Pressing OK skips the wait, so one frame is enough to switch scenes.
		Envia("IniciaSplash", "BotaoOk");
		Engine.Frame();
		Assert.Equal("SplashDynamic", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void SplashPicksTheSavedLanguage()
	{
		// The saved code "Esp" is expected to leave the current language null.
		foreach (var (salva, lingua) in new[] { ("Por", "Portuguese"), ("Ing", "English"), ("Esp", null) })
		{
			PlayerPrefs.SetString("mLinguagem", salva);
			Program.Cena("SplashJogo");
			Assert.Equal(lingua, LeanLocalization.Instance.CurrentLanguage);
		}
	}

	[Fact]
	public void SocialButtonsOpenTheirLinks()
	{
		Program.Cena("SplashJogo");
		foreach (var (botao, link) in new[] { ("BotaoTwitter", "twitter"), ("BotaoFacebook", "facebook"), ("BotaoYouTube", "youtube"), ("BotaoDynamic", "dynamic") })
		{
			Envia("IniciaSplash", botao);
			// Each press appends to Engine.log, so only the newest entry is compared.
			Assert.Equal("OpenURL https://example.com/" + link, Engine.log.Last());
		}
	}

	Loading Carrega(string cena)
	{
		Loading loading = null;
		var monta = Engine.scenes["Loading"];
		// The component is captured inside the builder, because once Program.Cena returns the
		// active scene is already the target.
		Engine.scenes["Loading"] = () => { monta(); loading = Object.FindObjectOfType<Loading>(); };
		PlayerPrefs.SetString("nLev", cena);
		// Time starts at 0 so the assertion below shows that loading sets it back to 1.
		Time.timeScale = 0;
		Program.Cena("Loading");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(cena, SceneManager.GetActiveScene().name);
		return loading;
	}

	[Fact]
	public void LoadingShowsTheTextsAndLoadsTheSavedScene()
	{
		PlayerPrefs.SetString("mLinguagem", "Ing");
		var loading = Carrega("Cidade");
		Assert.Equal("Loading new scene...", loading.textoNovoCenario.text);
		Assert.Equal("Loading...", loading.textoLoading.text);
		Assert.NotNull(Object.FindObjectOfType<IniciaCena>());
	}

	[Fact]
	public void LoadingAMenuSceneHasNoNewSceneLine()
	{
		var loading = Carrega("GarageHT");
		// A menu scene with no saved language gets an empty first line and the Portuguese loading
		// text.
		Assert.Equal("", loading.textoNovoCenario.text);
		Assert.Equal("Carregando...", loading.textoLoading.text);
	}

	[Fact]
	public void ShadowsFollowTheSetting()
	{
		foreach (var (nShadow, sombras) in new[] { (0, LightShadows.None), (2, LightShadows.Soft) })
		{
			PlayerPrefs.SetInt("nShadow", nShadow);
			Program.Cena("Cidade");
			Assert.Equal(sombras, Com<Light>("Sol").shadows);
		}
	}

	[Fact]
	public void GooglePlaySignInLogsTheFailure()
	{
		Program.Cena("JustDrive");
		Assert.Contains("Cnnection failed with code: 1", Engine.log);
	}
}
