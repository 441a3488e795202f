/*
 * Keeps one screen of telas active at a time through TrocaTela. It shows telaSaved for about two
 * seconds of game time after estadoTelaSaved is set to 1, and switches to screen 7 once
 * estadoTelaEntrega is 1 and Time.time passes tempoEsperaTelaEntrega.
 */
using UnityEngine;

/// <summary>
/// Holds the game's screens by number: 0 driving, 1 pause, 4 freight, 6 delivery, 7 delivery result,
/// 10 freight info, 12 tow.
/// </summary>
public class TelaPause : MonoBehaviour {
	public GameObject[] telas;
	public GameObject telaSaved;
	public Sono mSono;
	public int estadoTelaSaved;
	public int estadoTelaEntrega;
	public float tempoEsperaTelaEntrega;
	private float tempoEscondeSaved;

	void Update () {
		if (estadoTelaSaved == 1) {
			telaSaved.SetActive(true);
			tempoEscondeSaved = Time.time + 2f;
			estadoTelaSaved = 0;
		} else if (telaSaved.activeSelf && tempoEscondeSaved < Time.time) {
			telaSaved.SetActive(false);
		}

		if (estadoTelaEntrega == 1 && tempoEsperaTelaEntrega < Time.time) {
			TrocaTela(7);
			estadoTelaEntrega = 0;
		}
	}

	public void TrocaTela(int tela){
		for (int a = 0; a < telas.Length; a++) {
			if(telas[a]) telas[a].SetActive(a == tela);
		}
	}

	public void BotaoPause(){
		// With timeScale 0, Time.time stops, so both timers in Update wait out the pause.
		Time.timeScale = 0f;
		TrocaTela(1);
	}

	public void SoltaPause(){
		Time.timeScale = 1f;
		TrocaTela(0);
	}
}
