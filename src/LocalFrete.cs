/*
 * Acts as a passenger pickup stop. Update keeps looking up ViagensOnibus and VPTelemetry until
 * both are found. Every intervalo seconds, LateUpdate checks the PlayerPosition object. Within 7
 * units it spawns or reuses the passenger group, hands it to ViagensOnibus and resets
 * AutoViagensOnibus. If the vehicle is then nearly stopped, it pauses time and opens pause-screen
 * page 4 with both trailer spots. Moving away releases the pause. Every frame it also pulses the
 * fuel icon.
 */
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.Networking;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.SceneManagement;

public class LocalFrete : MonoBehaviour {
    public ViagensOnibus.novasViagens[] fretes;

    private ViagensOnibus mFrete;
    public GameObject player;
	public GameObject telaPause;
	public float intervalo = 5f;
	private float tempoAtual;
	public GameObject iconeFuel;
	public float minSize = 0.4f;
	public float maxSize = 1f;
    private float sizeAtual = 0.15f;
    public float velMudaTamanho = 0.1f;
	private int statusIconeFuel ;
	public GameObject localFrete;
	public GameObject localFreteBitrem;
	public bool estouPerto ;
	private int botaoAtual;
    public bool jaPegueiFrete;
	public VPTelemetry mDrivetrain;
    public int classeVeiculo;
	public float tempoAposFrete = 30f;
    public GameObject pPassageiros;
    public GameObject mPassageiros;

	void Start () {
		player = GameObject.Find("PlayerPosition");
		telaPause = FindObjectOfType<TelaPause>().gameObject;
		localFrete.GetComponent<Renderer> ().enabled = false;
        localFreteBitrem.GetComponent<Renderer>().enabled = false;

        classeVeiculo = 3;
    }
	
	void Update () {
		if(!mFrete){
			mFrete = FindObjectOfType<ViagensOnibus>();
		}

		if (!mDrivetrain) {
			mDrivetrain = FindObjectOfType<VPTelemetry>();
		}
	}
	void LateUpdate () {
		if (tempoAtual < Time.time) {
			tempoAtual = Time.time + intervalo;

			if(!player){
				player = GameObject.Find("PlayerPosition");

			}else if (Vector3.Distance (this.gameObject.transform.position,player.transform.position) < 7f) {
				// While the player is near, checks repeat every 2 s instead of every intervalo
				// seconds.
				tempoAtual = Time.time + 2f;
				estouPerto = true;

                if (mPassageiros)
                {
                    mFrete.mPassageiros = mPassageiros;
                }
                else
                {
                    mPassageiros = Instantiate(pPassageiros);

                    mFrete.mPassageiros = mPassageiros;

                    mPassageiros.transform.position = GameObject.Find("posPassageirosSubir").transform.position;
                    mPassageiros.transform.rotation = GameObject.Find("posPassageirosSubir").transform.rotation;

                }
                FindObjectOfType<AutoViagensOnibus>().fretesGerados = 0;
                FindObjectOfType<AutoViagensOnibus>().status = 1;

                // Multiplying by 3.6 turns m/s into km/h; for example, 0.25 m/s gives 0.9 km/h,
                // which opens the screen.
                if (mDrivetrain.vehicle.speed * 3.6f < 1) {
					// A time scale of 0 freezes the game while the offer is shown, and the accept
					// button starts disabled.
					Time.timeScale = 0f;
					telaPause.SendMessage ("TrocaTela", 4);
					mFrete.botaoAceitar.interactable = false;
					mFrete.LocalCarreta(localFrete);
                    mFrete.LocalCarretaBitrem(localFreteBitrem);
				}

			}else if(estouPerto){
				telaPause.SendMessage ("SoltaPause");
				estouPerto = false;
				botaoAtual = 0;
			}
		}

		// State 0 switches to shrinking, state 1 shrinks by velMudaTamanho per second down to
		// minSize, and state 2 grows up to maxSize, then returns to 0. With the defaults, size
		// starts at 0.15, already below 0.4, so the first shrink frame flips to growing. The pulse
		// halts while the time scale is 0, since deltaTime is then 0.
		if ( statusIconeFuel == 0) {
			statusIconeFuel = 1;
		}else if (statusIconeFuel == 1){
			sizeAtual = sizeAtual - velMudaTamanho * Time.deltaTime;
			iconeFuel.transform.localScale = new Vector3(sizeAtual,sizeAtual*2.5f,sizeAtual);
			if(sizeAtual <= minSize){
				statusIconeFuel = 2;
			}
		}else if (statusIconeFuel == 2){
			sizeAtual = sizeAtual + velMudaTamanho * Time.deltaTime;
			iconeFuel.transform.localScale = new Vector3(sizeAtual,sizeAtual*2.5f,sizeAtual);
			if(sizeAtual >= maxSize){
				statusIconeFuel = 0;
			}
		}
	}
	 
}
