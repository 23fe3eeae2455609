/*
 * Runs the inventory and shop screen: it shows the player's coin balance and item counts, opens a
 * detail panel for the selected item, and lets the player buy items with coins, buy premium
 * bundles in-app, switch owned items on or off, or watch a rewarded ad for a free item. Every
 * server call goes through ws.consulta with each parameter passed through crip.Encriptar, is tried
 * up to three times, and has its answer read back with ws.getValueXML straight after. Item
 * selectors set the shared ids, then call CarregaItens, which fills the fields that
 * AjustaBotaoAtiva, reloadValor and Compra later read. Start must run first so that Categoria, the
 * coin balance and the daily ad counter are set up.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Xml;
using UnityEngine.SceneManagement;
using EncodeDecode;
using WS;
using UnityEngine.Advertisements;
using System;

public class Script_Itens : MonoBehaviour
{
	// Scripts
	Criptografia crip = new Criptografia ();
	/// <summary>
	/// Web service client whose latest answer is read by getValueXML, so each read must come right
	/// after the consulta it belongs to.
	/// </summary>
	WSSH ws = new WSSH ();
	/// <summary>
	/// In-app purchase helper, used only when Categoria is 3, for premium products and their
	/// prices.
	/// </summary>
	Purchaser compra = new Purchaser();
	// GameObjects
	public Text txt_itens;
	public Text txt_voltar;
	public Text txt_Moeda;
	public GameObject painelPrincipalItem;
	public Text txt_QTD_Item;
	public Text txt_Titulo;
	public Text txt_Descricao;
	public Text txt_QTD;
	public Text txt_Credito;
	public Text txt_Debito;
	public Text txt_Preco_Premium;

	public Text txt_Ativar;
	public Text txt_Comprar;
	public Text txt_QTD_Item_Mais_velocidade;
	public Text txt_QTD_Item_Menos_perda;
	public Text txt_QTD_Item_Protecao;
	public Text txt_QTD_Item_800;
	public Text txt_QTD_Item_Revive;
	public Text txt_QTD_Item_Cor_azul;
	public Text txt_QTD_Item_Cor_amarelo;
	public Text txt_QTD_Item_Cor_verde;
	public Text txt_QTD_Item_Cor_vermelho;
	public GameObject GO_Item_Mais_velocidade;
	public GameObject GO_Item_Menos_perda;
	public GameObject GO_Item_Protecao;
	public GameObject GO_Item_800;
	public GameObject GO_Item_Revive;
	public GameObject GO_Item_Cor_azul;
	public GameObject GO_Item_Cor_amarelo;
	public GameObject GO_Item_Cor_verde;
	public GameObject GO_Item_Cor_vermelho;
	public GameObject GO_Item_Sem_Propaganda;

	public Sprite IMG_Item_Mais_velocidade;
	public Sprite IMG_Item_Menos_perda;
	public Sprite IMG_Item_Protecao;
	public Sprite IMG_Item_800;
	public Sprite IMG_Item_Revive;
	public Sprite IMG_Item_Cor_azul;
	public Sprite IMG_Item_Cor_amarelo;
	public Sprite IMG_Item_Cor_verde;
	public Sprite IMG_Item_Cor_vermelho;
	public Sprite IMG_Item_Sem_Propaganda;
	public Image IMG_Item;
	public Sprite ativarUI;
	public Sprite desativarUI;
	public Image imgBtAtiva;
	public GameObject Painel_comum;
	public GameObject Painel_premium;
	public GameObject BT_mais;
	public GameObject BT_menos;
	public GameObject BT_compra;
	public GameObject[] GO_Itens;
	public Button BtAtiva;
	public Text txt_sucesso_titulo;
	public Text txt_sucesso_descrição;
	public GameObject painel_Alerta;
	public GameObject painel_Erro;
	public GameObject painel_Carregar;
	public GameObject painel_Sucesso;
	public Controle_Efeito efeito;
	public GameObject bt_adsfree;
	// Variaveis
	// 1 = Azul
	// 2 = Mais velocidade
	// 3 = Menos perda
	// 4 = Proteção
	// 5 = 800
	// 6 = Amarelo
	// 7 = Verde
	// 8 = Vermelho
	// 9 = Revive
	// 10 = NoADS

	Categoria_Item categoriaItem;
	/// <summary>
	/// Id sent to the server for the selected item; 0 marks a premium bundle that has no
	/// server-side item and skips the lookup in CarregaItens.
	/// </summary>
	private int intIdItem;
	/// <summary>
	/// Picks the Purchaser product (1 to 6) in Compra and CarregaItens; it is only read when
	/// Categoria is 3 and is not reset by the ordinary item selectors.
	/// </summary>
	private int intIdItemPremium;
	/// <summary>
	/// Tab last chosen through HabilitaItens; 3 switches the panel, the price label and Compra to
	/// the premium, in-app purchase path.
	/// </summary>
	private int Categoria;
	/// <summary>
	/// Quantity chosen in the detail panel; PainelItem resets it to 1 and MenosItem keeps it at 1
	/// or more.
	/// </summary>
	private int intQTD;
	/// <summary>
	/// Stock of the selected item as reported by consultaItem; 0 makes AjustaBotaoAtiva offer only
	/// the buy button.
	/// </summary>
	private int intQTDItemEstoque;
	private int intMoeda;
	private int intItemPreco;
	/// <summary>
	/// Whether the selected item is switched on, first taken from the server and then toggled by
	/// AtivarDesativar.
	/// </summary>
	private bool btativo;
	/// <summary>
	/// Whether the selected item is consumable, from the server's consumivel flag; it decides
	/// whether the quantity buttons are shown.
	/// </summary>
	private bool blconsumivel;
	private XmlDocument xmlDoc;

	/// <summary>
	/// Shows the error panel inside the alert overlay; its button, ErroOK, leaves for the Menu
	/// scene.
	/// </summary>
	void Erro ()
	{
		painel_Alerta.SetActive (true);
		painel_Sucesso.SetActive (false);
		painel_Erro.SetActive (true);
		painel_Carregar.SetActive (false);
	}
	/// <summary>
	/// Shows a message on the success panel; Compra also uses it for the insufficient-coins
	/// message.
	/// </summary>
	void Sucesso (string tituloErro, string descricaoErro)
	{
		painel_Alerta.SetActive (true);
		painel_Sucesso.SetActive (true);
		painel_Erro.SetActive (false);
		painel_Carregar.SetActive (false);
		txt_sucesso_titulo.text = tituloErro;
		txt_sucesso_descrição.text = descricaoErro;
	}
	/// <summary>
	/// Shows the loading panel while a server call is made; each retry loop hides it again with
	/// DesativaAlerta once a call returns.
	/// </summary>
	void Carregado ()
	{
		painel_Alerta.SetActive (true);
		painel_Sucesso.SetActive (false);
		painel_Erro.SetActive (false);
		painel_Carregar.SetActive (true);
	}
	/// <summary>
	/// Hides the whole alert overlay and all three of its panels.
	/// </summary>
	public void DesativaAlerta ()
	{
		painel_Alerta.SetActive (false);
		painel_Sucesso.SetActive (false);
		painel_Erro.SetActive (false);
		painel_Carregar.SetActive (false);
	}
	public void ErroOK ()
	{
		efeito.Toca ("clique");
		SceneManager.LoadSceneAsync ("Menu");
	}


	/// <summary>
	/// Reset of the daily ad counter: any stored value other than today's date in dd/MM/yyyy form,
	/// including an empty one on first run, sets ADS_Itens back to 0.
	/// </summary>
	void Start ()
	{
		// Verifica o dia para zerar as propagandas do dia.
		if (PlayerPrefs.GetString ("ADS_Itens_Data") != DateTime.Today.ToString ("dd/MM/yyyy")) {
			PlayerPrefs.SetInt ("ADS_Itens", 0);
			PlayerPrefs.SetString ("ADS_Itens_Data", DateTime.Today.ToString ("dd/MM/yyyy"));
		}
		// Idioma
		if (PlayerPrefs.GetString ("LNG") == "PT") {
			txt_itens.text = "INVENTÁRIO";
			txt_voltar.text = "VOLTAR"; 
			txt_Comprar.text ="COMPRAR";
		} else if (PlayerPrefs.GetString ("LNG") == "EN") {
			txt_itens.text = "INVENTORY";
			txt_voltar.text = "BACK"; 
			txt_Comprar.text ="BUY";
		} else if (PlayerPrefs.GetString ("LNG") == "ES") {
			txt_itens.text = "INVENTARIO";
			txt_voltar.text = "RETORNO"; 
			txt_Comprar.text ="COMPRAR";
		}
		// IAP Start;
		compra.Start ();

		// Carrega informações
		HabilitaItens (1);
		loadMoeda ();
		AtualizaQtdItem ();
	}

	/// <summary>
	/// Fetches the coin balance. Each pass raises errou first, so a throw on the first or second
	/// try loops again, while a throw on the third shows Erro and returns with intMoeda unchanged;
	/// a success sets errou to 3 to end the loop.
	/// </summary>
	void loadMoeda ()
	{
		int errou = 0;
		while (errou != 3) {
			try {
				errou = errou + 1;
				Carregado ();
				ws.consulta ("funcao=" + crip.Encriptar ("consultaMoeda") +
				"&user=" + crip.Encriptar (PlayerPrefs.GetString ("user")) +
				"&jogo=" + crip.Encriptar ("1"));
				DesativaAlerta ();
				errou = 3;
			} catch {
				if (errou == 3) {
					Erro ();
					return;
				}
			}
		}

		// Read from the consultaMoeda answer, which is still the latest one because no other call
		// comes between.
		intMoeda = Convert.ToInt32 (ws.getValueXML ("Moeda", "qtd"));
		txt_Moeda.text = intMoeda.ToString ();

	}

	/// <summary>
	/// Recomputes the labels from price and quantity; for example price 50, quantity 3 and balance
	/// 200 give debit 150 and credit 50. A quantity above the balance shows a negative credit,
	/// since the server decides when the purchase is refused.
	/// </summary>
	void reloadValor ()
	{
		txt_QTD.text = "x" + intQTD;
		txt_Credito.text = (intMoeda - (intItemPreco * intQTD)).ToString ();
		txt_Debito.text = (intItemPreco * intQTD).ToString ();
	}
	/// <summary>
	/// Opening or closing the panel always brings the quantity back to 1, so a new item never
	/// inherits the last count.
	/// </summary>
	public void PainelItem (bool Ativa)
	{
		painelPrincipalItem.SetActive (Ativa);
		intQTD = 1;
		reloadValor ();
	}

	/// <summary>
	/// No upper limit is set here; the server's reply to CompraItem decides whether the coins are
	/// enough.
	/// </summary>
	public void MaisItem ()
	{
		efeito.Toca ("clique");
		intQTD = intQTD + 1;

		reloadValor ();
	}
	public void MenosItem ()
	{
		efeito.Toca ("clique");
		if (intQTD > 1) {
			intQTD = intQTD - 1;

			reloadValor ();
		}
	}

	/// <summary>
	/// Shows only the GO_Itens entries whose Categoria_Item.categoria equals the chosen tab. Every
	/// entry needs that component, or GetComponent returns null and the loop throws.
	/// </summary>
	public void HabilitaItens (int intCategoria)
	{
		Categoria = intCategoria;
		for (int i = 0; i < GO_Itens.Length; ++i) {
			categoriaItem = GO_Itens [i].GetComponent<Categoria_Item> ();
			GO_Itens [i].SetActive (categoriaItem.categoria == intCategoria);
		}
	}

	/// <summary>
	/// Asks the server once for the state of all items, then fills each inventory slot from that
	/// single answer. Carregado and DesativaAlerta wrap the call, and after three failures Erro is
	/// shown and no slot is updated.
	/// </summary>
	public void AtualizaQtdItem ()
	{
		int errou = 0;
		while (errou != 3) {
			try {
				errou = errou + 1;
				Carregado ();
				ws.consulta ("funcao=" + crip.Encriptar ("consultaItemStatus") +
				"&user=" + crip.Encriptar (PlayerPrefs.GetString ("user")) +
				"&jogo=" + crip.Encriptar ("1"));
				DesativaAlerta ();
				errou = 3;
			} catch {
				if (errou == 3) {
					Erro ();
					return;
				}
			}
		}

		verificaItemPrevisualizacao (2, txt_QTD_Item_Mais_velocidade, GO_Item_Mais_velocidade, true);
		verificaItemPrevisualizacao (3, txt_QTD_Item_Menos_perda, GO_Item_Menos_perda, true);
		verificaItemPrevisualizacao (4, txt_QTD_Item_Protecao, GO_Item_Protecao, true);
		verificaItemPrevisualizacao (5, txt_QTD_Item_800, GO_Item_800, true);
		verificaItemPrevisualizacao (9, txt_QTD_Item_Revive, GO_Item_Revive, true);
		verificaItemPrevisualizacao (1, txt_QTD_Item_Cor_azul, GO_Item_Cor_azul, false);
		verificaItemPrevisualizacao (6, txt_QTD_Item_Cor_amarelo, GO_Item_Cor_amarelo, false);
		verificaItemPrevisualizacao (7, txt_QTD_Item_Cor_verde, GO_Item_Cor_verde, false);
		verificaItemPrevisualizacao (8, txt_QTD_Item_Cor_vermelho, GO_Item_Cor_vermelho, false);
		// The premium item has no count label, so only its active marker is updated.
		verificaItemPrevisualizacao (10, null, GO_Item_Sem_Propaganda, false);

	}

	/// <summary>
	/// Sets one slot's count text and active marker from the item&lt;id&gt; node of the last
	/// answer. The server's consumivel flag comes first: if it is 1 the text is "x" plus qty, even
	/// for 0. Otherwise qty above 0 gives "OK", and only then does the Consumivel argument pick
	/// "x0" over an empty text. For example consumivel 0 and qty 0 give "x0" for Revive but an
	/// empty text for a colour.
	/// </summary>
	void verificaItemPrevisualizacao (int id, Text txtQtd, GameObject GOImagem, bool Consumivel)
	{
		if (txtQtd != null) {
			if (Convert.ToInt32 (ws.getValueXML ("item" + id, "consumivel")) == 1) {
				txtQtd.text = "x" + Convert.ToInt32 (ws.getValueXML ("item" + id, "qtd"));
			} else if (Convert.ToInt32 (ws.getValueXML ("item" + id, "qtd")) > 0) {
				txtQtd.text = "OK";
			} else if (Consumivel) {
				txtQtd.text = "x0";
			} else {
				txtQtd.text = string.Empty;
			}
		}
		// The marker is shown only when ativo is exactly 1.
		GOImagem.SetActive (Convert.ToInt32 (ws.getValueXML ("item" + id, "ativo")) == 1);
	}

	public void Item_MaisVelocidadeItens ()
	{
		efeito.Toca ("clique");
		IMG_Item.sprite = IMG_Item_Mais_velocidade;
		if (PlayerPrefs.GetString ("LNG") == "PT") {
			txt_Titulo.text = "Mais Velocidade";
			txt_Descricao.text = "As estrelas dão 20% a mais de velocidade.";
		} else if (PlayerPrefs.GetString ("LNG") == "EN") {
			txt_Titulo.text = "More Speed";
			txt_Descricao.text = "Stars give 20% more speed.";
	
		} else if (PlayerPrefs.GetString ("LNG") == "ES") {
			txt_Titulo.text = "Más Velocidad";
			txt_Descricao.text = "Las estrellas dan un 20% más de velocidad.";
		
		}

		// Selectors of coin-bought items allow a rewarded ad only until five have been watched
		// today (ADS_Itens, reset in Start and raised in HandleShowResult).
		intIdItem = 2;
		if (PlayerPrefs.GetInt ("ADS_Itens") >= 5) {
			bt_adsfree.SetActive (false);
		} else {
			bt_adsfree.SetActive (true);
		}
		CarregaItens ();
	}

	public void Item_MenosPerdaItens ()
	{
		efeito.Toca ("clique");
		IMG_Item.sprite = IMG_Item_Menos_perda;
		if (PlayerPrefs.GetString ("LNG") == "PT") {
			txt_Titulo.text = "Armadura";
			txt_Descricao.text = "As nuvens causam 20% a menos de desaceleração.";
		} else if (PlayerPrefs.GetString ("LNG") == "EN") {
			txt_Titulo.text = "Armor";
			txt_Descricao.text = "Clouds cause 20% less deceleration.";
	
		} else if (PlayerPrefs.GetString ("LNG") == "ES") {
			txt_Titulo.text = "Armadura";
			txt_Descricao.text = "Las nubes causan un 20% menos de desaceleración.";
		
		}

		intIdItem = 3;
		if (PlayerPrefs.GetInt ("ADS_Itens") >= 5) {
			bt_adsfree.SetActive (false);
		} else {
			bt_adsfree.SetActive (true);
		}
		CarregaItens ();
	}

	public void Item_ProtecaoItem ()
	{
		efeito.Toca ("clique");
		IMG_Item.sprite = IMG_Item_Protecao;
		if (PlayerPrefs.GetString ("LNG") == "PT") {
			txt_Titulo.text = "Escudo Divino";
			txt_Descricao.text = "Não sofrerá dano na primeira colisão.";
		} else if (PlayerPrefs.GetString ("LNG") == "EN") {
			txt_Titulo.text = "Divine Shield";
			txt_Descricao.text = "Will not suffer damage in the first collision.";
	
		} else if (PlayerPrefs.GetString ("LNG") == "ES") {
			txt_Titulo.text = "Escudo Divino";
			txt_Descricao.text = "No sufrirá daño en la primera colisión.";
		
		}

		intIdItem = 4;
		if (PlayerPrefs.GetInt ("ADS_Itens") >= 5) {
			bt_adsfree.SetActive (false);
		} else {
			bt_adsfree.SetActive (true);
		}
		CarregaItens ();
	}
	public void Item_Star800 ()
	{
		efeito.Toca ("clique");
		IMG_Item.sprite = IMG_Item_800;
		if (PlayerPrefs.GetString ("LNG") == "PT") {
			txt_Titulo.text = "Avanço";
			txt_Descricao.text = "Largada à partir de 800m de altura.";
		} else if (PlayerPrefs.GetString ("LNG") == "EN") {
			txt_Titulo.text = "Advance";
			txt_Descricao.text = "Starting at 800m in height.";
	
		} else if (PlayerPrefs.GetString ("LNG") == "ES") {
			txt_Titulo.text = "Avance";
			txt_Descricao.text = "Salida a partir de 800 metros de altura.";
		
		}

		intIdItem = 5;
		if (PlayerPrefs.GetInt ("ADS_Itens") >= 5) {
			bt_adsfree.SetActive (false);
		} else {
			bt_adsfree.SetActive (true);
		}
		CarregaItens ();
	}
	public void Item_Revive ()
	{
		efeito.Toca ("clique");
		IMG_Item.sprite = IMG_Item_Revive;
		if (PlayerPrefs.GetString ("LNG") == "PT") {
			txt_Titulo.text = "Revive";
			txt_Descricao.text = "Quando Helix perder totalmente sua força, receberá força extra para continuar subindo.";
		} else if (PlayerPrefs.GetString ("LNG") == "EN") {
			txt_Titulo.text = "Revive";
			txt_Descricao.text = "When Helix completely loses its strength, it will receive extra strength to continue climbing.";
	
		} else if (PlayerPrefs.GetString ("LNG") == "ES") {
			txt_Titulo.text = "Revive";
			txt_Descricao.text = "Cuando Helix pierde totalmente su fuerza, recibirá fuerza extra para seguir subiendo.";
		
		}

		// Id 9 is sent to the server and is also the item granted if the player finishes a
		// rewarded ad.
		intIdItem = 9;
		if (PlayerPrefs.GetInt ("ADS_Itens") >= 5) {
			bt_adsfree.SetActive (false);
		} else {
			bt_adsfree.SetActive (true);
		}
		CarregaItens ();
	}
	public void Item_NoAds ()
	{
		efeito.Toca ("clique");
		IMG_Item.sprite = IMG_Item_Sem_Propaganda;
		if (PlayerPrefs.GetString ("LNG") == "PT") {
			txt_Titulo.text = "Premium";
			txt_Descricao.text = "Livre de propagandas. Colete moedas ao final da partida sem ver propagandas.";
		} else if (PlayerPrefs.GetString ("LNG") == "EN") {
			txt_Titulo.text = "Premium";
			txt_Descricao.text = "Free from advertisements. Collect coins at the end of the game without seeing advertisements.";
	
		} else if (PlayerPrefs.GetString ("LNG") == "ES") {
			txt_Titulo.text = "Premium";
			txt_Descricao.text = "Libre de propagandas. Recoge monedas al final del partido sin ver anuncios.";
		
		}
			
		// Uses the server lookup with id 10 for its stock and active state, while intIdItemPremium
		// 1 picks the no-ads product when Compra runs on the premium tab.
		intIdItem = 10;
		bt_adsfree.SetActive (false);
		intIdItemPremium = 1;
		CarregaItens ();
	}


	public void Item_Premium_MaisVelocidade_x10 ()
	{
		efeito.Toca ("clique");
		IMG_Item.sprite = IMG_Item_Mais_velocidade;
		if (PlayerPrefs.GetString ("LNG") == "PT") {
			txt_Titulo.text = "Mais Velocidade";
			txt_Descricao.text = "Adquira 10 itens de Mais Velocidade.";
		} else if (PlayerPrefs.GetString ("LNG") == "EN") {
			txt_Titulo.text = "More Speed";
			txt_Descricao.text = "Purchase 10 More Speed \u200B\u200Bitems.";
	
		} else if (PlayerPrefs.GetString ("LNG") == "ES") {
			txt_Titulo.text = "Más Velocidad";
			txt_Descricao.text = "Adquiere 10 elementos de Más Velocidad.";
		
		}
		// Id 0 skips the server lookup in CarregaItens, so the panel shows the in-app price and
		// "x10" instead of server data.
		intIdItem = 0;
		intIdItemPremium = 2;
		bt_adsfree.SetActive (false);
		CarregaItens ();
	}

	public void Item_Premium_MenosPerda_x10 ()
	{
		efeito.Toca ("clique");
		IMG_Item.sprite = IMG_Item_Menos_perda;
		if (PlayerPrefs.GetString ("LNG") == "PT") {
			txt_Titulo.text = "Armadura";
			txt_Descricao.text = "Adquira 10 itens de Armadura.";
		} else if (PlayerPrefs.GetString ("LNG") == "EN") {
			txt_Titulo.text = "Armor";
			txt_Descricao.text = "Purchase 10 Armor items.";
	
		} else if (PlayerPrefs.GetString ("LNG") == "ES") {
			txt_Titulo.text = "Armadura";
			txt_Descricao.text = "Adquiere 10 elementos de Armadura.";
		
		}
		intIdItem = 0;
		intIdItemPremium = 3;
		bt_adsfree.SetActive (false);
		CarregaItens ();
	}

	public void Item_Premium_Protecao_x10 ()
	{
		efeito.Toca ("clique");
		IMG_Item.sprite = IMG_Item_Protecao;
		if (PlayerPrefs.GetString ("LNG") == "PT") {
			txt_Titulo.text = "Escudo Divino";
			txt_Descricao.text = "Adquira 10 itens de Escudo Divino.";
		} else if (PlayerPrefs.GetString ("LNG") == "EN") {
			txt_Titulo.text = "Divine Shield";
			txt_Descricao.text = "Purchase 10 Divine Shield items.";
	
		} else if (PlayerPrefs.GetString ("LNG") == "ES") {
			txt_Titulo.text = "Escudo Divino";
			txt_Descricao.text = "Adquiere 10 elementos de Escudo Divino.";
		
		}
		intIdItem = 0;
		intIdItemPremium = 4;
		bt_adsfree.SetActive (false);
		CarregaItens ();
	}
	public void Item_Premium_Start800_x10 ()
	{
		efeito.Toca ("clique");
		IMG_Item.sprite = IMG_Item_800;
		if (PlayerPrefs.GetString ("LNG") == "PT") {
			txt_Titulo.text = "Avanço";
			txt_Descricao.text = "Adquira 10 itens de Avanço.";
		} else if (PlayerPrefs.GetString ("LNG") == "EN") {
			txt_Titulo.text = "Advance";
			txt_Descricao.text = "Purchase 10 Advance items.";
	
		} else if (PlayerPrefs.GetString ("LNG") == "ES") {
			txt_Titulo.text = "Avance";
			txt_Descricao.text = "Adquiere 10 elementos de Avance.";
		
		}
		intIdItem = 0;
		intIdItemPremium = 5;
		bt_adsfree.SetActive (false);
		CarregaItens ();
	}
	public void Item_Premium_Revive_x10 ()
	{
		efeito.Toca ("clique");
		IMG_Item.sprite = IMG_Item_Revive;
		if (PlayerPrefs.GetString ("LNG") == "PT") {
			txt_Titulo.text = "Revive";
			txt_Descricao.text = "Adquira 10 itens de Revive.";
		} else if (PlayerPrefs.GetString ("LNG") == "EN") {
			txt_Titulo.text = "Revive";
			txt_Descricao.text = "Purchase 10 Revive items.";
	
		} else if (PlayerPrefs.GetString ("LNG") == "ES") {
			txt_Titulo.text = "Revive";
			txt_Descricao.text = "Adquiere 10 elementos de Revive.";
		
		}
		intIdItem = 0;
		intIdItemPremium = 6;
		bt_adsfree.SetActive (false);
		CarregaItens ();
	}


	/// <summary>
	/// Colour items never offer the rewarded ad button, whatever today's ad count is.
	/// </summary>
	public void Item_Helice_Azul ()
	{
		efeito.Toca ("clique");
		IMG_Item.sprite = IMG_Item_Cor_azul;
		if (PlayerPrefs.GetString ("LNG") == "PT") {
			txt_Titulo.text = "Hélice Azul";
			txt_Descricao.text = "Hélice Azul.";
		} else if (PlayerPrefs.GetString ("LNG") == "EN") {
			txt_Titulo.text = "Blue Helix";
			txt_Descricao.text = "Blue Helix.";
	
		} else if (PlayerPrefs.GetString ("LNG") == "ES") {
			txt_Titulo.text = "Hélice Azul";
			txt_Descricao.text = "Hélice Azul.";
		
		}
		intIdItem = 1;
		bt_adsfree.SetActive (false);
		CarregaItens ();
	}

	public void Item_Helice_Amarelo ()
	{
		efeito.Toca ("clique");
		IMG_Item.sprite = IMG_Item_Cor_amarelo;
		if (PlayerPrefs.GetString ("LNG") == "PT") {
			txt_Titulo.text = "Hélice Amarelo";
			txt_Descricao.text = "Hélice amarelo.";
		} else if (PlayerPrefs.GetString ("LNG") == "EN") {
			txt_Titulo.text = "Yellow Helix";
			txt_Descricao.text = "Yellow Helix.";
	
		} else if (PlayerPrefs.GetString ("LNG") == "ES") {
			txt_Titulo.text = "Hélice Amarillo";
			txt_Descricao.text = "Hélice Amarillo.";
		
		}
		intIdItem = 6;
		bt_adsfree.SetActive (false);
		CarregaItens ();
	}

	public void Item_Helice_Verde ()
	{
		efeito.Toca ("clique");
		IMG_Item.sprite = IMG_Item_Cor_verde;
		if (PlayerPrefs.GetString ("LNG") == "PT") {
			txt_Titulo.text = "Hélice Verde";
			txt_Descricao.text = "Hélice verde.";
		} else if (PlayerPrefs.GetString ("LNG") == "EN") {
			txt_Titulo.text = "Green Helix";
			txt_Descricao.text = "Green Helix.";
	
		} else if (PlayerPrefs.GetString ("LNG") == "ES") {
			txt_Titulo.text = "Hélice Verde";
			txt_Descricao.text = "Hélice Verde.";
		
		}
		intIdItem = 7;
		bt_adsfree.SetActive (false);
		CarregaItens ();
	}
	public void Item_Helice_Vermelho ()
	{
		efeito.Toca ("clique");
		IMG_Item.sprite = IMG_Item_Cor_vermelho;
		if (PlayerPrefs.GetString ("LNG") == "PT") {
			txt_Titulo.text = "Hélice Vermelha";
			txt_Descricao.text = "Hélice vermelha.";
		} else if (PlayerPrefs.GetString ("LNG") == "EN") {
			txt_Titulo.text = "Red Helix";
			txt_Descricao.text = "Red Helix.";
	
		} else if (PlayerPrefs.GetString ("LNG") == "ES") {
			txt_Titulo.text = "Hélice Roja";
			txt_Descricao.text = "Hélice Roja.";
		
		}
		intIdItem = 8;
		bt_adsfree.SetActive (false);
		CarregaItens ();
	}

	public void VoltaMenu ()
	{
		efeito.Toca ("clique");
		SceneManager.LoadSceneAsync ("Menu");
	}

	/// <summary>
	/// Flips btativo before the call so the request sends the wanted new state ("1" or "0"). A
	/// resultado of 1 keeps it and redraws the buttons; any other result flips it back and logs the
	/// answer.
	/// </summary>
	public void AtivarDesativar ()
	{
		efeito.Toca ("clique");
		if (btativo) {
			btativo = false;

		} else {
			btativo = true;

		}

		int errou = 0;
		while (errou != 3) {
			try {
				errou = errou + 1;
				Carregado ();
				ws.consulta ("funcao=" + crip.Encriptar ("ativaItem") +
				"&user=" + crip.Encriptar (PlayerPrefs.GetString ("user")) +
				"&jogo=" + crip.Encriptar ("1") +
				"&item=" + crip.Encriptar (intIdItem.ToString ()) +
				"&ativa=" + crip.Encriptar (btativo ? "1" : "0"));
				DesativaAlerta ();
				errou = 3;
			} catch {
				if (errou == 3) {
					Erro ();
					return;
				}
			}
		}

		if (Convert.ToInt32(ws.getValueXML ("Retorno", "resultado")) == 1) {
			AjustaBotaoAtiva ();
		} else {
			btativo = !btativo;
			Debug.Log(ws.getValueXML ("Retorno", "resultado"));
		}

	}

	/// <summary>
	/// Chooses the toggle's sprite and text and which buttons show. An active item shows the
	/// disable look. Bundles (id 0) show only the buy button, and items with no stock do the same.
	/// An owned non-consumable hides the buy button and shows the toggle only while it is off,
	/// while an owned consumable shows both.
	/// </summary>
	void AjustaBotaoAtiva ()
	{
		if (btativo == true) {
			imgBtAtiva.sprite = desativarUI;

			if (PlayerPrefs.GetString ("LNG") == "PT") {
				txt_Ativar.text = "DESATIVAR";
			} else if (PlayerPrefs.GetString ("LNG") == "EN") {
				txt_Ativar.text = "DISABLE";
			} else if (PlayerPrefs.GetString ("LNG") == "ES") {
				txt_Ativar.text = "DESHABILITAR";
			}
	
		} else {
			imgBtAtiva.sprite = ativarUI;

			if (PlayerPrefs.GetString ("LNG") == "PT") {
				txt_Ativar.text = "ATIVAR";
			} else if (PlayerPrefs.GetString ("LNG") == "EN") {
				txt_Ativar.text = "ENABLE";
			} else if (PlayerPrefs.GetString ("LNG") == "ES") {
				txt_Ativar.text = "ACTIVAR";
			}
		}

		// Premium bundles exit this branch before BT_mais and BT_menos are touched.
		if (intIdItem == 0) {
			BtAtiva.gameObject.SetActive (false);
			BT_compra.SetActive (true);
		} else {
			if (!blconsumivel) {
				BT_mais.SetActive (false);
				BT_menos.SetActive (false);

			} else {
				BT_mais.SetActive (true);
				BT_menos.SetActive (true);

			}
			if (intQTDItemEstoque == 0) {
				BtAtiva.gameObject.SetActive (false);
				BT_compra.SetActive (true);
			} else {
				if (!blconsumivel) {
					BtAtiva.gameObject.SetActive (!btativo);
					BT_compra.SetActive (false);
				} else {
					BtAtiva.gameObject.SetActive (true);
					BT_compra.SetActive (true);
				}

			}
		}

	}
	public void Fechar ()
	{
		efeito.Toca ("clique");
		PainelItem (false);
		AtualizaQtdItem ();
	}

	/// <summary>
	/// On the premium tab the purchase goes to the matching Purchaser product, and only the no-ads
	/// product reloads the panel right away. On other tabs the server is charged for intQTD of
	/// intIdItem.
	/// </summary>
	public void Compra ()
	{
		efeito.Toca ("clique");
		if (Categoria == 3) {
			if (intIdItemPremium == 1) {
				compra.Compra_ProdutoNoADS ();
				CarregaItens ();
			} else if (intIdItemPremium == 2) {
				compra.Compra_ProdutoMaisVelocidade_x10 ();
			} else if (intIdItemPremium == 3) {
				compra.Compra_ProdutoMenosPerda_x10 ();
			} else if (intIdItemPremium == 4) {
				compra.Compra_ProdutoProtecao_x10 ();
			} else if (intIdItemPremium == 5) {
				compra.Compra_ProdutoStart800_x10 ();
			} else if (intIdItemPremium == 6) {
				compra.Compra_ProdutoRevive_x10 ();
			}
		} else {
			int errou = 0;
			while (errou != 3) {
				try {
					errou = errou + 1;
					Carregado ();
					ws.consulta ("funcao=" + crip.Encriptar ("CompraItem") +
					"&user=" + crip.Encriptar (PlayerPrefs.GetString ("user")) +
					"&jogo=" + crip.Encriptar ("1") +
					"&item=" + crip.Encriptar (intIdItem.ToString ()) +
					"&qtd=" + crip.Encriptar (intQTD.ToString ()));
					DesativaAlerta ();
					errou = 3;
				} catch {
					if (errou == 3) {
						Erro ();
						return;
					}
				}
			}
			// Any resultado of 0 or more counts as success and -2 as not enough coins; anything
			// else shows Erro.
			if (Convert.ToInt32(ws.getValueXML ("Retorno", "resultado"))>=0) {
				// Updates the local stock at once, though CarregaItens then reads the stock again
				// from the server.
				intQTDItemEstoque = intQTDItemEstoque + intQTD;
				CarregaItens ();
				loadMoeda ();
				// Sucesso comes after CarregaItens and loadMoeda because both end with
				// DesativaAlerta, which would hide a message shown earlier.
				if (PlayerPrefs.GetString ("LNG") == "PT") {
					Sucesso ("Itens adicionados ao inventário", string.Empty);
				} else if (PlayerPrefs.GetString ("LNG") == "EN") {
					Sucesso ("Items added to inventory", string.Empty);

				} else if (PlayerPrefs.GetString ("LNG") == "ES") {
					Sucesso ("Elementos añadidos al inventario", string.Empty);

				}
			} else if (Convert.ToInt32(ws.getValueXML ("Retorno", "resultado"))==-2) {
				if (PlayerPrefs.GetString ("LNG") == "PT") {
					Sucesso ("Moedas insuficientes", string.Empty);
				} else if (PlayerPrefs.GetString ("LNG") == "EN") {
					Sucesso ("Insufficient currencies", string.Empty);

				} else if (PlayerPrefs.GetString ("LNG") == "ES") {
					Sucesso ("Monedas insuficientes", string.Empty);

				}
			} else {
				Erro ();
			}
		}

	}

	/// <summary>
	/// Fills the detail panel for the current selection and opens it. Bundles (intIdItem 0) get
	/// fixed defaults; other items are looked up with consultaItem and the panel opens only when
	/// item/resultado is "0". On the premium tab the price label and "x10" count then come from
	/// Purchaser.
	/// </summary>
	private void CarregaItens ()
	{
		int errou = 0;
		// The panel switch happens before any lookup, so it follows the tab even when the lookup
		// fails.
		if (Categoria == 3) {
			Painel_comum.SetActive (false);
			Painel_premium.SetActive (true);
		} else {
			Painel_comum.SetActive (true);
			Painel_premium.SetActive (false);
		}

		if (intIdItem == 0) {
			// Premium
			intItemPreco = 0;
			intQTDItemEstoque = 0;
			btativo = false;
			blconsumivel = false;
			AjustaBotaoAtiva ();
			PainelItem (true);
		} else {
			while (errou != 3) {
				try {
					errou = errou + 1;
					ws.consulta ("funcao=" + crip.Encriptar ("consultaItem") +
					"&user=" + crip.Encriptar (PlayerPrefs.GetString ("user")) +
					"&jogo=" + crip.Encriptar ("1") +
					"&item=" + crip.Encriptar (intIdItem.ToString ()));
					DesativaAlerta ();
					errou = 3;
				} catch {
					if (errou == 3) {
						Erro ();
						return;
					}
				}
			}
			// Here "0" means success, unlike the Retorno replies where 1 or values of 0 and up
			// mean success; any other value leaves the panel closed.
			if (ws.getValueXML ("item", "resultado") == "0") {
				intItemPreco = Convert.ToInt32 (ws.getValueXML ("item", "preco"));
				intQTDItemEstoque = Convert.ToInt32 (ws.getValueXML ("item", "qtd"));
				// Premium items leave this empty, and the branch below puts "x10" there for the
				// bundles.
				txt_QTD_Item.text = Categoria == 3 ? string.Empty : "x" + intQTDItemEstoque;
				btativo = Convert.ToInt32 (ws.getValueXML ("item", "ativo")) == 1;
				blconsumivel = Convert.ToInt32 (ws.getValueXML ("item", "consumivel")) == 1;
				AjustaBotaoAtiva ();
				PainelItem (true);
			}

		}
		if (Categoria == 3) {
			// The no-ads product only gets a price here, so its count label keeps what the server
			// lookup set.
			if (intIdItemPremium == 1) {
				txt_Preco_Premium.text = compra.Preco_ProdutoNoADS ();
			} else if (intIdItemPremium == 2) {
				txt_Preco_Premium.text = compra.Preco_ProdutoMaisVelocidade_x10 ();
				txt_QTD_Item.text = "x10";
			} else if (intIdItemPremium == 3) {
				txt_Preco_Premium.text = compra.Preco_ProdutoMenosPerda_x10 ();
				txt_QTD_Item.text = "x10";
			} else if (intIdItemPremium == 4) {
				txt_Preco_Premium.text = compra.Preco_ProdutoProtecao_x10 ();
				txt_QTD_Item.text = "x10";
			} else if (intIdItemPremium == 5) {
				txt_Preco_Premium.text = compra.Preco_ProdutoStart800_x10 ();
				txt_QTD_Item.text = "x10";
			} else if (intIdItemPremium == 6) {
				txt_Preco_Premium.text = compra.Preco_ProdutoRevive_x10 ();
				txt_QTD_Item.text = "x10";
			}
		}
	}

	/// <summary>
	/// Nothing happens if no ad is ready. RSA is set to 0 before showing, and HandleShowResult gets
	/// the outcome.
	/// </summary>
	public void ShowRewardedAd ()
	{
		efeito.Toca ("clique");
		if (Advertisement.IsReady ()) {
			PlayerPrefs.SetInt("RSA",0);
			var options = new ShowOptions { resultCallback = HandleShowResult };
			Advertisement.Show (options);
		}
	}
	/// <summary>
	/// Only a fully watched ad grants one unit of the selected item through CompraItemPremium. It
	/// then raises today's ADS_Itens count, stores today's date, raises ConPropaganda and reloads
	/// the panel. Skipped or failed ads change nothing.
	/// </summary>
	private void HandleShowResult (ShowResult result)
	{
		if (result == ShowResult.Finished) {
			// Condição para contar as propagandas, 
			// o contador zera toda meia noite
			int errou = 0;
			// Unlike the other retry loops, this one shows no loading panel, and it does not
			// return after the third failure, so Erro is shown and the counters below still
			// advance.
			while (errou != 3) {
				try {
					errou = errou + 1;
					ws.consulta ("funcao=" + crip.Encriptar ("CompraItemPremium") +
					"&user=" + crip.Encriptar (PlayerPrefs.GetString ("user")) +
					"&jogo=" + crip.Encriptar ("1") +
					"&item=" + crip.Encriptar (intIdItem.ToString ()) +
					"&qtd=" + crip.Encriptar ("1"));
					errou = 3;
				} catch {
					if (errou == 3) {
						Erro ();
					}
				}
			}
			PlayerPrefs.SetInt ("ADS_Itens", PlayerPrefs.GetInt ("ADS_Itens") + 1);
			Debug.Log (PlayerPrefs.GetInt ("ADS_Itens").ToString ());
			PlayerPrefs.SetString ("ADS_Itens_Data", DateTime.Today.ToString ("dd/MM/yyyy"));
			Debug.Log (PlayerPrefs.GetString ("ADS_Itens_Data"));
			PlayerPrefs.SetInt ("ConPropaganda", 1 + PlayerPrefs.GetInt ("ConPropaganda"));

			// The fifth watched ad of the day hides the ad button at once, matching the check in
			// the selectors.
			if (PlayerPrefs.GetInt ("ADS_Itens") >= 5) {
				bt_adsfree.SetActive (false);
			}
			// Reloading picks up the stock granted by the ad, but it also runs DesativaAlerta,
			// which hides an Erro panel shown by the loop above.
			CarregaItens ();
		}
	}
}
