/*
 * Builds each scene in code: Registra maps scene names to builder methods in Engine.scenes, and
 * Engine.LoadPending runs the matching builder once the old objects are dropped. Builders create
 * objects with Objeto, add components and fill their public fields, turn templates into prefabs
 * with Prefab, and let Ui make the UI objects that a script's fields point to. A builder runs
 * before LoadPending wakes the new objects, so every value set here is in place before Awake,
 * OnEnable or Start.
 */
using System;
using System.Linq;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes that Unity would load: their objects and field values, named as the scripts look them up.
/// </summary>
public static class Cenas
{
	/// <summary>
	/// Must run before any scene loads; a name not in Engine.scenes still loads, as an empty scene
	/// with a logged message.
	/// </summary>
	public static void Registra()
	{
		Engine.scenes["SplashJogo"] = SplashJogo;
		Engine.scenes["Loading"] = Loading;
		Engine.scenes["Cidade"] = Cidade;
		Engine.scenes["JustDrive"] = JustDrive;
	}

	static void SplashJogo()
	{
		var splash = Objeto("IniciaSplash").AddComponent<IniciaSplash>();
		splash.twitter = "https://example.com/twitter";
		splash.facebook = "https://example.com/facebook";
		splash.youtube = "https://example.com/youtube";
		splash.brinevo = "https://example.com/dynamic";
		Objeto("LeanLocalization").AddComponent<Lean.LeanLocalization>();
	}

	static void Loading()
	{
		var loading = Objeto("Loading").AddComponent<Loading>();
		Ui(loading, loading.transform);
	}

