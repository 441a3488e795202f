/*
 * In Awake, gives this object's Light soft shadows unless the nShadow setting is 0, which turns
 * shadows off.
 */
using UnityEngine;

public class LigaSombras : MonoBehaviour {
	public int sombras;
	public float distancia;
	void Awake () {

		sombras = PlayerPrefs.GetInt ("nShadow");

		if (sombras == 0) {
			GetComponent<Light>().shadows = LightShadows.None;
		} else {
			GetComponent<Light>().shadows = LightShadows.Soft;
		}


	}

	void Start () {
	
	}

	void Update () {
	
	}
}
