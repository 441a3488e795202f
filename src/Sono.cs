using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Time the driver has been awake, counted in game time from the saved "mSono".
/// </summary>
public class Sono : MonoBehaviour {
	public float tempoAcordado;

	void Start () {
		tempoAcordado = ObscuredPrefs.GetFloat("mSono");
	}

	void Update () {
		tempoAcordado += Time.deltaTime;
	}
}
