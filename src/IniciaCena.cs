/*
 * Spawns the player's truck and an optional trailer when a scene starts, and saves or restores the
 * session through ObscuredPrefs. Start reads the truck and trailer indices and a saved pair of
 * marker positions. It then places the truck in one of three ways: at a named scene-entry object
 * when vOutCen is 1, at the cuboPos marker when vContinue is 1, or at PosInicioJogo otherwise,
 * setting the sky clock from saved values along the way. Save writes the truck pose, the markers,
 * the sky clock and vContinue = 1, which sends the next Start down the marker branch. LoadGame
 * respawns the truck from the separately saved truck pose instead.
 */
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.Networking;
using CodeStage.AntiCheat.ObscuredTypes;

using UnityEngine.SceneManagement;

public class IniciaCena : MonoBehaviour {

	public GameObject[] pontosIniciais;
	public Transform[] caminhoes;
	public Transform[] carretas;
	public GameObject mCaminhao;
	public GameObject mCarreta;
	public GameObject posInicioJogo;
    public GameObject cuboPos;
    public GameObject cuboPosFrente;

    /// <summary>
    /// Values of 0 or below make Start spawn caminhoes[1], so element 0 of caminhoes is never
    /// instantiated by this class.
    /// </summary>
    public ObscuredInt qualCaminhao = 0;
	/// <summary>
	/// Only values above 0 spawn a trailer, so 0 means the truck starts without one.
	/// </summary>
	public ObscuredInt qualCarreta = 0;

    void Awake () {


    }

	void Start () {
        // Unparenting keeps the markers' world positions, set below and in Save, from following
        // this object's transform.
        cuboPos.transform.parent = null;
        cuboPosFrente.transform.parent = null;
        posInicioJogo = GameObject.Find ("PosInicioJogo");

		qualCaminhao = ObscuredPrefs.GetInt("cCami");
		qualCarreta = ObscuredPrefs.GetInt("cCarre");

        float cCubPosX = ObscuredPrefs.GetFloat("cCubPosX");
        float cCubPosY = ObscuredPrefs.GetFloat("cCubPosY");
        float cCubPosZ = ObscuredPrefs.GetFloat("cCubPosZ");
        float cCubPosFrX = ObscuredPrefs.GetFloat("cCubPosFrX");
        float cCubPosFrY = ObscuredPrefs.GetFloat("cCubPosFrY");
        float cCubPosFrZ = ObscuredPrefs.GetFloat("cCubPosFrZ");

        cuboPos.transform.position = new Vector3(cCubPosX, cCubPosY, cCubPosZ);
        cuboPosFrente.transform.position = new Vector3(cCubPosFrX, cCubPosFrY, cCubPosFrZ);
        // Save puts cuboPosFrente 10 units ahead of the truck, so LookAt rebuilds the saved
        // heading from two points without storing a rotation. For example, markers at (0,0,0) and
        // (10,0,0) give a heading along +x.
        cuboPos.transform.LookAt(cuboPosFrente.transform);


        // For example, qualCaminhao 3 spawns caminhoes[3], while 0 spawns caminhoes[1].
        if (qualCaminhao > 0){
			mCaminhao = Instantiate(caminhoes[qualCaminhao]).gameObject;
		}else{
			mCaminhao = Instantiate(caminhoes[1]).gameObject;
		}

		// vOutCen = 1 marks arrival from another scene; the truck goes to the object whose name is
		// stored in pEntradaCena.
		if (PlayerPrefs.GetInt ("vOutCen") == 1) {
            Debug.Log("Estou Aqui vOutCen=1");
            GameObject locEntrada = GameObject.Find(PlayerPrefs.GetString("pEntradaCena"));
			mCaminhao.transform.position = locEntrada.transform.position;
			mCaminhao.transform.rotation = locEntrada.transform.rotation;

            TOD_Sky mSky = FindObjectOfType<TOD_Sky>();
            mSky.Cycle.Hour = ObscuredPrefs.GetFloat("sHour");
            mSky.Cycle.Day = ObscuredPrefs.GetInt("sDay");
            mSky.Cycle.Month = ObscuredPrefs.GetInt("sMonth");
            mSky.Cycle.Year = ObscuredPrefs.GetInt("sYear");

            // Cleared so that a later load of this scene falls through to the continue or
            // fresh-start branch.
            PlayerPrefs.SetInt("vOutCen",0);

            // Saving at once records the entry pose as the markers and sets vContinue to 1, so
            // reloading resumes at this spot.
            Save();
			

		}else if (ObscuredPrefs.GetInt ("vContinue") == 1) {
            Debug.Log("vContinue = 1");
			mCaminhao.transform.position = cuboPos.transform.position;
			mCaminhao.transform.rotation = cuboPos.transform.rotation;
            TOD_Sky mSky = FindObjectOfType<TOD_Sky>();
            mSky.Cycle.Hour = ObscuredPrefs.GetFloat("sHour");
            mSky.Cycle.Day = ObscuredPrefs.GetInt("sDay");
            mSky.Cycle.Month = ObscuredPrefs.GetInt("sMonth");
            mSky.Cycle.Year = ObscuredPrefs.GetInt("sYear");
        } else {
            Debug.Log("vContinue = 0");
			mCaminhao.transform.position = posInicioJogo.transform.position;
			mCaminhao.transform.rotation = posInicioJogo.transform.rotation;
            // On a fresh start the sky clock is set only if a clock was saved before; otherwise
            // TOD_Sky keeps its scene time.
            if (ObscuredPrefs.HasKey("sHour"))
            {
                TOD_Sky mSky = FindObjectOfType<TOD_Sky>();
                mSky.Cycle.Hour = ObscuredPrefs.GetFloat("sHour");
                mSky.Cycle.Day = ObscuredPrefs.GetInt("sDay");
                mSky.Cycle.Month = ObscuredPrefs.GetInt("sMonth");
                mSky.Cycle.Year = ObscuredPrefs.GetInt("sYear");
            }
		}

        

        // With no else here, a qualCarreta of 0 or below spawns nothing and leaves mCarreta
        // unchanged.
        if (qualCarreta > 0){
            mCarreta = Instantiate(carretas[qualCarreta]).gameObject;
		}
    }

