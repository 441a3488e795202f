/*
 * Runs xUnit scenarios against the Cidade scene. Each scenario writes PlayerPrefs keys, builds the
 * scene with Program.Cena, then drives scene scripts with messages sent through Envia or with
 * direct calls and frames. It checks clone names, poses, which objects are active, UI texts,
 * Time.timeScale and the prefs the scripts write back. The order matters: keys set before Cena are
 * seen when the scene starts, while keys set afterwards are seen only by a later message or
 * reload. PlayerPrefs, Time and Engine are static, so state carries from one Cena call to the next
 * within a test.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class CarreiraTests : Jogo
{
	/// <summary>
	/// The truck in every test is the game object of the first Drivetrain that Engine.Components
	/// yields. A second Drivetrain in the scene would make the choice depend on that order.
	/// </summary>
	static GameObject Caminhao() { return Object.FindObjectOfType<Drivetrain>().gameObject; }
	static ViagensOnibus Viagens() { return Com<ViagensOnibus>("ViagensOnibus"); }

	[Fact]
	public void AFreshStartSpawnsTruckOneAtTheStartPoint()
	{
		// This test sets no key before loading, so the scene reads only defaults: 0, 0f or "".
		Program.Cena("Cidade");
		Assert.Equal("Caminhao1(Clone)", Caminhao().name);
		Perto(new Vector3(100, 0, 0), Caminhao().transform.position);
		// Compared to three decimals because the yaw is read back through a quaternion, which
		// rounds.
		Assert.Equal(90, Caminhao().transform.eulerAngles.y, 3);
		Assert.Null(GameObject.Find("Carreta1(Clone)"));
		Assert.Equal(12, Com<TOD_Sky>("TOD_Sky").Cycle.Hour);
	}

	[Fact]
	public void EnteringFromAnotherScenePlacesTheTruckAtTheEntryAndSaves()
	{
		// These keys go in before Cena so that the scene's start-up code takes the entry path.
		PlayerPrefs.SetInt("vOutCen", 1);
		PlayerPrefs.SetString("pEntradaCena", "PontoGuincho");
		PlayerPrefs.SetInt("cCami", 2);
		PlayerPrefs.SetInt("cCarre", 1);
		PlayerPrefs.SetFloat("sHour", 18);
		PlayerPrefs.SetInt("sYear", 2030);
		Program.Cena("Cidade");
		Assert.Equal("Caminhao2(Clone)", Caminhao().name);
		Perto(new Vector3(-100, 0, 0), Caminhao().transform.position);
		Assert.NotNull(GameObject.Find("Carreta1(Clone)"));
		Assert.Equal(18, Com<TOD_Sky>("TOD_Sky").Cycle.Hour);
		Assert.Equal(2030, Com<TOD_Sky>("TOD_Sky").Cycle.Year);
		// Entering consumes the entry flag, marks the game as continuable and saves the entry x of
		// -100.
		Assert.Equal(0, PlayerPrefs.GetInt("vOutCen"));
		Assert.Equal(1, PlayerPrefs.GetInt("vContinue"));
		Assert.Equal(-100, PlayerPrefs.GetFloat("cCubPosX"), 3);
	}

	[Fact]
	public void ASavedGameContinuesWhereItWasSaved()
	{
		Program.Cena("Cidade");
		// Sets world pose. Euler(0,180,0) survives the quaternion round trip only to two decimals,
		// hence the precision of 2 below.
		Caminhao().transform.position = new Vector3(30, 0, 40);
		Caminhao().transform.rotation = Quaternion.Euler(0, 180, 0);
		Com<TOD_Sky>("TOD_Sky").Cycle.Day = 9;
		Com<Sono>("TelaPause").tempoAcordado = 50;
		// Called directly rather than by message. It must store Sono's tempoAcordado of 50 as
		// mSono.
		Com<ViagensOnibus>("ViagensOnibus").SaveGame();
		Assert.Equal(50, PlayerPrefs.GetFloat("mSono"));
		// The reload keeps all PlayerPrefs, so the saved pose and day 9 must come back.
		Program.Cena("Cidade");
		Perto(new Vector3(30, 0, 40), Caminhao().transform.position);
		Assert.Equal(180, Caminhao().transform.eulerAngles.y, 2);
		Assert.Equal(9, Com<TOD_Sky>("TOD_Sky").Cycle.Day);
	}

	[Fact]
	public void LoadGamePutsTheSavedTruckBackAtTheSavedPose()
	{
		PlayerPrefs.SetInt("cCarre", 1);
		Program.Cena("Cidade");
		// Set after the scene loaded, so only the LoadGame message reads them. Unset Y, Z and
		// other rotation keys read 0, giving position (7,0,0) and yaw 45.
		PlayerPrefs.SetInt("cCami", 2);
		PlayerPrefs.SetFloat("mCaminhaoPosX", 7);
		PlayerPrefs.SetFloat("mCaminhaoRotY", 45);
		Envia("IniciaCena", "LoadGame");
		var novo = Com<IniciaCena>("IniciaCena").mCaminhao;
		Assert.Equal("Caminhao2(Clone)", novo.name);
		Perto(new Vector3(7, 0, 0), novo.transform.position);
		Assert.Equal(45, novo.transform.eulerAngles.y, 3);
		// LoadGame must replace the old truck and trailer: exactly one Drivetrain and one Carreta1
		// clone may remain.
		Assert.Single(Object.FindObjectsOfType<Drivetrain>());
		Assert.Single(Engine.objects, g => g.name == "Carreta1(Clone)");
	}

	[Fact]
	public void PickupSpotsShowOnlyWhileNoLoadIsTaken()
	{
		PlayerPrefs.SetInt("cCarre", 1);
		Program.Cena("Cidade");
		// With cCarre 1 the pickup spot starts hidden. The two messages toggle it.
		Assert.False(Ativa("LocalFrete"));
		Envia("LigaLocalFrete", "LigaTodos");
		Assert.True(Ativa("LocalFrete"));
		Envia("LigaLocalFrete", "DesligaTodos");
		Assert.False(Ativa("LocalFrete"));
	}

	[Fact]
	public void OnlyTheActiveDeliverySpotShows()
	{
		PlayerPrefs.SetInt("entregaID", 2);
		Program.Cena("Cidade");
		// entregaID 2 must activate only the second of the three delivery spots.
		Assert.Equal(new[] { false, true, false }, new[] { Ativa("LocalEntrega1"), Ativa("LocalEntrega2"), Ativa("LocalEntrega3") });
		Envia("LigaLocalEntrega", "InsereDadosCarroceria");
		// Engine.log holds every Debug.Log line, and the stub's LogError prefixes "Error: ". This
		// therefore also fails on a SendMessage with no receiver.
		Assert.DoesNotContain(Engine.log, l => l.StartsWith("Error"));
		Envia("LigaLocalEntrega", "DesligaTodos");
		Assert.False(Ativa("LocalEntrega2"));
	}

	/// <summary>
	/// Shared setup: loads the scene, sets the telemetry speed, puts the truck at (50,0,48) and
	/// runs 160 frames. Speed 0 or 5 then decides whether the freight screen opens.
	/// </summary>
	void ParaNaParada(float velocidade)
	{
		Program.Cena("Cidade");
		var telemetria = Caminhao().GetComponent<VPTelemetry>();
		telemetria.vehicle.speed = velocidade;
		Caminhao().transform.position = new Vector3(50, 0, 48);
		Frames(160);
	}

	[Fact]
	public void StoppingAtTheStopOpensTheFreightScreenWithTrips()
	{
		ParaNaParada(0);
		// timeScale 0 means the game is paused behind the freight screen.
		Assert.Equal(0, Time.timeScale);
		Assert.True(Ativa("Tela4"));
		Assert.False(Ativa("Tela0"));
		Assert.False(Viagens().botaoAceitar.interactable);
		Assert.Equal(Obj("localFrete"), Viagens().localCarreta);
		Assert.Equal(Obj("localFreteBitrem"), Viagens().localCarretaBitrem);
		// The passengers object must sit at (52,0,50) after the stop.
		Perto(new Vector3(52, 0, 50), Viagens().mPassageiros.transform.position);
		// Six freights are generated, and botoes[5], the sixth button, must carry a destination.
		Assert.Equal(6, Com<AutoViagensOnibus>("AutoViagensOnibus").fretesGerados);
		Assert.NotEqual("", Viagens().botoes[5].textDestino.text);
		var icone = Obj("iconeFuel").transform.localScale;
		// The fuel icon's y scale must be exactly 2.5 times its x, to four decimals, with x kept
		// between 0.3 and 1.1.
		Assert.Equal(icone.x * 2.5f, icone.y, 4);
		Assert.InRange(icone.x, 0.3f, 1.1f);
	}

	[Fact]
	public void MovingPastTheStopDoesNotPauseAndLeavingReleases()
	{
		// At speed 5 the stop only marks the truck as near and does not pause.
		ParaNaParada(5);
		Assert.Equal(1, Time.timeScale);
		Assert.True(Com<LocalFrete>("LocalFrete").estouPerto);
		Envia("TelaPause", "TrocaTela", 4);
		// Moving the truck back to the origin and running 70 frames must clear estouPerto and
		// bring back Tela0.
		Caminhao().transform.position = new Vector3(0, 0, 0);
		Frames(70);
		Assert.False(Com<LocalFrete>("LocalFrete").estouPerto);
		Assert.True(Ativa("Tela0"));
	}

	[Fact]
	public void ChoosingAcceptingAndCancellingATrip()
	{
		ParaNaParada(0);
		// botoes[2] is the third button, the one the BotaoTres message selects.
		var botao = Viagens().botoes[2];
		Envia("ViagensOnibus", "BotaoTres");
		Assert.True(Viagens().botaoAceitar.interactable);
		Assert.Equal(botao.textDestino.text, Viagens().escDestino.text);
		// Accepting writes the chosen button's id, destination text and value into entregaID,
		// cDesti and cVl. It also shows that delivery spot, hides the pickup spot and unpauses.
		Envia("ViagensOnibus", "BotaoAceitar");
		Assert.Equal(botao.idDestino, PlayerPrefs.GetInt("entregaID"));
		Assert.Equal(botao.textDestino.text, PlayerPrefs.GetString("cDesti"));
		Assert.Equal(botao.valor, PlayerPrefs.GetFloat("cVl"));
		Assert.True(Ativa("LocalEntrega" + botao.idDestino));
		Assert.False(Ativa("LocalFrete"));
		Assert.Equal(1, Time.timeScale);
		// Cancelling resets entregaID and cVl to 0 and empties the destination text.
		Envia("ViagensOnibus", "BotaoCancelar");
		Assert.Equal(0, PlayerPrefs.GetInt("entregaID"));
		Assert.Equal("", Viagens().destinoAtual.text);
		Assert.Equal(0, PlayerPrefs.GetFloat("cVl"));
	}

	[Fact]
	public void ATripFromALaterButtonIsPaidItsValueAfterAReload()
	{
		ParaNaParada(0);
		// botoes[4] is the fifth button, matched by BotaoCinco. Its job must survive the reload
		// below through PlayerPrefs.
		var botao = Viagens().botoes[4];
		Envia("ViagensOnibus", "BotaoCinco");
		Envia("ViagensOnibus", "BotaoAceitar");
		PlayerPrefs.SetInt("cCarre", 1);
		Program.Cena("Cidade");
		// Wrong parking and no doubling: the pay shown and credited must equal the button's value,
		// formatted with "0.00".
		Envia("ViagensOnibus", "NaoEstacioneiCorreto");
		Envia("ViagensOnibus", "MinhaCarreta", Obj("Carreta1(Clone)"));
		Envia("ViagensOnibus", "BotaoEntregaFrete");
		Assert.Equal("$ " + botao.valor.ToString("0.00"), Viagens().vFinalDinheiro.text);
		Assert.Equal(botao.valor, PlayerPrefs.GetFloat("cDinheiro"));
	}

	[Fact]
	public void AttachingRestoresDamageDestinationAndFuel()
	{
		// Damage 0.25 must show as "75 %" and a bar x scale of 0.75, that is 1 − 0.25. The float
		// is compared exactly.
		PlayerPrefs.SetFloat("dAtualCarga", 0.25f);
		PlayerPrefs.SetString("cDesti", "Curitiba");
		PlayerPrefs.SetFloat("mComb", 60);
		Program.Cena("Cidade");
		Envia("ViagensOnibus", "SouTruck");
		Assert.Equal("75 %", Viagens().porcCarga.text);
		Assert.Equal(0.75f, Viagens().barraCarga.localScale.x);
		Assert.True(Ativa("damageCargaObj"));
		Assert.Equal("Curitiba", Viagens().destinoAtual.text);
		Assert.Equal(60, Caminhao().GetComponent<FuelTank>()._currentFuel);
		// SouTruck leaves one ShowGoldenPath. Attaching EixoTras must add a second and keep fuel
		// 60 in mComb.
		Assert.Single(Object.FindObjectsOfType<ShowGoldenPath>());
		Envia("ViagensOnibus", "MinhaCarreta", Obj("EixoTras"));
		Assert.Equal(Obj("EixoTras"), Viagens().mCarretaAtual);
		Assert.Equal(2, Object.FindObjectsOfType<ShowGoldenPath>().Length);
		Assert.Equal(60, PlayerPrefs.GetFloat("mComb"));
		Assert.Equal(1, PlayerPrefs.GetInt("vContinue"));
	}

	/// <summary>
	/// Shared setup: job value 1000, damage 0.2, delivery spot 1 and one trailer. It then attaches
	/// the Carreta1 clone, sets doubling from dobro, sends the parking message and delivers.
	/// </summary>
	void Entrega(bool dobro, string estacionamento)
	{
		PlayerPrefs.SetFloat("cVl", 1000);
		PlayerPrefs.SetFloat("dAtualCarga", 0.2f);
		PlayerPrefs.SetInt("entregaID", 1);
		PlayerPrefs.SetInt("cCarre", 1);
		Program.Cena("Cidade");
		Envia("ViagensOnibus", "MinhaCarreta", Obj("Carreta1(Clone)"));
		Envia("ViagensOnibus", "DuplicarValores", dobro);
		Envia("ViagensOnibus", estacionamento);
		Envia("ViagensOnibus", "BotaoEntregaFrete");
	}

	[Fact]
	public void DeliveringPaysByTheRules()
	{
		Entrega(true, "EstacioneiCorreto");
		// With value 1000 and damage 0.2, doubling plus correct parking must pay 1800 and 230 exp.
		// The job keys go back to 0 and the trailer and guide paths are removed.
		Assert.Equal("$ 1800.00", Viagens().vFinalDinheiro.text);
		Assert.Equal("230", Viagens().vFinalExp.text);
		Assert.Equal(1800, PlayerPrefs.GetFloat("cDinheiro"));
		Assert.Equal("230/500", Viagens().vExpPointLevel.text);
		Assert.Equal(0, PlayerPrefs.GetInt("entregaID"));
		Assert.Equal(0, PlayerPrefs.GetFloat("cVl"));
		Assert.Null(GameObject.Find("Carreta1(Clone)"));
		Assert.Empty(Object.FindObjectsOfType<ShowGoldenPath>());
		Assert.True(Ativa("LocalFrete"));
		Assert.False(Ativa("LocalEntrega1"));
		Assert.True(Ativa("Tela6"));
		// Tela6 shows first, and Tela7 must follow within 70 frames.
		Frames(70);
		Assert.True(Ativa("Tela7"));
	}

	[Fact]
	public void DeliveringWithoutBonusOrParking()
	{
		Entrega(false, "NaoEstacioneiCorreto");
		// Without doubling or correct parking the same job pays 800 and 80 exp.
		Assert.Equal("$ 800.00", Viagens().vFinalDinheiro.text);
		Assert.Equal("80", Viagens().vFinalExp.text);
		Assert.Equal("0", Viagens().vFreteVideo.text);
		PlayerPrefs.SetFloat("cVl", 1000);
		Program.Cena("Cidade");
		Viagens().mCarretaAtual = Obj("EixoTras");
		Envia("ViagensOnibus", "BotaoEntregaFrete");
		// The total of 1800 is the earlier 800 plus 1000 from this delivery, made with EixoTras
		// set directly as the current trailer.
		Assert.Equal(1800, PlayerPrefs.GetFloat("cDinheiro"));
	}

	[Fact]
	public void SkippingParkingPaysWithoutParkingExpAndFreezesTime()
	{
		Entrega(false, "PulaEstacionamentoVideo");
		Assert.Equal("80", Viagens().vFinalExp.text);
		// Entrega is called twice in one test. The second call reloads the scene, and
		// PulaEstacionamento must leave time frozen at 0.
		Entrega(false, "PulaEstacionamento");
		Assert.Equal(0, Time.timeScale);
		Assert.Equal("80", Viagens().vFinalExp.text);
	}

	[Fact]
	public void TowingEndsTheJobWithoutPay()
	{
		PlayerPrefs.SetFloat("cVl", 1000);
		PlayerPrefs.SetInt("entregaID", 2);
		Program.Cena("Cidade");
		// Towing shows Tela12. Cancelling leaves time paused, and the service moves the truck to
		// (-100,0,0). It then clears the job, pays nothing, unpauses and saves the new x.
		Envia("ViagensOnibus", "ChamarGuincho");
		Assert.True(Ativa("Tela12"));
		Envia("ViagensOnibus", "CancelarGuincho");
		Assert.Equal(0, Time.timeScale);
		Envia("ViagensOnibus", "BotaoServicoGuincho");
		Perto(new Vector3(-100, 0, 0), Caminhao().transform.position);
		Assert.Equal(0, PlayerPrefs.GetFloat("cVl"));
		Assert.Equal(0, PlayerPrefs.GetInt("entregaID"));
		Assert.Equal(0, PlayerPrefs.GetFloat("cDinheiro"));
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(-100, PlayerPrefs.GetFloat("mCaminhaoPosX"));
	}

	[Fact]
	public void FreightInfoShowsTheJobInTheSavedLanguage()
	{
		PlayerPrefs.SetFloat("cVl", 1000);
		PlayerPrefs.SetString("cProdAtual", "Soja");
		PlayerPrefs.SetString("cTipoLocal", "r");
		PlayerPrefs.SetString("mLinguagem", "Por");
		Program.Cena("Cidade");
		// "Por" with type "r" must give "Rodovia". The second call reads the prefs as they are at
		// call time, without a reload, so "Ing" with "c" gives "City".
		Envia("ViagensOnibus", "MostraInfoFrete");
		Assert.Equal(0, Time.timeScale);
		Assert.True(Ativa("Tela10"));
		Assert.Equal("Soja", Viagens().textInfoProduto.text);
		Assert.Equal("$ 1000.00", Viagens().textInfoValor.text);
		Assert.Equal("Rodovia", Viagens().textInfoRodoviaCidade.text);
		PlayerPrefs.SetString("mLinguagem", "Ing");
		PlayerPrefs.SetString("cTipoLocal", "c");
		Envia("ViagensOnibus", "MostraInfoFrete");
		Assert.Equal("City", Viagens().textInfoRodoviaCidade.text);
	}

	[Fact]
	public void SwappingTheTruckGoesToTheGarageOnlyWithoutALoad()
	{
		Program.Cena("Cidade");
		// A trailer forecast of 1 must block the swap and show the refusal screen.
		Viagens().previsaoCarreta = 1;
		Envia("ViagensOnibus", "BotaoTrocaCaminhao");
		Assert.True(Ativa("telaNaoPodeTrocar"));
		Envia("ViagensOnibus", "BotaoSaiTelaNaoPodeTrocar");
		Assert.False(Ativa("telaNaoPodeTrocar"));
		Viagens().previsaoCarreta = 0;
		Envia("ViagensOnibus", "BotaoTrocaCaminhao");
		// The stub's LoadScene only records a pending name that Engine applies at a frame's end.
		// The active scene is therefore checked only after frames run.
		Engine.Frame();
		Engine.Frame();
		Assert.Equal("GarageHT", SceneManager.GetActiveScene().name);
		Assert.Equal(1, PlayerPrefs.GetInt("vContinue"));
	}

	[Fact]
	public void AFineTakesMoneyAndExp()
	{
		Program.Cena("Cidade");
		// A fine of 120 starting from 0 must leave money at −120 and exp at −150, so both may go
		// negative.
		Envia("ViagensOnibus", "DebitaMulta", 120f);
		Assert.Equal(-120, PlayerPrefs.GetFloat("cDinheiro"));
		Assert.Equal(-150, PlayerPrefs.GetInt("cExp"));
	}

	[Fact]
	public void PauseScreens()
	{
		Program.Cena("Cidade");
		Envia("TelaPause", "BotaoPause");
		Assert.Equal(0, Time.timeScale);
		Assert.True(Ativa("Tela1"));
		Envia("TelaPause", "SoltaPause");
		Assert.Equal(1, Time.timeScale);
		Assert.True(Ativa("Tela0"));
		// Setting estadoTelaSaved to 1 shows TelaSaved on the next frame, and it must hide again
		// within 70 frames.
		Com<TelaPause>("TelaPause").estadoTelaSaved = 1;
		Engine.Frame();
		Assert.True(Ativa("TelaSaved"));
		Frames(70);
		Assert.False(Ativa("TelaSaved"));
	}

	[Fact]
	public void ControlSwitchKeys()
	{
		Program.Cena("Cidade");
		// In the stub, GetKeyDown is true while a key is held. Z with X selects "mouse" and
		// disables the mobile control, Z with V selects "axis", and X alone must change nothing.
		Engine.Press(KeyCode.Z, KeyCode.X);
		Engine.Frame();
		Assert.Equal("mouse", Caminhao().GetComponent<CarDynamics>().controller);
		Assert.False(Caminhao().GetComponent<MobileControlDorvenix>().enabled);
		Engine.Press(KeyCode.Z, KeyCode.V);
		Engine.Frame();
		Assert.Equal("axis", Caminhao().GetComponent<CarDynamics>().controller);
		Engine.Press(KeyCode.X);
		Engine.Frame();
		Assert.Equal("axis", Caminhao().GetComponent<CarDynamics>().controller);
	}
}
