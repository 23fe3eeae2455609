using System;
using UnityEngine;
using UnityEngine.UI;

// Medidor da força da hélice: mostra o valor como porcentagem entre o mínimo e o máximo
public class Carregar : MonoBehaviour {
	public Image barra;
	public Text txt_porcentagem;

	private float minimo;
	private float maximo;
	private float valor;

	public void SetMinMax (float min, float max) {
		minimo = min;
		maximo = max;
	}

	public void Fator (float fator) {
		valor = fator;
	}

	// 1 = verde, 2 = amarelo, 3 = vermelho
	public void AtualizaCor (int cor) {
		if (cor == 1) {
			barra.color = new Color32 (0, 255, 0, 255);
		} else if (cor == 2) {
			barra.color = new Color32 (255, 255, 0, 255);
		} else {
			barra.color = new Color32 (255, 0, 0, 255);
		}
	}

	public void AtualizaPorcentagem () {
		float porcentagem = (valor - minimo) * 100 / (maximo - minimo);
		if (porcentagem < 0) {
			porcentagem = 0;
		} else if (porcentagem > 100) {
			porcentagem = 100;
		}
		barra.fillAmount = porcentagem / 100;
		txt_porcentagem.text = Convert.ToInt32 (porcentagem) + "%";
	}
}
