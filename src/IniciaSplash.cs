/*
 * Shows a splash screen for tempoEspera seconds, then loads the scene named nomeCena; BotaoOk
 * loads it at once. Start applies the language saved under mLinguagem and keeps the current one
 * for any value other than Por or Ing. The other buttons open the URLs held in the obscured
 * fields.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.SceneManagement;

public class IniciaSplash : MonoBehaviour {
   
	public string nomeCena = "SplashDynamic";
	public float tempoEspera = 3f;
	public float tempoAtual;

    public ObscuredString twitter;
    public ObscuredString youtube;
    public ObscuredString brinevo;
    public ObscuredString facebook;

    void Start () {

        if(PlayerPrefs.GetString("mLinguagem") == "Por")
        {
            Lean.LeanLocalization.Instance.SetLanguage("Portuguese");
        }else if(PlayerPrefs.GetString("mLinguagem") == "Ing")
        {
            Lean.LeanLocalization.Instance.SetLanguage("English");
        }

        // Deadline: for example, starting at 1.5 s with a 3 s wait loads the scene at 4.5 s.
        tempoAtual = Time.time + tempoEspera;
	}

	void Update () {
		if (tempoAtual < Time.time) {
			SceneManager.LoadScene(nomeCena);
		}
	}

	public void BotaoOk(){
		SceneManager.LoadScene(nomeCena);
	}

    public void BotaoTwitter()
    {
        Application.OpenURL(twitter);
    }

    public void BotaoDynamic()
    {
        Application.OpenURL(brinevo);
    }

    public void BotaoFacebook()
    {
        Application.OpenURL(facebook);
    }

    public void BotaoYouTube()
    {
        Application.OpenURL(youtube);
    }
}
