/*
 * Shows the cargo pickup points only when no trailer is saved: a nonzero cCarre hides them all,
 * and zero shows them all.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class LigaLocalFrete : MonoBehaviour {
	public GameObject[] locais;

	void Start () {

		if(ObscuredPrefs.GetInt ("cCarre") != 0){
			DesligaTodos();
		}else{
			LigaTodos();
		}

	}
	
	void Update () {
	}

	public void LigaTodos(){
		for (int a = 0; a < locais.Length; a++) {
			locais[a].SetActive(true);
		}
	}

	public void DesligaTodos(){
		for (int a = 0; a < locais.Length; a++) {
			locais[a].SetActive(false);
		}
	}
}
