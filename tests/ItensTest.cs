using Exemplo;
using ServidorWSSH;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

public class ItensTest
{
	[Fact]
	public void AbreComSaldoQuantidadesEMarcadores ()
	{
		Jogador jogador = Ambiente.NovoJogador ();
		jogador.itens [2].qtd = 3;
		jogador.itens [2].ativo = 1;
		jogador.itens [6].qtd = 1;
		// A past date on the ad counter makes the scene reset ADS_Itens to 0 when it opens.
		PlayerPrefs.SetInt ("ADS_Itens", 5);
		PlayerPrefs.SetString ("ADS_Itens_Data", "01/01/2000");
		Cena cena = Ambiente.Abre ("Itens");
		Assert.Equal ("INVENTORY", cena.Texto ("txt_itens"));
		Assert.Equal (0, PlayerPrefs.GetInt ("ADS_Itens"));
		Assert.Equal ("1000", cena.Texto ("txt_Moeda"));
		Assert.Equal ("x3", cena.Texto ("txt_QTD_Item_Mais_velocidade"));
		Assert.Equal ("x0", cena.Texto ("txt_QTD_Item_Menos_perda"));
		// Colour items show "OK" when owned and nothing when not owned, instead of a count. Item 6
		// (yellow) is owned here.
		Assert.Equal ("OK", cena.Texto ("txt_QTD_Item_Cor_amarelo"));
		Assert.Equal ("", cena.Texto ("txt_QTD_Item_Cor_azul"));
		// The GO_ marker is shown for item 2 because it is active. Yellow is owned but not active,
		// so it has no marker.
		Assert.True (cena.Ativo ("GO_Item_Mais_velocidade"));
		Assert.False (cena.Ativo ("GO_Item_Cor_amarelo"));
		Assert.True (cena.Ativo ("Item_MaisVelocidadeItens"));
		Assert.False (cena.Ativo ("Item_Helice_Azul"));
		Assert.False (cena.Ativo ("painel_Alerta"));
	}

	[Fact]
	public void AbasMostramSeusItens ()
	{
		Ambiente.NovoJogador ();
		// Tab 2 shows the helices and tab 3 shows the premium items. Each tab hides the items of
		// the other tabs.
		Cena cena = Ambiente.Abre ("Itens", "HabilitaItens:2");
		Assert.True (cena.Ativo ("Item_Helice_Azul"));
		Assert.False (cena.Ativo ("Item_MaisVelocidadeItens"));
		cena.Acao ("HabilitaItens:3");
		Assert.True (cena.Ativo ("Item_NoAds"));
		Assert.False (cena.Ativo ("Item_Helice_Azul"));
	}

	[Fact]
	public void SelecionaItem_BotoesConformeEstoque ()
	{
		Jogador jogador = Ambiente.NovoJogador ();
		jogador.itens [2].qtd = 3;
		// The blue helix has no stock, so only the buy button shows, at the server's price of 300.
		Cena cena = Ambiente.Abre ("Itens", "Item_Helice_Azul");
		Assert.Equal ("IMG_Item_Cor_azul", cena.Objeto ("IMG_Item").GetComponent<UnityEngine.UI.Image> ().sprite.name);
		Assert.Equal ("Blue Helix", cena.Texto ("txt_Titulo"));
		Assert.Equal ("300", cena.Texto ("txt_Debito"));
		Assert.Equal ("x0", cena.Texto ("txt_QTD_Item"));
		Assert.True (cena.Ativo ("painelPrincipalItem"));
		Assert.True (cena.Ativo ("BT_compra"));
		Assert.False (cena.Ativo ("BtAtiva"));
		Assert.False (cena.Ativo ("BT_mais"));
		// With 3 in stock, More Speed also shows the enable button and the plus button.
		cena.Acao ("Item_MaisVelocidadeItens");
		Assert.Equal ("More Speed", cena.Texto ("txt_Titulo"));
		Assert.Equal ("x3", cena.Texto ("txt_QTD_Item"));
		Assert.Equal ("ENABLE", cena.Texto ("txt_Ativar"));
		Assert.True (cena.Ativo ("BtAtiva"));
		Assert.True (cena.Ativo ("BT_mais"));
		Assert.True (cena.Ativo ("bt_adsfree"));
	}

	[Fact]
	public void QuantidadeNuncaAbaixoDeUm ()
	{
		Ambiente.NovoJogador ();
		// Star800 (item 5) costs 50. Two presses of MaisItem take the quantity from 1 to 3, so the
		// cost is 150 and 1000 − 150 = 850 is left. Three presses of MenosItem then stop at 1,
		// which costs 50.
		Cena cena = Ambiente.Abre ("Itens", "Item_Star800", "MaisItem", "MaisItem");
		Assert.Equal ("x3", cena.Texto ("txt_QTD"));
		Assert.Equal ("150", cena.Texto ("txt_Debito"));
		Assert.Equal ("850", cena.Texto ("txt_Credito"));
		cena.Acao ("MenosItem");
		cena.Acao ("MenosItem");
		cena.Acao ("MenosItem");
		Assert.Equal ("x1", cena.Texto ("txt_QTD"));
		Assert.Equal ("50", cena.Texto ("txt_Debito"));
	}

