/*
 * Awake hides the start-point renderers, loads the vAberto flags from keys c0, c1 and so on, and
 * spawns veiculos[vAt]. It places the vehicle at a random start point, or at pontoEntradaCenario
 * when vOutCen is 1. Reinicia moves that same vehicle to a new random point and stops it. For a
 * truck, it also replaces the trailer: carreta, set by CarretaAtual, is the one destroyed, and the
 * new one comes from carretaPrefab[qualCarreta], which InformaQualCarreta sets.
 */
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.Networking;
using CodeStage.AntiCheat.ObscuredTypes;

using UnityEngine.SceneManagement;


public class InicioGameJustDrive : MonoBehaviour {
    public ObscuredInt cAtual = 0;
    public ObscuredBool[] vAberto;

    public Transform[] veiculos;
	public bool[] caminhao;

	public GameObject[] pontosIniciais;
	public GameObject player;
    public bool souCaminhao;

    public GameObject carreta;
    public GameObject[] carretaPrefab;

    private Rigidbody mRigidBody;

    public int pontoEntradaCenario;
    public int qualCarreta;
	void Awake () {
        for (int a = 0; a < pontosIniciais.Length; a++)
        {
            pontosIniciais[a].GetComponent<Renderer>().enabled = false;
        }

        cAtual = ObscuredPrefs.GetInt ("vAt");

        for (int a = 0; a < vAberto.Length; a++)
        {
            vAberto[a] = ObscuredPrefs.GetBool ("c"+a);
        }
        // Integer Random.Range excludes its maximum, so the index stays inside pontosIniciais; for
        // example, 4 points give 0 to 3.
        int pontoAleatorio = Random.Range(0, pontosIniciais.Length);

        player = Instantiate (veiculos [cAtual].gameObject);
		// caminhao is indexed with the same value as veiculos, so it must be at least as long.
		if(caminhao[cAtual]){
			souCaminhao = true;
		}

        if (PlayerPrefs.GetInt("vOutCen") == 1)
        {
            pontoAleatorio = pontoEntradaCenario;
        }

        mRigidBody = player.GetComponent <Rigidbody> ();
        player.transform.position = pontosIniciais[pontoAleatorio].transform.position;
        player.transform.rotation = pontosIniciais[pontoAleatorio].transform.rotation;

    }
		

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void Reinicia(){
        // Cleared so the next Awake picks a random point instead of the scene entry.
        PlayerPrefs.SetInt("vOutCen", 0);
		int pontoAleatorio = Random.Range (0, pontosIniciais.Length);

        // The old trailer is destroyed before the move, and the new one is spawned only after the
        // vehicle has been repositioned.
        if (souCaminhao)
        {
            Destroy(carreta);
        }

        player.transform.position = pontosIniciais[pontoAleatorio].transform.position;
        player.transform.rotation = pontosIniciais[pontoAleatorio].transform.rotation;

        // Zeroing both velocities keeps the vehicle from carrying its old motion to the new spot.
        mRigidBody.angularVelocity= Vector3.zero;
        mRigidBody.velocity = Vector3.zero;
		
        if (souCaminhao)
        {
            carreta = Instantiate(carretaPrefab[qualCarreta]);
        }

		
	}

    /// <summary>
    /// Records the trailer object that the next Reinicia destroys.
    /// </summary>
    void CarretaAtual(GameObject mCarreta)
    {
        carreta = mCarreta;
    }
}