	static void Cidade()
	{
		Objeto("PosInicioJogo", 100, 0, 0).transform.rotation = Quaternion.Euler(0, 90, 0);
		var cena = Objeto("IniciaCena").AddComponent<IniciaCena>();
		cena.cuboPos = Objeto("cuboPos", 0, 0, 0, cena.transform);
		cena.cuboPosFrente = Objeto("cuboPosFrente", 0, 0, 0, cena.transform);
		cena.caminhoes = new[] { Caminhao("Caminhao0"), Caminhao("Caminhao1"), Caminhao("Caminhao2") };
		cena.carretas = new[] { null, Prefab(Objeto("Carreta1")).transform, Prefab(Objeto("Carreta2")).transform };
		Objeto("TOD_Sky").AddComponent<TOD_Sky>();

		var pausa = Objeto("TelaPause").AddComponent<TelaPause>();
		pausa.mSono = pausa.gameObject.AddComponent<Sono>();
		pausa.telas = Enumerable.Range(0, 13).Select(i => Objeto("Tela" + i, 0, 0, 0, pausa.transform)).ToArray();
		pausa.telaSaved = Objeto("TelaSaved", 0, 0, 0, pausa.transform);
		// Called by hand because no Start runs during a build: only Tela0 stays active and the
		// other twelve are set inactive.
		pausa.TrocaTela(0);
		pausa.telaSaved.SetActive(false);

		var viagens = Objeto("ViagensOnibus").AddComponent<ViagensOnibus>();
		// Six empty button items; Ui below gives their null UI fields objects named like
		// botoes0.textDestino, if the item type carries [Serializable].
		viagens.botoes = Enumerable.Range(0, 6).Select(i => new ViagensOnibus.botoesViagens()).ToArray();
		// AutoViagensOnibus fills the six buttons with trips drawn at random from these three, so
		// at least one trip must appear twice.
		viagens.viagens = new[] { Viagem(1, "Porto Alegre", "Executivo", 1000), Viagem(2, "Curitiba", "Leito", 1500), Viagem(3, "Florianopolis", "Convencional", 800) };
		Ui(viagens, viagens.transform, "", "damageCargaObj", "telaNaoPodeTrocar", "botaoPulaAssisteVideo");
		viagens.telaNaoPodeTrocar.SetActive(false);

		Objeto("AutoViagensOnibus").AddComponent<AutoViagensOnibus>();
		Objeto("Controles").AddComponent<Controles>();
		// With these thresholds, AddPoints(1800) from level 0 with 0 exp gives 1800 - 500 = 1300
		// at level 1, then 1300 - 1200 = 100 at level 2, and stops since 100 < 2000; level 3 is
		// the last, and exp there only accumulates.
		Objeto("ExpPoints").AddComponent<ExpPoints>().expLevelsPoints = new[] { 500, 1200, 2000, 3000 };
		var agente = Prefab(Objeto("MapAgent"));
		agente.AddComponent<ShowGoldenPath>();
		Objeto("Mapa").AddComponent<Mapa>().prefabMapAgent = agente;

		var parada = Objeto("LocalFrete", 50, 0, 50);
		var frete = parada.AddComponent<LocalFrete>();
		// Positions are world coordinates: localFrete at (50, 0, 55) sits 5 units along z from the
		// stop at (50, 0, 50).
		frete.localFrete = Objeto("localFrete", 50, 0, 55, parada.transform);
		frete.localFrete.AddComponent<Renderer>();
		frete.localFreteBitrem = Objeto("localFreteBitrem", 50, 0, 60, parada.transform);
		frete.localFreteBitrem.AddComponent<Renderer>();
		frete.iconeFuel = Objeto("iconeFuel", 50, 3, 50, parada.transform);
		frete.pPassageiros = Prefab(Objeto("Passageiros"));
		Objeto("posPassageirosSubir", 52, 0, 50);
		Objeto("LigaLocalFrete").AddComponent<LigaLocalFrete>().locais = new[] { parada };

		var entrega = Objeto("LigaLocalEntrega").AddComponent<LigaLocalEntrega>();
		entrega.locais = Enumerable.Range(1, 3).Select(i => Objeto("LocalEntrega" + i, -50 * i, 0, 0)).ToArray();
		for (int i = 0; i < 3; i++) entrega.locais[i].AddComponent<EfeitoFundoFrete>().id = i + 1;
		entrega.eixoFrente = Objeto("EixoFrente");
		entrega.eixoTras = Objeto("EixoTras");
		Objeto("PontoGuincho", -100, 0, 0);

		var sol = Objeto("Sol");
		sol.AddComponent<Light>();
		sol.AddComponent<LigaSombras>();
		var retrovisor = Objeto("CameraRetrovisor");
		retrovisor.AddComponent<Camera>();
		retrovisor.AddComponent<InverterCamera>();

		var pedestre = Objeto("Pedestre", 20, 0, -20);
		pedestre.AddComponent<Animator>();
		pedestre.AddComponent<Rigidbody>();
		var ia = pedestre.AddComponent<TSTrafficAI>();
		ia.throttle = 0.8f;
		ia.brake = 0.2f;
		ia.steering = 0.5f;
		pedestre.AddComponent<PedestrianController>();

		var carro = Objeto("CarroTrafego", -20, 0, -20);
		var barra = carro.AddComponent<TSAntiRollBar>();
		barra.wheel1 = Objeto("Roda1", -21, 0, -20, carro.transform).AddComponent<TSSimpleCar_Wheel>();
		barra.wheel2 = Objeto("Roda2", -19, 0, -20, carro.transform).AddComponent<TSSimpleCar_Wheel>();
		barra.wheel1.compression = 0.3f;
		barra.wheel2.compression = 0.1f;

		var visao = Objeto("Visao", 0, 0, -200).AddComponent<Vision>();
		visao.distance = 20;
		visao.angleOfVision = 90;
		// visibleLayers 1 is layer 0 alone, and blockerLayers 1 << 9 = 512 is layer 9, which the
		// wall below is set to.
		visao.visibleLayers = 1;
		visao.blockerLayers = 1 << 9;
		visao.tagMask = "Alvo";
		// Seen from Visao at (0, 0, -200): Alvo1 is 10 ahead, Alvo2 about 15.3 away, ForaDaVista
		// 15.8 away but about 72 degrees off straight ahead, and SemTag is close but Untagged.
		foreach (var (nome, x, z) in new[] { ("Alvo1", 0, -190f), ("Alvo2", 3, -185f), ("Escondido", -3, -188f), ("ForaDaVista", 15, -195f), ("SemTag", 1, -192f) })
		{
			var alvo = Objeto(nome, x, 0, z);
			alvo.tag = nome == "SemTag" ? "Untagged" : "Alvo";
			alvo.AddComponent<Collider>();
			alvo.AddComponent<Renderer>();
		}
		// The wall lies on the straight line to Escondido: halfway from z -200 to -188, x has gone
		// from 0 to -1.5.
		var parede = Objeto("Parede", -1.5f, 0, -194);
		parede.layer = 9;
		parede.AddComponent<Collider>();
	}