	[Fact]
	public void CompraComMoedas_OuMoedasInsuficientes ()
	{
		Jogador jogador = Ambiente.NovoJogador ();
		// Buying 2 at 50 each leaves 900 coins. With 10 coins, the server answers -2, and the
		// stock stays at 2.
		Cena cena = Ambiente.Abre ("Itens", "Item_Star800", "MaisItem", "Compra");
		Assert.Equal (2, jogador.itens [5].qtd);
		Assert.Equal ("900", cena.Texto ("txt_Moeda"));
		Assert.Equal ("x2", cena.Texto ("txt_QTD_Item"));
		Assert.Equal ("Items added to inventory", cena.Texto ("txt_sucesso_titulo"));
		Assert.True (cena.Ativo ("painel_Sucesso"));
		jogador.moeda = 10;
		cena.Acao ("Compra");
		Assert.Equal ("Insufficient currencies", cena.Texto ("txt_sucesso_titulo"));
		Assert.Equal (2, jogador.itens [5].qtd);
	}

	[Fact]
	public void AtivaEDesativaItemComprado_ServidorRecusaSemEstoque ()
	{
		Jogador jogador = Ambiente.NovoJogador ();
		jogador.itens [7].qtd = 1;
		// Item 7 has stock, so the server accepts the activation. Item 8 has none, so ativaItem
		// returns 0 and leaves it inactive, and the label stays ENABLE.
		Cena cena = Ambiente.Abre ("Itens", "Item_Helice_Verde", "AtivarDesativar");
		Assert.Equal (1, jogador.itens [7].ativo);
		Assert.Equal ("DISABLE", cena.Texto ("txt_Ativar"));
		cena.Acao ("AtivarDesativar");
		Assert.Equal (0, jogador.itens [7].ativo);
		Assert.Equal ("ENABLE", cena.Texto ("txt_Ativar"));
		cena.Acao ("Item_Helice_Vermelho");
		cena.Acao ("AtivarDesativar");
		Assert.Equal (0, jogador.itens [8].ativo);
		cena.Acao ("AtivarDesativar");
		Assert.Equal (0, jogador.itens [8].ativo);
		Assert.Equal ("ENABLE", cena.Texto ("txt_Ativar"));
	}

	[Fact]
	public void PremiumPelaLoja_SoEntregueQuandoPago ()
	{
		Jogador jogador = Ambiente.NovoJogador ();
		// NovoJogador clears UnityPurchasing.paid, so the first Compra delivers nothing. Once paid
		// is set, CompraItemPremium adds 10 revives (item 9) and 1 NoAds (item 10) without
		// spending coins.
		Cena cena = Ambiente.Abre ("Itens", "HabilitaItens:3", "Item_Premium_Revive_x10");
		Assert.Equal ("$0.99", cena.Texto ("txt_Preco_Premium"));
		Assert.Equal ("x10", cena.Texto ("txt_QTD_Item"));
		Assert.True (cena.Ativo ("Painel_premium"));
		cena.Acao ("Compra");
		Assert.Equal (0, jogador.itens [9].qtd);
		UnityPurchasing.paid = true;
		cena.Acao ("Compra");
		Assert.Equal (10, jogador.itens [9].qtd);
		Assert.Equal (1000, jogador.moeda);
		cena.Acao ("Item_NoAds");
		cena.Acao ("Compra");
		Assert.Equal (1, jogador.itens [10].qtd);
	}

	[Fact]
	public void UmItemPorPropaganda_AteCincoPorDia ()
	{
		Jogador jogador = Ambiente.NovoJogador ();
		// Each rewarded ad gives one item 9 and adds to ADS_Itens. Raising ADS_Itens from 4 to 5
		// reaches the daily limit, and the ad button stays hidden for other items too.
		Cena cena = Ambiente.Abre ("Itens", "Item_Revive", "ShowRewardedAd");
		Assert.Equal (1, jogador.itens [9].qtd);
		Assert.Equal ("x1", cena.Texto ("txt_QTD_Item"));
		Assert.Equal (1, PlayerPrefs.GetInt ("ADS_Itens"));
		Assert.Equal (1, PlayerPrefs.GetInt ("ConPropaganda"));
		Assert.True (cena.Ativo ("bt_adsfree"));
		PlayerPrefs.SetInt ("ADS_Itens", 4);
		cena.Acao ("ShowRewardedAd");
		Assert.False (cena.Ativo ("bt_adsfree"));
		cena.Acao ("Item_ProtecaoItem");
		Assert.False (cena.Ativo ("bt_adsfree"));
	}

	[Fact]
	public void FecharAtualizaQuantidades_VoltaEErroOK ()
	{
		Jogador jogador = Ambiente.NovoJogador ();
		Cena cena = Ambiente.Abre ("Itens", "Item_MenosPerdaItens");
		// The stock is changed on the server after the scene has opened. Fechar must fetch the
		// quantities again to show x2.
		jogador.itens [3].qtd = 2;
		cena.Acao ("Fechar");
		Assert.False (cena.Ativo ("painelPrincipalItem"));
		Assert.Equal ("x2", cena.Texto ("txt_QTD_Item_Menos_perda"));
		cena.Acao ("VoltaMenu");
		Assert.Equal ("Menu", SceneManager.requestedScene);
		// requestedScene is cleared so that the ErroOK check cannot pass on the "Menu" left by
		// VoltaMenu.
		SceneManager.requestedScene = null;
		cena.Acao ("ErroOK");
		Assert.Equal ("Menu", SceneManager.requestedScene);
	}
}
