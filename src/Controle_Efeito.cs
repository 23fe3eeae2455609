/*
 * Plays one of seven sounds picked by a string key such as moeda; an unknown key plays nothing,
 * and so does a saved Som other than 0.
 */
using UnityEngine;

// Efeitos sonoros de cada tela; tocam só com o som ligado ("Som" == 0, como em Script_Configuracao)
public class Controle_Efeito : MonoBehaviour {
	public AudioSource clique;
	public AudioSource gameover;
	public AudioSource meteoro;
	public AudioSource satelite;
	public AudioSource estrela;
	public AudioSource nuvem;
	public AudioSource moeda;

	public void Toca (string efeito) {
		// GetInt gives 0 for a key never saved, so sound is on by default.
		if (PlayerPrefs.GetInt ("Som") != 0) {
			return;
		}
		if (efeito == "clique") {
			clique.Play ();
		} else if (efeito == "gameover") {
			gameover.Play ();
		} else if (efeito == "meteoro") {
			meteoro.Play ();
		} else if (efeito == "satelite") {
			satelite.Play ();
		} else if (efeito == "estrela") {
			estrela.Play ();
		} else if (efeito == "nuvem") {
			nuvem.Play ();
		} else if (efeito == "moeda") {
			moeda.Play ();
		}
	}
}
