using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The player's money, kept under "cDinheiro".
/// </summary>
public class Controles : MonoBehaviour {

	public void Soma(float valor){
		ObscuredPrefs.SetFloat("cDinheiro", ObscuredPrefs.GetFloat("cDinheiro") + valor);
	}

	public void Debita(float valor){
		ObscuredPrefs.SetFloat("cDinheiro", ObscuredPrefs.GetFloat("cDinheiro") - valor);
	}
}
