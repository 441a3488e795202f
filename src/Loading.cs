/*
 * Loads the scene named in nLev after resetting the time scale to 1, so a time scale of 0 set
 * elsewhere, as LocalFrete does, does not carry into the next scene. Before loading, it sets the
 * labels in English when mLinguagem is Ing and in Portuguese otherwise.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Networking;


public class Loading : MonoBehaviour {
	public string sceneToLoad;
	public Text textoNovoCenario;
	public Text textoLoading;

	public bool souCenario ;
	void Start () {
		
		Time.timeScale = 1;

		sceneToLoad = PlayerPrefs.GetString("nLev");

        // Scenes outside this list of menu, garage, splash and setup scenes also get the new-scene
        // label; listed ones get it blanked.
        if (sceneToLoad != "MainMenuHT" && sceneToLoad != "GarageHT" && sceneToLoad != "CassinoWheel" && sceneToLoad != "00_EscolheLinguagem" && sceneToLoad != "SplashDynamic" && sceneToLoad != "SplashJogo" && sceneToLoad != "01_MensagemBeta") {
			if (PlayerPrefs.GetString ("mLinguagem") == "Ing") {
				textoNovoCenario.text = "Loading new scene...";
				textoLoading.text = "Loading...";
			}else{
				textoLoading.text = "Carregando...";
				textoNovoCenario.text = "Carregando novo cenário...";
			}
		} else {
			textoNovoCenario.text = string.Empty;
            if (PlayerPrefs.GetString("mLinguagem") == "Ing")
            {
                textoLoading.text = "Loading...";
            }
            else
            {
                textoLoading.text = "Carregando...";
            }
		}

		SceneManager.LoadScene (sceneToLoad);

	}

	void Update () {
	}

}
