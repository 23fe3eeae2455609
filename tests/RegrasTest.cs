/*
 * Unit tests of two pieces used outside any scene: the Criptografia round trip, and the percentage
 * bar of Carregar driven directly with a range and a factor.
 */
using EncodeDecode;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RegrasTest
{
	[Fact]
	public void Criptografia_DaBase64EVoltaAoTexto ()
	{
		Criptografia crip = new Criptografia ();
		string cifrado = crip.Encriptar ("Conquista 10 ção");
		Assert.Equal ("Conquista 10 ção", crip.Descriptar (cifrado));
		Assert.NotEqual ("Conquista 10 ção", cifrado);
		// FromBase64String throws if the text is not valid Base64, so this call is itself the
		// check.
		System.Convert.FromBase64String (cifrado);
	}

	[Fact]
	public void Carregar_PorcentagemFicaEntreZeroECem ()
	{
		Carregar carregar = new GameObject ("painel_Porcent").AddComponent<Carregar> ();
		carregar.barra = new GameObject ("barra").AddComponent<Image> ();
		carregar.txt_porcentagem = new GameObject ("txt").AddComponent<Text> ();
		// The range is 10 to 60. A factor of 35 gives (35 − 10) / (60 − 10) = 0.5, so 50% and a
		// fill of 0.5. A factor of 5 is below the range and shows 0%; 75 is above it and shows
		// 100%.
		carregar.SetMinMax (10, 60);
		carregar.Fator (35);
		carregar.AtualizaPorcentagem ();
		Assert.Equal ("50%", carregar.txt_porcentagem.text);
		Assert.Equal (0.5f, carregar.barra.fillAmount);
		carregar.Fator (5);
		carregar.AtualizaPorcentagem ();
		Assert.Equal ("0%", carregar.txt_porcentagem.text);
		carregar.Fator (75);
		carregar.AtualizaPorcentagem ();
		Assert.Equal ("100%", carregar.txt_porcentagem.text);
		carregar.AtualizaCor (3);
		Assert.Equal (new Color32 (255, 0, 0, 255), carregar.barra.color);
	}
}
