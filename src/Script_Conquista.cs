/*
 * Runs an achievements screen that localizes its labels, then fetches the player's achievement
 * data from a web service on a background thread and fills eight rows from the reply. The worker
 * touches no UI objects. It only raises the redeOk, redeNoOk and conquistaCarregado flags, and
 * Update on the main thread turns them into panel changes and a call to preencheConquista. The
 * request carries the user name that Start reads from the PlayerPrefs key user.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using EncodeDecode;

public class Script_Conquista : MonoBehaviour {

	public Text txt_conquista;
	public Text txt_voltar;
	
	public Text TXT_des_conquista_1;
	public Text TXT_des_conquista_2;
	public Text TXT_des_conquista_3;
	public Text TXT_des_conquista_4;
	public Text TXT_des_conquista_5;
	public Text TXT_des_conquista_6;
	public Text TXT_des_conquista_7;
	public Text TXT_des_conquista_8;

	public Text TXT_moe_conquista_1;
	public Text TXT_moe_conquista_2;
	public Text TXT_moe_conquista_3;
	public Text TXT_moe_conquista_4;
	public Text TXT_moe_conquista_5;
	public Text TXT_moe_conquista_6;
	public Text TXT_moe_conquista_7;
	public Text TXT_moe_conquista_8;

	public Text[] TXT_con_conquista;

	public GameObject GO_moe_conquista_1;
	public GameObject GO_moe_conquista_2;
	public GameObject GO_moe_conquista_3;
	public GameObject GO_moe_conquista_4;
	public GameObject GO_moe_conquista_5;
	public GameObject GO_moe_conquista_6;
	public GameObject GO_moe_conquista_7;
	public GameObject GO_moe_conquista_8;

	public GameObject GO_con_conquista_1;
	public GameObject GO_con_conquista_2;
	public GameObject GO_con_conquista_3;
	public GameObject GO_con_conquista_4;
	public GameObject GO_con_conquista_5;
	public GameObject GO_con_conquista_6;
	public GameObject GO_con_conquista_7;
	public GameObject GO_con_conquista_8;

	public GameObject painel_Alerta;
	public GameObject painel_Erro;
	public GameObject painel_Carregar;
	public GameObject painel_Sucesso;
	
	public Controle_Efeito efeito;
	
	/// <summary>
	/// Runs VerificaConquista once per scene start, and its result reaches the UI only through the
	/// three flags below.
	/// </summary>
	private System.Threading.Thread thread;
	private Criptografia crip = new Criptografia();
	private WS.WSSH ws = new WS.WSSH();
	private string user;
	
	/// <summary>
	/// The worker sets these flags, and Update reads and clears them, so the panels and rows change
	/// only on the main thread.
	/// </summary>
	private bool redeOk;
	private bool redeNoOk;
	private bool conquistaCarregado;

	/// <summary>
	/// Each panel helper sets painel_Alerta and leaves at most one of the error, success and
	/// loading panels visible inside it.
	/// </summary>
	private void Erro(){
		painel_Alerta.SetActive (true);
		painel_Sucesso.SetActive (false);
		painel_Erro.SetActive (true);
		painel_Carregar.SetActive (false);
	}
	private void Sucesso(string tituloErro, string descricaoErro){
		painel_Alerta.SetActive (true);
		painel_Sucesso.SetActive (true);
		painel_Erro.SetActive (false);
		painel_Carregar.SetActive (false);
	}
	
	private void Carregado(){
		painel_Alerta.SetActive (true);
		painel_Sucesso.SetActive (false);
		painel_Erro.SetActive (false);
		painel_Carregar.SetActive (true);
	}
	private void DesativaAlerta(){
		painel_Alerta.SetActive (false);
		painel_Sucesso.SetActive (false);
		painel_Erro.SetActive (false);
		painel_Carregar.SetActive (false);
	}
	/// <summary>
	/// Plays a click and returns to the Menu scene; nothing here starts the request again.
	/// </summary>
	public void ErroOK(){
		efeito.Toca ("clique");
		SceneManager.LoadSceneAsync("Menu");
	}

	void Start () {
		user = PlayerPrefs.GetString ("user");
		if (PlayerPrefs.GetString ("LNG") == "PT") {
			txt_conquista.text = "CONQUISTAS";
			txt_voltar.text = "VOLTAR";
		
			TXT_des_conquista_1.text = "Alcance 1000M com Helix.";
			TXT_des_conquista_2.text = "Alcance 3000M com Helix.";
			TXT_des_conquista_3.text = "Alcance 5000M com Helix.";
			TXT_des_conquista_4.text = "Alcance 10000M com Helix.";
			TXT_des_conquista_5.text = "Use todos os itens de melhoria da loja.";
			TXT_des_conquista_6.text = "Utilize todos os visuais da loja.";
			TXT_des_conquista_7.text = "Assista 10 anúncios após uma partida.";
			TXT_des_conquista_8.text = "Assista 50 anúncios após uma partida.";

		} else if (PlayerPrefs.GetString ("LNG") == "EN") {
			txt_conquista.text = "ACHIEVEMENTS";
			txt_voltar.text = "BACK";
		
			TXT_des_conquista_1.text = "1000M range with Helix.";
			TXT_des_conquista_2.text = "3000M range with Helix.";
			TXT_des_conquista_3.text = "5000M range with Helix.";
			TXT_des_conquista_4.text = "Reach 10000M range with Helix.";
			TXT_des_conquista_5.text = "use all the power up items.";
			TXT_des_conquista_6.text = "Use all visuals of the store.";
			TXT_des_conquista_7.text = "Watch 10 ads after a match.";
			TXT_des_conquista_8.text = "Watch 50 ads after a match.";

			// Only the English branch rewrites the TXT_con_conquista labels; PT and ES leave them
			// with the text they already hold.
			for(int c =0;c < TXT_con_conquista.Length;c++){
				TXT_con_conquista[c].text = "Acquired";
			}

		} else if (PlayerPrefs.GetString ("LNG") == "ES") {
			txt_conquista.text = "CONQUISTAS";
			txt_voltar.text = "RETORNO";

			TXT_des_conquista_1.text = "Alcance 1000M con Helix.";
			TXT_des_conquista_2.text = "Alcance 3000M con Helix.";
			TXT_des_conquista_3.text = "Alcance 5000M con Helix.";
			TXT_des_conquista_4.text = "Alcance 10000M con Helix.";
			TXT_des_conquista_5.text = "Utilice todos los elementos de mejora de la tienda.";
			TXT_des_conquista_6.text = "Utiliza todos los visuales de la tienda.";
			TXT_des_conquista_7.text = "Ver 10 anuncios después de una partida.";
			TXT_des_conquista_8.text = "Ver 50 anuncios después de una partida.";
		}

		// The loading panel stays up until Update sees redeOk or redeNoOk from the worker started
		// below.
		Carregado ();
		thread = new System.Threading.Thread (() => {		
			VerificaConquista();
		});
		thread.Start ();
		
	}
	
	public void VoltaMenu(){
		efeito.Toca ("clique");
		SceneManager.LoadSceneAsync ("Menu");
	}

	void Update () {
		// Each flag is cleared right after it is handled, so a panel change and the row fill each
		// run once per fetch.
		if (redeOk) {
			DesativaAlerta ();
			redeOk = false;
		} else if (redeNoOk) {
			Erro ();
			redeNoOk = false;
		}
		if(conquistaCarregado){
			preencheConquista();
			conquistaCarregado = false;
		}
	}

	private void VerificaConquista(){
		int loop = 0;
		// Allows up to three attempts. A failure loops again, the third failure sets redeNoOk, and
		// a success forces loop to 3 to stop. For example, fail, fail, fail gives loop 1, 2, 3 and
		// then the error panel, while fail followed by success stops after the second try.
		while (loop != 3) {
			try {
				loop++;
				// The function name, the user and the game id each pass through crip.Encriptar
				// before sending. The rows are later read from ws through getValueXML, not from a
				// return value here.
				ws.consulta ("funcao=" + crip.Encriptar ("ConsultaConquista") + "&user=" + crip.Encriptar (user) + "&jogo=" + crip.Encriptar ("1"));
				redeOk = true;
				conquistaCarregado = true;
				loop = 3;
			} catch {
				if (loop == 3) {
					redeNoOk = true;
				}
			}
		}
	}

	/// <summary>
	/// Row n reads the Conquistan element of the reply, for example Conquista3 for the third row.
	/// </summary>
	private void preencheConquista(){
		verificaConquistaPrevisualizacao (1, TXT_moe_conquista_1, GO_moe_conquista_1, GO_con_conquista_1);
		verificaConquistaPrevisualizacao (2, TXT_moe_conquista_2, GO_moe_conquista_2, GO_con_conquista_2);
		verificaConquistaPrevisualizacao (3, TXT_moe_conquista_3, GO_moe_conquista_3, GO_con_conquista_3);
		verificaConquistaPrevisualizacao (4, TXT_moe_conquista_4, GO_moe_conquista_4, GO_con_conquista_4);
		verificaConquistaPrevisualizacao (5, TXT_moe_conquista_5, GO_moe_conquista_5, GO_con_conquista_5);
		verificaConquistaPrevisualizacao (6, TXT_moe_conquista_6, GO_moe_conquista_6, GO_con_conquista_6);
		verificaConquistaPrevisualizacao (7, TXT_moe_conquista_7, GO_moe_conquista_7, GO_con_conquista_7);
		verificaConquistaPrevisualizacao (8, TXT_moe_conquista_8, GO_moe_conquista_8, GO_con_conquista_8);

	}
	
	private void verificaConquistaPrevisualizacao(int id,Text txtMoeda,GameObject GOMoeda,GameObject GOConquistado){
		// The moeda value is converted to an int and shown as, say, "+ 50". A value that is not a
		// number makes Convert.ToInt32 throw here on the main thread.
		txtMoeda.text = "+ "+System.Convert.ToInt32 (ws.getValueXML ("Conquista"+id,"moeda"));
		// A conquistado value of 1 hides the coin reward and shows the acquired marker, and any
		// other number does the reverse.
		if(System.Convert.ToInt32 (ws.getValueXML ("Conquista"+id,"conquistado")) == 1){
			GOMoeda.SetActive(false);
			GOConquistado.SetActive(true);
		}else{
			GOMoeda.SetActive(true);
			GOConquistado.SetActive(false);
		}
	}

	
}
