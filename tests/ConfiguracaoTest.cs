/*
 * Tests of the Configuracao scene. Each one starts with Ambiente.NovoJogador, which clears
 * PlayerPrefs and sets the language. It then opens the scene with named actions and checks the
 * texts, sprites, audio and the PlayerPrefs keys the scene writes, or the scene it asked
 * SceneManager to load. A second Abre in the same test shows what the scene reads back from the
 * prefs.
 */
using Exemplo;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ConfiguracaoTest
{
	/// <summary>
	/// The AudioSource of the click effect. Its isPlaying shows whether the last button press
	/// played the click.
	/// </summary>
	static AudioSource Clique (Cena cena) { return cena.Objeto ("efeito.clique").GetComponent<AudioSource> (); }

	[Fact]
	public void PrimeiraVezGuardaInglesEComeca_DepoisAbreNoIdiomaGuardado ()
	{
		// An empty language stands for a first run. The scene stores EN and labels the button
		// BEGIN instead of BACK.
		Ambiente.NovoJogador ("");
		Cena cena = Ambiente.Abre ("Configuracao");
		Assert.Equal ("BEGIN", cena.Texto ("txt_voltar"));
		Assert.Equal ("CONFIGURATION", cena.Texto ("txt_configuracao"));
		Assert.Equal ("EN", PlayerPrefs.GetString ("LNG"));
		// Changing LNG between two openings checks that the scene reads the stored language when
		// it starts.
		PlayerPrefs.SetString ("LNG", "ES");
		cena = Ambiente.Abre ("Configuracao");
		Assert.Equal ("RETORNO", cena.Texto ("txt_voltar"));
		Assert.Equal ("SONIDOS", cena.Texto ("txt_sons"));
	}

	[Fact]
	public void EscolheIdioma_OutroNumeroDaIngles ()
	{
		Ambiente.NovoJogador ();
		// Button 2 selects PT. Number 7, used below, is not one of the languages and falls back to
		// EN.
		Cena cena = Ambiente.Abre ("Configuracao", "Linguagem:2");
		Assert.Equal ("PT", PlayerPrefs.GetString ("LNG"));
		Assert.Equal ("CONFIGURAÇÃO", cena.Texto ("txt_configuracao"));
		Assert.True (Clique (cena).isPlaying);
		cena.Acao ("Linguagem:7");
		Assert.Equal ("EN", PlayerPrefs.GetString ("LNG"));
		Assert.Equal ("BACK", cena.Texto ("txt_voltar"));
	}

	[Fact]
	public void MusicaLigaEDesliga ()
	{
		Ambiente.NovoJogador ();
		Cena cena = Ambiente.Abre ("Configuracao", "AtivaMusica");
		Assert.False (cena.Objeto ("musica").GetComponent<AudioSource> ().isPlaying);
		Assert.Equal ("SP_sem_musica", cena.Objeto ("IM_musica").GetComponent<UnityEngine.UI.Image> ().sprite.name);
		// Reopening checks that music switched off stays off, so the setting is kept in the prefs.
		cena = Ambiente.Abre ("Configuracao");
		Assert.False (cena.Objeto ("musica").GetComponent<AudioSource> ().isPlaying);
		cena.Acao ("AtivaMusica");
		Assert.True (cena.Objeto ("musica").GetComponent<AudioSource> ().isPlaying);
	}

	[Fact]
	public void SomDesligadoDeixaOsEfeitosCalados ()
	{
		Ambiente.NovoJogador ();
		Cena cena = Ambiente.Abre ("Configuracao", "AtivaSom");
		// Som = 1 means the sound is off, as the SP_sem_som sprite confirms.
		Assert.Equal (1, PlayerPrefs.GetInt ("Som"));
		Assert.Equal ("SP_sem_som", cena.Objeto ("IM_som").GetComponent<UnityEngine.UI.Image> ().sprite.name);
		// The click is stopped by hand first, so an isPlaying after the next press could only come
		// from a new click, and muted sound must prevent that.
		Clique (cena).Stop ();
		cena.Acao ("Linguagem:1");
		Assert.False (Clique (cena).isPlaying);
		cena.Acao ("AtivaSom");
		Assert.Equal ("SP_com_som", cena.Objeto ("IM_som").GetComponent<UnityEngine.UI.Image> ().sprite.name);
	}

	[Fact]
	public void TipoDeControle_UmEToqueOutroEInclinacao ()
	{
		Ambiente.NovoJogador ();
		Cena cena = Ambiente.Abre ("Configuracao", "AlterarControle:1");
		// Button 1 stores 0 (touch) and button 2 stores 1 (tilt).
		Assert.Equal (0, PlayerPrefs.GetInt ("Confi_Controle"));
		cena.Acao ("AlterarControle:2");
		Assert.Equal (1, PlayerPrefs.GetInt ("Confi_Controle"));
	}

	[Fact]
	public void VoltaAoMenu ()
	{
		Ambiente.NovoJogador ();
		Ambiente.Abre ("Configuracao", "VoltaMenu");
		Assert.Equal ("Menu", SceneManager.requestedScene);
	}
}
