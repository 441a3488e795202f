using UnityEngine;

/// <summary>
/// Trip generator: while status is 1 it fills the freight screen's buttons with trips picked at random,
/// then goes back to 0.
/// </summary>
public class AutoViagensOnibus : MonoBehaviour {
	public int status;
	public int fretesGerados;
	private ViagensOnibus mViagens;

	void Update () {
		if (!mViagens) {
			mViagens = FindObjectOfType<ViagensOnibus>();
		}

		if (status == 1) {
			while (fretesGerados < mViagens.botoes.Length) {
				ViagensOnibus.novasViagens viagem = mViagens.viagens[Random.Range(0, mViagens.viagens.Length)];
				ViagensOnibus.botoesViagens botao = mViagens.botoes[fretesGerados];
				botao.idDestino = viagem.idDestino;
				botao.classe = viagem.classe;
				botao.valor = viagem.valor;
				botao.textDestino.text = viagem.destino;
				botao.textTipo.text = viagem.tipo;
				botao.textValor.text = "$ " + viagem.valor.ToString("0.00");
				botao.imagem.sprite = viagem.foto;
				fretesGerados++;
			}
			status = 0;
		}
	}
}
