/*
 * Runs a settings screen that keeps language, sound, music and control type in PlayerPrefs and
 * redraws its labels and toggle icons from those keys. Start applies the translation and then both
 * toggle icons. Each button handler plays a click, writes one key, then calls the matching refresh
 * so the screen shows the stored value.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using EncodeDecode;

public class Script_Configuracao : MonoBehaviour {
	public Text txt_configuracao;
	public Text txt_controle;
	public Text txt_idioma;
	public Text txt_sons;
	public Text txt_voltar;

	public AudioSource musica;
	
	public Sprite SP_sem_som;
	public Sprite SP_com_som;
	public Sprite SP_sem_musica;
	public Sprite SP_com_musica;
	
	public Image IM_som;
	public Image IM_musica;
	
	public Controle_Efeito efeito;

	private bool primeiraVez;

	void Start () {
		primeiraVez = false;
		atualizaTraducao ();
		Som ();
		Musica ();
	}
	
	public void VoltaMenu(){
		efeito.Toca ("clique");
		SceneManager.LoadSceneAsync ("Menu");
	}
	/// <summary>
	/// Ids 0, 1 and 2 select EN, ES and PT; any other id falls back to EN before the labels are
	/// redrawn.
	/// </summary>
	public void Linguagem(int id){
		efeito.Toca ("clique");
		if (id == 0) {
			en_linguagem();
		}else if(id == 1){
			es_linguagem();
		}else if(id == 2){
			pt_linguagem();
		}else{
			en_linguagem();
		}
		atualizaTraducao ();
	}

	private void en_linguagem(){
		PlayerPrefs.SetString("LNG","EN");
	}

	private void es_linguagem(){
		PlayerPrefs.SetString("LNG","ES");
	}

	private void pt_linguagem(){
		PlayerPrefs.SetString("LNG","PT");
	}

	/// <summary>
	/// When LNG holds none of PT, EN or ES, as on a run where the key was never set, the last
	/// branch sets primeiraVez, stores EN and calls itself once more. The EN branch then labels the
	/// back button BEGIN instead of BACK.
	/// </summary>
	public void atualizaTraducao(){
		if (PlayerPrefs.GetString ("LNG") == "PT") {
			txt_configuracao.text = "CONFIGURAÇÃO";
			txt_controle.text = "TIPO DO CONTROLE";
			txt_idioma.text = "IDIOMA";
			txt_sons.text = "SONS";
			if(primeiraVez){
				txt_voltar.text = "COMEÇAR";
			}else{
				txt_voltar.text = "VOLTAR";
			}
		} else if (PlayerPrefs.GetString ("LNG") == "EN") {
			txt_configuracao.text = "CONFIGURATION";
			txt_controle.text = "CONTROL TYPE";
			txt_idioma.text = "LANGUAGE";
			txt_sons.text = "SOUNDS";
			if(primeiraVez){
				txt_voltar.text = "BEGIN";
			}else{
				txt_voltar.text = "BACK";
			}
		} else if (PlayerPrefs.GetString ("LNG") == "ES") {
			txt_configuracao.text = "CONFIGURACIÓN";
			txt_controle.text = "TIPO DE CONTROL";
			txt_idioma.text = "IDIOMA";
			txt_sons.text = "SONIDOS";
			if(primeiraVez){
				txt_voltar.text = "COMENZAR";
			}else{
				txt_voltar.text = "RETORNO";
			}
		}else{
			primeiraVez = true;
			PlayerPrefs.SetString ("LNG","EN");
			atualizaTraducao ();
		}
	}

	
	public void AtivaMusica(){
		efeito.Toca ("clique");
		string chave = "Musica";
		int valor;
		// A stored Musica of 0 means music on, so 0 becomes 1 (off) and any other value becomes 0
		// (on).
		if (PlayerPrefs.GetInt ("Musica") == 0) {
			valor = 1;
		} else {
			valor = 0;
		}
		PlayerPrefs.SetInt (chave, valor);
		Musica ();
	}
	public void AtivaSom(){
		efeito.Toca ("clique");
		string chave = "Som";
		int valor;
		if (PlayerPrefs.GetInt ("Som") == 0) {
			valor = 1;
		} else {
			valor = 0;
		}
		PlayerPrefs.SetInt (chave, valor);
		Som ();
	}
	
	/// <summary>
	/// As with Musica, a stored 0 counts as sound on and shows SP_com_som.
	/// </summary>
	private void Som(){	
		if (PlayerPrefs.GetInt ("Som") == 0) {
			IM_som.sprite = SP_com_som;
		} else {
			IM_som.sprite = SP_sem_som;
		}
	}
	private void Musica(){
		if (PlayerPrefs.GetInt ("Musica") == 0) {
			if(!musica.isPlaying){
				musica.Play ();
			}
			IM_musica.sprite = SP_com_musica;
		} else {
			if(musica.isPlaying){
				musica.Stop ();
			}
			IM_musica.sprite = SP_sem_musica;
		}
	}
	
	/// <summary>
	/// Id 1 stores 0 under Confi_Controle, and every other id stores 1.
	/// </summary>
	public void AlterarControle(int id){
		efeito.Toca ("clique");
		if (id == 1) {
			PlayerPrefs.SetInt("Confi_Controle", 0);
		}else{
			PlayerPrefs.SetInt("Confi_Controle", 1);
		}
	}
}
