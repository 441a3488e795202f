/*
 * Tracks the truck's current delivery job, from picking an offer on screen through acceptance,
 * cancelling or towing, to the payout on delivery. The selection buttons copy one entry of botoes
 * into the preview fields and mVal. BotaoAceitar writes the preview into the ObscuredPrefs keys
 * "entregaID", "cDesti", "cCarre", "cVl" and "dAtualCarga", and Start reads them back, so an
 * accepted job is restored when the scene loads. Delivery and towing clear the same keys, turn the
 * pickup points back on, turn the delivery points off and call SaveGame. Several FindObjectOfType
 * results are used without a null check, so those components must exist in the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using CodeStage.AntiCheat.ObscuredTypes;

public class ViagensOnibus : MonoBehaviour {

	public novasViagens[] viagens; //matriz das novas viagens
	/// <summary>
	/// BotaoUm to BotaoCinco read indexes 0 to 4, so the array needs at least five entries.
	/// </summary>
	public botoesViagens[] botoes; //matriz dos botoes
	
	public Image escImagem;
	public Text escDestino;
	public Text escTipo;
	public Text escValor;
	public int escIdDestino;
	private TelaPause telaPause;

	public float tempoParaEntrega = 500f;
	/// <summary>
	/// Freight value of the current job. Start restores it from "cVl", a selection button sets it,
	/// BotaoEntregaFrete reduces it by damage before paying it, and delivery and towing reset it to
	/// zero.
	/// </summary>
	private float mVal;
	public ObscuredInt cExp;
	public ObscuredInt qCarreta;
	public GameObject mCarretaAtual;
	public Button botaoAceitar;
	public string previsaoDestino;
	/// <summary>
	/// BotaoTrocaCaminhao only allows a truck change while this is 0. BotaoAceitar writes it to
	/// "cCarre".
	/// </summary>
	public int previsaoCarreta;
	public int previsaoIdEntrega;
	public ObscuredFloat previsaoValor;
	public Text destinoAtual;
	public string nomeCidadeDestino;
	public float danoAtual;
	public GameObject damageCargaObj;
	public int botaoAtual;
	/// <summary>
	/// When this is 2, BotaoEntregaFrete adds the undamaged freight value and the base exp again.
	/// Any other value gives no bonus.
	/// </summary>
	public float bonusValor = 1;

	//telas de finalizacao
	public GameObject botaoPulaAssisteVideo;
	public Text vFrete;
	public Text vTotalExp;
	public Text vDano;
	public Text vDanoExp;
	public Text vTempoEntrega;
	
	//valores no video
	private int expEstacionamento = 50;
	public Text vExpEstacionamento;
	public Text vFinalDinheiro;
	public Text vFinalExp;
	public Text vExpPointLevel;
	public Text vLevel;
	public RectTransform barraExp;
	public Text textoBarraExp;
	
	//Valores quando pula o video
	public Text vFreteVideo;
	public Text vExpVideo;
	
	//Barra da carga
	public RectTransform barraCarga;
	public Text porcCarga;

	//Tela pra nao Trocar
	public GameObject telaNaoPodeTrocar;
	
	//infoFrete
	public Text textInfoProduto;
	public Text textInfoDestino;
	public Text textInfoRodoviaCidade;
	public Text textInfoValor;
	public Text textInfoEmpresa;

	//local do frete
	public GameObject mPassageiros;
	public GameObject localCarreta;
	public GameObject localCarretaBitrem;
		
	void Start () {

		telaPause = FindObjectOfType<TelaPause>();
		botaoAtual = 0;

		damageCargaObj.SetActive (false);

		nomeCidadeDestino = ObscuredPrefs.GetString ("cDesti");
		destinoAtual.text = nomeCidadeDestino;

		danoAtual = ObscuredPrefs.GetFloat ("dAtualCarga");
		// Clamping to 1 keeps the payout factor (1 - danoAtual) from going negative. For example,
		// a stored 1.3 becomes 1, which pays 0.
		if (danoAtual > 1f) {
			danoAtual = 1f;
		}

		mVal = ObscuredPrefs.GetFloat ("cVl");

		previsaoDestino = nomeCidadeDestino;

		
	}	
	
	public void LocalCarreta(GameObject local){
		localCarreta = local;
	}

	public void LocalCarretaBitrem(GameObject local){
		localCarretaBitrem = local;
	}

	public void ChamarGuincho(){
		telaPause.TrocaTela (12);
	}

	/// <summary>
	/// Abandons the job with no payout. It removes the trailer, route markers, trailer controls and
	/// visible cargo, clears the job prefs, and moves the truck to "PontoGuincho".
	/// </summary>
	public void BotaoServicoGuincho(){
		// "LimpaObjeto" is sent before anything is destroyed, so that object can run its cleanup
		// first.
		PosicionaCarretaInvisivel mm = FindObjectOfType<PosicionaCarretaInvisivel>();
		if(mm) mm.gameObject.SendMessage("LimpaObjeto");
		if (mCarretaAtual) {
			PosicionaCarretaInvisivel pp = FindObjectOfType<PosicionaCarretaInvisivel> ();
			if(pp) pp.gameObject.SendMessage("LimpaObjeto");
			Destroy(mCarretaAtual);
		}

		ShowGoldenPath[] gp = FindObjectsOfType<ShowGoldenPath>();
		for(int i = 0; i < gp.Length; i++){
			if(gp[i].gameObject) Destroy(gp[i].gameObject);		
		}		
		TrocaTrailerFakePorCerto[] tt = FindObjectsOfType<TrocaTrailerFakePorCerto>();
		for(int i = 0; i < tt.Length; i++){
			if(tt[i].gameObject) Destroy(tt[i].gameObject);
		}
		ControlesCarreta[] cc = FindObjectsOfType<ControlesCarreta>();
		for(int i = 0; i < cc.Length; i++){
			if(cc[i].gameObject) Destroy(cc[i].gameObject);		
		}
		
		FindObjectOfType<Drivetrain>().GetComponent<CarDynamics>().SetCenterOfMass(null);
		
		
		ObscuredPrefs.SetInt("cIdCargaVisivel",0);
		if(FindObjectOfType<PosicionaCargaVisivel>() != null){
			Debug.Log("Limpa Objeto?");
			FindObjectOfType<PosicionaCargaVisivel>().gameObject.SendMessage("LimpaObjeto");
			Destroy(FindObjectOfType<PosicionaCargaVisivel>().gameObject);
		}	
		
		ObscuredPrefs.SetInt("entregaID",0);
		ObscuredPrefs.SetString("cDesti",string.Empty);
		ObscuredPrefs.SetInt("cCarre",0);
		destinoAtual.text = string.Empty;

		mVal = 0f;

		danoAtual = 0f;
		ObscuredPrefs.SetFloat("dAtualCarga",danoAtual);

		FindObjectOfType<LigaLocalFrete>().LigaTodos();
		FindObjectOfType<LigaLocalEntrega>().DesligaTodos();
		
		// With danoAtual at 0, this resets the cargo bar to full width.
		barraCarga.localScale = new Vector3(1f - danoAtual,1f,1f);
		damageCargaObj.SetActive (false);

		ObscuredPrefs.SetFloat ("cVl", 0f);
		previsaoDestino = string.Empty;
		previsaoIdEntrega = 0;
		previsaoCarreta = 0;
		previsaoValor = 0f;
		
		GameObject caminhao = FindObjectOfType<Drivetrain>().gameObject;
		// The scene must contain an object named "PontoGuincho", or this line throws.
		caminhao.transform.position = GameObject.Find("PontoGuincho").transform.position;
		caminhao.transform.rotation = GameObject.Find("PontoGuincho").transform.rotation;

		telaPause.SoltaPause ();
		SaveGame ();
	}

	public void CancelarGuincho(){
		telaPause.BotaoPause ();
	}

	///OS 6 BOTOES da tela agenciador pra escolher entrega
	public void BotaoUm(){
		// BotaoUm to BotaoCinco differ only in the index. Each copies that button's labels, sprite
		// and id into the selection panel and preview fields, then enables Accept.
		escDestino.text = botoes[0].textDestino.text;
		escTipo.text = botoes[0].textTipo.text;
		escValor.text = botoes[0].textValor.text;
		escImagem.sprite = botoes[0].imagem.sprite;
		escIdDestino = botoes[0].idDestino;
		
		mVal = botoes[0].valor;
		previsaoDestino = botoes[0].textDestino.text;
		previsaoIdEntrega = botoes[0].idDestino;
		botaoAceitar.interactable = true;
		// previsaoValor is what BotaoAceitar later stores under "cVl".
		previsaoValor = mVal;
	}
	
	public void BotaoDois(){
		escDestino.text = botoes[1].textDestino.text;
		escTipo.text = botoes[1].textTipo.text;
		escValor.text = botoes[1].textValor.text;
		escImagem.sprite = botoes[1].imagem.sprite;
		escIdDestino = botoes[1].idDestino;
		
		mVal = botoes[1].valor;
		previsaoDestino = botoes[1].textDestino.text;
		previsaoIdEntrega = botoes[1].idDestino;
		botaoAceitar.interactable = true;
		previsaoValor = mVal;
	}
	public void BotaoTres(){
		escDestino.text = botoes[2].textDestino.text;
		escTipo.text = botoes[2].textTipo.text;
		escValor.text = botoes[2].textValor.text;
		escImagem.sprite = botoes[2].imagem.sprite;
		escIdDestino = botoes[2].idDestino;
		
		mVal = botoes[2].valor;
		previsaoDestino = botoes[2].textDestino.text;
		previsaoIdEntrega = botoes[2].idDestino;
		botaoAceitar.interactable = true;
		previsaoValor = mVal;
	}
	public void BotaoQuatro(){
		escDestino.text = botoes[3].textDestino.text;
		escTipo.text = botoes[3].textTipo.text;
		escValor.text = botoes[3].textValor.text;
		escImagem.sprite = botoes[3].imagem.sprite;
		escIdDestino = botoes[3].idDestino;
		
		mVal = botoes[3].valor;
		previsaoDestino = botoes[3].textDestino.text;
		previsaoIdEntrega = botoes[3].idDestino;
		botaoAceitar.interactable = true;
		previsaoValor = mVal;
	}
	public void BotaoCinco(){
		escDestino.text = botoes[4].textDestino.text;
		escTipo.text = botoes[4].textTipo.text;
		escValor.text = botoes[4].textValor.text;
		escImagem.sprite = botoes[4].imagem.sprite;
		escIdDestino = botoes[4].idDestino;
		
		mVal = botoes[4].valor;
		previsaoDestino = botoes[4].textDestino.text;
		previsaoIdEntrega = botoes[4].idDestino;
		botaoAceitar.interactable = true;
		previsaoValor = mVal;
	}
	public void BotaoSeis(){
	}

	public void DuplicarValores(bool duplicar){
		// Any value other than true resets the bonus to 1.
		if(duplicar) bonusValor = 2; else bonusValor = 1;
	}
		
	public void BotaoAceitar () {

		// Hides every pickup point while a job is active. Delivery and towing turn them back on.
		FindObjectOfType<LigaLocalFrete> ().DesligaTodos ();
		ObscuredPrefs.SetInt ("entregaID", previsaoIdEntrega);
		destinoAtual.text = previsaoDestino;
		ObscuredPrefs.SetString ("cDesti", previsaoDestino);
		ObscuredPrefs.SetInt ("cCarre", previsaoCarreta);
		// A newly accepted job always starts with no cargo damage.
		ObscuredPrefs.SetFloat ("dAtualCarga", 0);
		ObscuredPrefs.SetFloat ("cVl",previsaoValor);
		telaPause.SoltaPause ();
		AcertaFrete ();
	}

	public void AcertaFrete(){

		LigaLocalEntrega ll = FindObjectOfType<LigaLocalEntrega> ();
		// escIdDestino and previsaoIdEntrega are set together by the same button, so this enables
		// the same delivery point that was saved as "entregaID".
		ll.LigaSoLocalEntrega (escIdDestino);
		danoAtual = 0;
	}
	
	public void BotaoCancelar(){
		// Clears the preview and the job prefs. Unlike towing, this leaves the trailer, the
		// delivery points and danoAtual as they are, and it does not turn the pickup points back
		// on.
		previsaoCarreta = 0;
		previsaoDestino = string.Empty;
		previsaoIdEntrega = 0;
		
		ObscuredPrefs.SetInt ("entregaID", 0);
		destinoAtual.text = string.Empty;
		ObscuredPrefs.SetString ("cDesti", string.Empty);
		ObscuredPrefs.SetInt ("cCarre", 0);
		ObscuredPrefs.SetFloat ("cVl",0f);

		ObscuredPrefs.SetInt ("cIdCargaVisivel",0);

		mVal = 0f;
		telaPause.SoltaPause ();
	}

	public void MinhaCarreta(GameObject carreta){
		// A null argument keeps the previously stored trailer.
		if (carreta) {
			mCarretaAtual = carreta;
		}

		danoAtual = 0;
				
		// For example, a stored damage of 0.25 shows "75 %" and scales the bar to 0.75.
		danoAtual = ObscuredPrefs.GetFloat ("dAtualCarga");
		
		porcCarga.text = string.Empty+((int)((1f - danoAtual)*100f)) + " %";
		barraCarga.localScale = new Vector3(1f - danoAtual,1f,1f);
		damageCargaObj.SetActive(true);



		destinoAtual.text = ObscuredPrefs.GetString("cDesti");
		
		float mCom = ObscuredPrefs.GetFloat("mComb");
		FindObjectOfType<FuelTank>()._currentFuel = mCom;
		
		// Every call spawns another map agent instance.
		Instantiate(FindObjectOfType<Mapa>().prefabMapAgent);
		 
		SaveGame ();
	}
	public void SouTruck(){
		// Same refresh as MinhaCarreta, except no trailer reference is stored.
		danoAtual = 0;
		
		danoAtual = ObscuredPrefs.GetFloat ("dAtualCarga");
		
		porcCarga.text = string.Empty+((int)((1f - danoAtual)*100f)) + " %";
		barraCarga.localScale = new Vector3(1f - danoAtual,1f,1f);
		damageCargaObj.SetActive(true);
		
		destinoAtual.text = ObscuredPrefs.GetString("cDesti");

		
		float mCom = ObscuredPrefs.GetFloat("mComb");
		FindObjectOfType<FuelTank>()._currentFuel = mCom;
		
		Instantiate(FindObjectOfType<Mapa>().prefabMapAgent);
		Debug.Log ("Passei no SouTruck");
		SaveGame ();
	}

	public void EstacioneiCorreto(){
		expEstacionamento = 50;
	}
	public void NaoEstacioneiCorreto(){
		expEstacionamento = 0;
	}
	public void PulaEstacionamento(){
		expEstacionamento = 0;
		// Freezes game time, then delivers at once with no parking exp.
		Time.timeScale = 0f;
		BotaoEntregaFrete();
	}
	public void PulaEstacionamentoVideo(){
		expEstacionamento = 0;
	}
	
	public void BotaoTrocaCaminhao(){
		if (previsaoCarreta == 0) {
			SaveGame ();
			// Saves first, then stores the target level name under "nLev" before loading the
			// "Loading" scene.
			PlayerPrefs.SetString("nLev","GarageHT");
			SceneManager.LoadScene("Loading");
		} else {
			telaNaoPodeTrocar.SetActive(true);
		}
	}

	public void BotaoSaiTelaNaoPodeTrocar(){
		telaNaoPodeTrocar.SetActive(false);
	}
	
	public void MostraInfoFrete(){
		Time.timeScale = 0f;
		// Freezes time and shows screen 10 before filling in the job details.
		telaPause.TrocaTela(10);
		
		textInfoProduto.text = ObscuredPrefs.GetString("cProdAtual");
		textInfoDestino.text = destinoAtual.text;
		textInfoValor.text = "$ " + mVal.ToString("0.00");
		textInfoEmpresa.text = PlayerPrefs.GetString ("cNomeEmpresa");
		textInfoRodoviaCidade.text = PlayerPrefs.GetString ("cTipoLocal");
		if (PlayerPrefs.GetString ("mLinguagem") == "Por") {
			// A "cTipoLocal" of "r" maps to the road label. Any other value, including empty, maps
			// to the city label. "mLinguagem" equal to "Por" selects the Portuguese text, and
			// anything else selects English.
			if (textInfoRodoviaCidade.text == "r") {
				textInfoRodoviaCidade.text = "Rodovia";
			} else {
				textInfoRodoviaCidade.text = "Cidade";
			}
		} else {
			if (textInfoRodoviaCidade.text == "r") {
				textInfoRodoviaCidade.text = "Road";
			} else {
				textInfoRodoviaCidade.text = "City";
			}
		}
	}
		
	public void BotaoEntregaFrete(){

		// Nothing happens unless a trailer is attached.
		if (mCarretaAtual) {
			PosicionaCarretaInvisivel pp = FindObjectOfType<PosicionaCarretaInvisivel> ();
			if(pp) pp.gameObject.SendMessage("LimpaObjeto");
			Destroy(mCarretaAtual);
			
			FindObjectOfType<Drivetrain> ().GetComponent<CarDynamics>().SetCenterOfMass(null);
			
			ShowGoldenPath obj = FindObjectOfType<ShowGoldenPath> ();
			if (obj) {
				Destroy (obj.gameObject);
			}

			// The cast applies to mVal before the integer division, so 999.9 gives 999 / 10 = 99
			// exp.
			int expDoFrete = (int)mVal / 10;

			vFrete.text = "$ " + mVal.ToString("0.00");
			vTotalExp.text = expDoFrete + string.Empty;
			
			vDano.text = ((int)(danoAtual * 100f) ) + "%";

			float dinheiroExtra = 0;
			int expExtra = 0;
			// The bonus is taken from mVal before the damage cut below, so it doubles the
			// undamaged value.
			if(bonusValor == 2){
				dinheiroExtra = mVal;
				expExtra = expDoFrete;
				vFreteVideo.text = vFrete.text;
				vExpVideo.text = vTotalExp.text;
			}else{
				vFreteVideo.text = "0";
				vExpVideo.text = "0";
			}

			// Worked example with mVal 1000, danoAtual 0.2, bonusValor 1 and parking 50:
			// expDoFrete is 100, mVal becomes 800, danoExp is 20, and expFinal is 100 - 20 + 50 =
			// 130. With bonusValor 2, the payout becomes 1800 and the exp 230.
			mVal = mVal - (mVal * danoAtual);			
			int danoExp = (int)(expDoFrete * danoAtual);
			vDanoExp.text = "-" + danoExp;
			
			int expFinal = expDoFrete - (int)(expDoFrete * danoAtual);
			expFinal = expFinal + expEstacionamento + expExtra;

			mVal = mVal + dinheiroExtra;
			
			vFinalExp.text = string.Empty+expFinal;
			vFinalDinheiro.text = "$ " + mVal.ToString("0.00");
			
			vExpEstacionamento.text = string.Empty+expEstacionamento;

			FindObjectOfType<Controles> ().Soma (mVal);
			
			
			ExpPoints ep = FindObjectOfType<ExpPoints> ();
			ep.AddPoints (expFinal);


			
			// These values are read after AddPoints, so they already show any level change that
			// the payout caused.
			vExpPointLevel.text = ep.cExp + "/" + ep.expLevelsPoints [ep.cLevel];
			vLevel.text = string.Empty+ep.cLevel;

			float expAtual = ep.cExp;
			float expDoNivel = ep.expLevelsPoints[ep.cLevel];
			// Fill is the progress toward the current level's threshold. For example, 300 / 1200 =
			// 0.25 shows "25 %".
			float fill = expAtual / expDoNivel;
			textoBarraExp.text = string.Empty + (int)(fill*100f) + " %";
			barraExp.localScale = new Vector3 (fill,1f,1f);


			// The rest mirrors the reset in BotaoServicoGuincho, so the next job starts from empty
			// prefs.
			if(FindObjectOfType<PosicionaCargaVisivel>() != null){
				Debug.Log("Limpa Objeto?");
				FindObjectOfType<PosicionaCargaVisivel>().gameObject.SendMessage("LimpaObjeto");
				Destroy(FindObjectOfType<PosicionaCargaVisivel>().gameObject);
			}
			ObscuredPrefs.SetInt("cIdCargaVisivel",0);
			
			ObscuredPrefs.SetInt("entregaID", 0);
			ObscuredPrefs.SetString("cDesti", string.Empty);
			ObscuredPrefs.SetInt ("cCarre", 0);
			
			destinoAtual.text = string.Empty;
			mVal = 0f;
			
			danoAtual = 0;
			ObscuredPrefs.SetFloat ("dAtualCarga",danoAtual);
			FindObjectOfType<LigaLocalFrete>().LigaTodos();
			FindObjectOfType<LigaLocalEntrega>().DesligaTodos();
			
			barraCarga.localScale = new Vector3(1f - danoAtual,1f,1f);
			
			damageCargaObj.SetActive(false);		
			ObscuredPrefs.SetFloat ("cVl", 0f);
			previsaoDestino = string.Empty;
			previsaoIdEntrega = 0;
			previsaoCarreta = 0;
			previsaoValor = 0f;

			SaveGame ();

			// Shows delivery screen 6 and sets its wait time to two seconds past the current
			// Time.time.
			telaPause.SendMessage ("TrocaTela", 6);
			telaPause.estadoTelaEntrega = 1;

			telaPause.tempoEsperaTelaEntrega = Time.time + 2;
			
			// Trailer controls are destroyed last, after the save.
			ControlesCarreta[] cc = FindObjectsOfType<ControlesCarreta>();
			for(int i = 0; i < cc.Length; i++){
				if(cc[i].gameObject) Destroy(cc[i].gameObject);
			}
			
		}
	}

	public void SaveGame(){
		// Saves fuel and the scene state first, then raises the saved-screen flag on TelaPause. If
		// the cached reference is empty, it searches for TelaPause again before setting the flag.
		FindObjectOfType<FuelTank> ().SaveFuel ();
		FindObjectOfType<IniciaCena> ().Save ();
		if (telaPause) {
			Debug.Log("tenho a porcaria da tela aqui");
			telaPause.estadoTelaSaved = 1;
		} else {
			Debug.Log("N'ao tenho a merda da tela");
			telaPause = FindObjectOfType<TelaPause>();
			Debug.Log("Procurando a tela de pause");
			if(telaPause){
				Debug.Log("Achei");
				telaPause.estadoTelaSaved = 1;
			}
			else{
				Debug.Log("Nao Achei");
			}
		}
	}

	/// <summary>
	/// A fine costs valor money plus a fixed 150 exp.
	/// </summary>
	public void DebitaMulta(float valor){
		// The 150 exp penalty is the same whatever valor is.
		Controles contr = FindObjectOfType<Controles>();
		contr.Debita(valor);
		ExpPoints ep = FindObjectOfType<ExpPoints> ();
		ep.DebitaPoints (150);
	}

	[System.Serializable]
	public class novasViagens {
		public int classe;
		public string destino;
		public int idDestino;
		public string tipo;
		public Sprite foto;
		public float valor;
		public string cidadeEscala;
		public int escala;

		/// <summary>
		/// Leaves idDestino, cidadeEscala and escala at their defaults.
		/// </summary>
		public novasViagens(int classeP, string destinoP, string tipoP, Sprite fotoP, float valorP){
			classe = classeP;
			destino = destinoP;
			tipo = tipoP;
			foto = fotoP;
			valor = valorP;
		}
	}

	[System.Serializable]
	public class botoesViagens {
		/// <summary>
		/// valor is the numeric price copied into mVal, while textValor is only displayed.
		/// </summary>
		public int idDestino;
		public Text textDestino;
		public Text textTipo;
		public Text textValor;
		public float valor;
		public Image imagem;
		public int classe;
	}
}