	void Update () {
		
	}

	/// <summary>
	/// Must run after Start has created mCaminhao, since every saved pose is read from it.
	/// </summary>
	public void Save(){
		ObscuredPrefs.SetString("mSce", PlayerPrefs.GetString ("nLev"));
		ObscuredPrefs.SetString("cAtualSave", PlayerPrefs.GetString ("nLev"));

		ObscuredPrefs.SetFloat("mCaminhaoPosX", mCaminhao.transform.position.x);
		ObscuredPrefs.SetFloat("mCaminhaoPosY", mCaminhao.transform.position.y);
		ObscuredPrefs.SetFloat("mCaminhaoPosZ", mCaminhao.transform.position.z);
		ObscuredPrefs.SetFloat("mCaminhaoRotX", mCaminhao.transform.eulerAngles.x);
		ObscuredPrefs.SetFloat("mCaminhaoRotY", mCaminhao.transform.eulerAngles.y);
		ObscuredPrefs.SetFloat("mCaminhaoRotZ", mCaminhao.transform.eulerAngles.z);

		// Both markers snap to the truck's pose, then the front marker moves 10 units along its
		// own forward axis. For example, a truck at (5,0,0) facing +z gives markers at (5,0,0) and
		// (5,0,10), which Start turns back into a +z heading.
		cuboPos.transform.position = cuboPosFrente.transform.position = mCaminhao.transform.position;
		cuboPos.transform.rotation = cuboPosFrente.transform.rotation = mCaminhao.transform.rotation;
		cuboPosFrente.transform.Translate (0,0,10f);

        ObscuredPrefs.SetFloat("cCubPosX", cuboPos.transform.position.x);
        ObscuredPrefs.SetFloat("cCubPosY", cuboPos.transform.position.y);
        ObscuredPrefs.SetFloat("cCubPosZ", cuboPos.transform.position.z);
        ObscuredPrefs.SetFloat("cCubPosFrX", cuboPosFrente.transform.position.x);
        ObscuredPrefs.SetFloat("cCubPosFrY", cuboPosFrente.transform.position.y);
        ObscuredPrefs.SetFloat("cCubPosFrZ", cuboPosFrente.transform.position.z);

        ObscuredPrefs.SetInt ("cCami", qualCaminhao);
		ObscuredPrefs.SetFloat ("mSono", FindObjectOfType<TelaPause> ().mSono.tempoAcordado);
        TOD_Sky mSky = FindObjectOfType<TOD_Sky>();
        ObscuredPrefs.SetFloat ("sHour", mSky.Cycle.Hour);
        ObscuredPrefs.SetInt("sDay", mSky.Cycle.Day);
        ObscuredPrefs.SetInt("sMonth", mSky.Cycle.Month);
        ObscuredPrefs.SetInt("sYear", mSky.Cycle.Year);

        ObscuredPrefs.SetInt("vContinue", 1);

        Debug.Log("Nome Cena Save:  " + ObscuredPrefs.GetString("cAtualSave"));
    }

    /// <summary>
    /// Restores from the mCaminhao* keys rather than the marker pair. An existing truck is
    /// destroyed before respawning, so only one remains. With qualCaminhao at 0 or below the
    /// current truck is kept and only moved.
    /// </summary>
    public void LoadGame () {
		qualCaminhao = ObscuredPrefs.GetInt("cCami");
		qualCarreta = ObscuredPrefs.GetInt("cCarre");

		if (qualCaminhao > 0){
			if (mCaminhao) Destroy(mCaminhao);
			mCaminhao = Instantiate(caminhoes[qualCaminhao]).gameObject;
		}

		float mCaminhaoPosX = ObscuredPrefs.GetFloat("mCaminhaoPosX");
		float mCaminhaoPosY = ObscuredPrefs.GetFloat("mCaminhaoPosY");
		float mCaminhaoPosZ = ObscuredPrefs.GetFloat("mCaminhaoPosZ");

		float mCaminhaoRotX = ObscuredPrefs.GetFloat("mCaminhaoRotX");
		float mCaminhaoRotY = ObscuredPrefs.GetFloat("mCaminhaoRotY");
		float mCaminhaoRotZ = ObscuredPrefs.GetFloat("mCaminhaoRotZ");
       
		
		mCaminhao.transform.position = new Vector3 (mCaminhaoPosX, mCaminhaoPosY, mCaminhaoPosZ);

		// Euler angles go back exactly as Save read them from eulerAngles.
		mCaminhao.transform.eulerAngles = new Vector3 (mCaminhaoRotX, mCaminhaoRotY, mCaminhaoRotZ);

		if (qualCarreta > 0){
			if (mCarreta) Destroy(mCarreta);
			mCarreta = Instantiate(carretas[qualCarreta]).gameObject;
		}
    }


}
