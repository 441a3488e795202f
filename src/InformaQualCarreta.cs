using UnityEngine;

public class InformaQualCarreta : MonoBehaviour {
	public InicioGameJustDrive inicio;
	public int minhaCarreta;
	// Use this for initialization
	void Start () {
		// Needs an InicioGameJustDrive in the scene, or the next line throws.
		inicio = FindObjectOfType<InicioGameJustDrive>();
		// Overwrites whatever trailer index that component held, so the last InformaQualCarreta to
		// start wins.
		inicio.qualCarreta = minhaCarreta;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