	static void JustDrive()
	{
		var inicio = Objeto("InicioGameJustDrive").AddComponent<InicioGameJustDrive>();
		inicio.pontosIniciais = Enumerable.Range(0, 3).Select(i => Objeto("Ponto" + i, 30 * i, 0, 10)).ToArray();
		foreach (var p in inicio.pontosIniciais) p.AddComponent<Renderer>();
		inicio.pontoEntradaCenario = 2;
		inicio.veiculos = new[] { Veiculo("Carro"), Veiculo("CaminhaoJD") };
		inicio.caminhao = new[] { false, true };
		inicio.vAberto = new ObscuredBool[2];
		inicio.carretaPrefab = new[] { Prefab(Objeto("CarretaJD0")), Prefab(Objeto("CarretaJD1")) };
		Objeto("InformaQualCarreta").AddComponent<InformaQualCarreta>().minhaCarreta = 1;
		Objeto("GooglePlay").AddComponent<GooglePlayConnectionDorvenix>();
	}

	static Transform Caminhao(string nome)
	{
		var caminhao = Objeto(nome);
		// The types are in an array, so each is added through Adiciona by reflection rather than
		// with AddComponent<T>().
		foreach (var tipo in new[] { typeof(Drivetrain), typeof(CarDynamics), typeof(FuelTank), typeof(Rigidbody), typeof(VPTelemetry), typeof(z_ChangeInputTeste), typeof(MobileControlDorvenix) })
			Adiciona(caminhao, tipo);
		Objeto("PlayerPosition", 0, 0, 0, caminhao.transform);
		Objeto("Escapamento", 0, 1, -3, caminhao.transform).AddComponent<nSmokeDorvenix>().exhaust = Objeto("Fumaca", 0, 1, -3, caminhao.transform).AddComponent<ParticleSystem>();
		return Prefab(caminhao).transform;
	}

	static Transform Veiculo(string nome)
	{
		var veiculo = Objeto(nome);
		veiculo.AddComponent<Rigidbody>();
		return Prefab(veiculo).transform;
	}

	static ViagensOnibus.novasViagens Viagem(int id, string destino, string tipo, float valor)
	{
		// The first constructor argument is 1 for every trip; idDestino is set after construction,
		// and each sprite is a new one named after its destination.
		return new ViagensOnibus.novasViagens(1, destino, tipo, new Sprite { name = destino }, valor) { idDestino = id };
	}

	static GameObject Objeto(string nome, float x = 0, float y = 0, float z = 0, Transform pai = null)
	{
		var objeto = new GameObject(nome);
		objeto.transform.parent = pai;
		objeto.transform.position = new Vector3(x, y, z);
		return objeto;
	}

	static object Adiciona(GameObject objeto, Type tipo)
	{
		return typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(tipo).Invoke(objeto, null);
	}

	static GameObject Prefab(GameObject objeto)
	{
		// Engine.Prefab takes the object and its children out of Engine.objects; builders run
		// before LoadPending wakes the scene, so a prefab made here never gets Awake.
		Engine.Prefab(objeto);
		return objeto;
	}

	/// <summary>
	/// Gives each null UI reference (Text, Image, Button, RectTransform, and the GameObjects named) an object
	/// of its own named after the field, as the scene links them; the same inside arrays of serializable items.
	/// </summary>
	static void Ui(object alvo, Transform pai, string prefixo = "", params string[] objetos)
	{
		foreach (var f in alvo.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			var tipo = f.FieldType;
			// A field that already holds a value is kept, except arrays, which are walked so that
			// their items are filled too.
			if (f.GetValue(alvo) != null && !tipo.IsArray) continue;
			// Items of an array field get the field name, index and a dot as prefix, so the
			// textValor field of item 2 of botoes becomes an object named botoes2.textValor;
			// objetos is passed on to the items.
			var nome = prefixo + f.Name;
			if (tipo == typeof(GameObject) && objetos.Contains(f.Name)) f.SetValue(alvo, Objeto(nome, 0, 0, 0, pai));
			else if (new[] { typeof(Text), typeof(Image), typeof(Button), typeof(RectTransform) }.Contains(tipo))
			{
				var objeto = new GameObject(nome);
				f.SetValue(alvo, Adiciona(objeto, tipo));
				objeto.transform.parent = pai;
			}
			else if (tipo.IsArray && tipo.GetElementType().IsDefined(typeof(SerializableAttribute), false) && f.GetValue(alvo) is Array itens)
				for (int i = 0; i < itens.Length; i++) Ui(itens.GetValue(i), pai, f.Name + i + ".", objetos);
		}
	}
}
