/*
 * Manages delivery points. Start reads entregaID and activates only the points whose
 * EfeitoFundoFrete id matches it, deactivating the rest. InsereDadosCarroceria sends the front and
 * rear axle objects to every point, skipping null entries and missing axles.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class LigaLocalEntrega : MonoBehaviour {
	public GameObject[] locais;

	public GameObject eixoFrente;
	public GameObject eixoTras;
	public int idEntrega;

	void Start () {
		idEntrega = ObscuredPrefs.GetInt ("entregaID");
		LigaSoLocalEntrega (idEntrega);
	}

	void Update () {
	}

	public void InsereDadosCarroceria(){
		for (int a = 0; a < locais.Length; a++) {
			if(eixoFrente && locais[a]){
				locais[a].SendMessage("RecebeEixoFrentePlayer",eixoFrente,SendMessageOptions.DontRequireReceiver);
			}
			if(eixoTras && locais[a]){
				locais[a].SendMessage("RecebeEixoTrasPlayer",eixoTras,SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public void LigaSoLocalEntrega(int idLocal){

		for (int a = 0; a < locais.Length; a++) {
			EfeitoFundoFrete localEntrega = locais[a].GetComponent<EfeitoFundoFrete>();

			// Every element needs an EfeitoFundoFrete; points that share the id all stay active.
			if(localEntrega.id == idLocal){
				locais[a].SetActive(true);
			}else{
				locais[a].SetActive(false);
			}
		}
	}

	public void DesligaTodos(){
		for (int a = 0; a < locais.Length; a++) {
			locais[a].SetActive(false);
		}
	}

}
