using System;
using System.Linq;
using Exemplo;
using ServidorWSSH;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class JogoTest
{
	/// <summary>
	/// Sets each listed item to quantity 1 and active, so the scene reads it from the server as a
	/// boost that was bought and switched on.
	/// </summary>
	static Jogador ComItens (params int[] itens)
	{
		Jogador jogador = Ambiente.NovoJogador ();
		foreach (int item in itens) {
			jogador.itens [item].qtd = 1;
			jogador.itens [item].ativo = 1;
		}
		return jogador;
	}

	// The rotor spun up and the countdown over: the flight has started.
	static Cena Voando ()
	{
		return Ambiente.Abre ("Jogo", "swipe", "frames:101");
	}

	static float Giro (Cena cena) { return (float)cena.Privado ("VelocidadeGiro"); }
	/// <summary>
	/// Returns the first active object among the script's itens array that carries the tag. Capture
	/// it before a hit, because a hit can deactivate it or move it.
	/// </summary>
	static GameObject Item (Cena cena, string tag) { return cena.Campo<GameObject[]> ("itens").First (o => o.activeSelf && o.CompareTag (tag)); }

	[Fact]
	public void LeOsItensAtivosEAsConquistasDoServidor ()
	{
		Jogador jogador = ComItens (2, 3, 4, 5, 9, 6, 10);
		jogador.conquistas [2].conquistado = 1;
		// The scene is opened twenty times, and each time the screen must not show "logged" and
		// DT_Inicio must be set. This checks that the start time is filled on every opening.
		for (int vez = 0; vez < 20; vez++) {
			Cena cena = Ambiente.Abre ("Jogo");
			Assert.DoesNotContain ("logged", cena.Tela ());
			Assert.NotEqual (default (DateTime), cena.Privado ("DT_Inicio"));
		}
		Cena jogo = Ambiente.Abre ("Jogo");
		// Each value maps to an active item. Item 2 gives 1.2 speed, item 3 gives 0.8 loss, item 5
		// makes the score start at 800, item 9 arms the revive, and item 4 shows the bubble.
		Assert.Equal (1.2f, jogo.Privado ("maisVelocidade"));
		Assert.Equal (0.8f, jogo.Privado ("menosPerda"));
		Assert.Equal (800f, jogo.Privado ("score"));
		Assert.True ((bool)jogo.Privado ("revive"));
		Assert.True (jogo.Ativo ("bolha"));
		Assert.False (jogo.Ativo ("grama"));
		Assert.Equal (new[] { "BoostMaisVelocidade", "BoostMenosPerda", "BoostProtecao", "Boost800", "BoostRevive" },
			jogo.Campo<Image[]> ("imgBoostAtivado").Select (i => i.sprite.name));
		Assert.Equal ("MT_Amarelo", jogo.Objeto ("helice").GetComponent<Renderer> ().material.name);
		// A value of 3 in a ConquistaN pref marks an achievement as handled. Achievement 2 was
		// already earned on the server; achievement 5 is earned while the scene opens, and the
		// scene also reports it to the server.
		Assert.Equal (1, PlayerPrefs.GetInt ("noAdsAtivado"));
		Assert.Equal (3, PlayerPrefs.GetInt ("Conquista2"));
		Assert.Equal (3, PlayerPrefs.GetInt ("Conquista5"));
		Assert.Equal (1, jogador.conquistas [5].conquistado);
	}

	[Fact]
	public void GiroNaParteDeBaixo_ContagemEInicioDoVoo ()
	{
		Jogador jogador = ComItens (2, 6);
		// A move of 100 px to the right at height 500 counts as a spin from the lower part of the
		// screen. "frames:10" alone does not spin the rotor; only the "swipe" action applies this
		// touch.
		Input.touches = new[] { new Touch { phase = TouchPhase.Moved, position = new Vector2 (360, 500), deltaPosition = new Vector2 (100, 0) } };
		Cena cena = Ambiente.Abre ("Jogo", "frames:10");
		Assert.Equal (0f, Giro (cena));
		Assert.True (cena.Ativo ("barra"));
		cena.Acao ("swipe");
		Assert.Equal ("20%", cena.Texto ("painel_Porcent.txt_porcentagem"));
		Assert.Equal ("2", cena.Texto ("txtScore"));
		Assert.False (cena.Ativo ("barra"));
		Assert.False ((bool)cena.Privado ("startGame"));
		// Once the countdown ends, the consumable item 2 is spent through the server's
		// desativaItem: its quantity goes from 1 to 0 and it is deactivated. Item 6 is not
		// consumable, so it stays active.
		cena.Acao ("frames:101");
		Assert.True ((bool)cena.Privado ("startGame"));
		Assert.InRange (Giro (cena), 29.9f, 30f);
		Assert.True (cena.Ativo ("ctrlD"));
		Assert.Equal (0, jogador.itens [2].qtd);
		Assert.Equal (0, jogador.itens [2].ativo);
		Assert.Equal (1, jogador.itens [6].ativo);
	}

	[Fact]
	public void HeliceDesaceleraDistanciaCresceFundoMuda ()
	{
		Ambiente.NovoJogador ();
		Cena cena = Voando ();
		float giro = Giro (cena);
		cena.Acao ("frames:600");
		// Over 600 frames the spin drops by about 6, which is 0.01 per frame.
		Assert.InRange (Giro (cena), giro - 6.02f, giro - 5.98f);
		Assert.InRange ((float)cena.Privado ("score"), 130, 140);
		// The distance text is the score rounded to two decimals with an M after it.
		Assert.Equal (decimal.Round ((decimal)(float)cena.Privado ("score"), 2) + "M", cena.Texto ("txtScore"));
		Assert.Equal (new Color32 (255, 255, 0, 255), cena.Objeto ("painel_Porcent.barra").GetComponent<Image> ().color);
		Assert.True (cena.Objeto ("GO_fundoDiaNoite").GetComponent<Renderer> ().material.mainTextureOffset.y > 0);
		GameObject ceu = cena.Campo<GameObject[]> ("nuvens_estrela_fundo") [0];
		Assert.InRange (ceu.GetComponent<SpriteRenderer> ().color.a, 200, 254);
		Assert.True (cena.Objeto ("grama").transform.position.y < 0);
	}

	[Fact]
	public void InclinacaoOuToqueDirigem_DentroDasParedes ()
	{
		Ambiente.NovoJogador ();
		Cena cena = Voando ();
		// A left touch held for 20 frames moves the craft left past x = -1. When Confi_Controle is
		// switched to 1 in the middle of the flight, tilt takes over. A full tilt for 400 frames
		// stops the craft between 9 and 11, at the wall.
		cena.Acao ("touch:left");
		cena.Acao ("frames:20");
		Assert.True (cena.Objeto ("pirocoptero").transform.position.x < -1);
		PlayerPrefs.SetInt ("Confi_Controle", 1);
		cena.Acao ("tilt:1");
		cena.Acao ("frames:400");
		Assert.InRange (cena.Objeto ("pirocoptero").transform.position.x, 9, 11);
	}

	[Fact]
	public void ItensAtingidos ()
	{
		ComItens (4, 5);
		Cena cena = Voando ();
		float giro = Giro (cena);
		// A hit on Estrela_B adds about 1 to the spin within 9 frames.
		cena.Acao ("hit:Estrela_B");
		cena.Acao ("frames:9");
		Assert.InRange (Giro (cena), giro + 0.8f, giro + 1.2f);
		// The first cloud hit only bursts the bubble from item 4, and nuvem stays false. The
		// second cloud hit sets nuvem.
		cena.Acao ("hit:Nuvem_R");
		Assert.False (cena.Ativo ("bolha"));
		Assert.False ((bool)cena.Privado ("nuvem"));
		cena.Acao ("hit:Nuvem_R");
		Assert.True ((bool)cena.Privado ("nuvem"));
		GameObject moeda = Item (cena, "Coin");
		// The coin that was hit gains one coin and is moved up to between 190 and 500.
		cena.Acao ("hit:Coin");
		Assert.Equal (1, cena.Privado ("moeda"));
		Assert.InRange (moeda.transform.position.y, 190, 500);
		// With fldia forced to 0.5 through reflection, a cloud hit shows the cloud's GO_pasivo
		// object and disables its collider.
		cena.script.GetType ().GetField ("fldia", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue (cena.script, 0.5f);
		GameObject nuvem = Item (cena, "Nuvem_R");
		cena.Acao ("hit:Nuvem_R");
		Assert.True (nuvem.GetComponent<Item> ().GO_pasivo.activeSelf);
		Assert.False (nuvem.GetComponent<BoxCollider> ().enabled);
	}

	[Fact]
	public void ReviveUmaVezNaMenorVelocidade ()
	{
		ComItens (5, 9);
		Cena cena = Voando ();
		// Three cloud hits, then 120 frames, bring up the revive (item 9) instead of ending the
		// game. The revive is then spent.
		cena.Acao ("hit:Nuvem_R");
		cena.Acao ("hit:Nuvem_R");
		cena.Acao ("hit:Nuvem_R");
		cena.Acao ("frames:120");
		Assert.True (cena.Ativo ("GO_revive"));
		Assert.False ((bool)cena.Privado ("overTheGame"));
		Assert.False ((bool)cena.Privado ("revive"));
		// The revive's stars are spent; this time the game ends.
		cena.Acao ("frames:150");
		for (int vez = 0; vez < 4; vez++) {
			cena.Acao ("hit:Nuvem_R");
		}
		cena.Acao ("frames:160");
		Assert.True ((bool)cena.Privado ("overTheGame"));
	}

	[Fact]
	public void ConquistaDeDistanciaMostradaEEnviada ()
	{
		Jogador jogador = ComItens (5);
		Cena cena = Voando ();
		// The score starts at 800 from item 5. It has not reached 1000 after 900 frames, but it
		// has after 150 more. Achievement 1 is then shown, sent to the server, and paid at 10 × 1,
		// which gives 1010 coins.
		cena.Acao ("frames:900");
		Assert.Equal (0, jogador.conquistas [1].conquistado);
		cena.Acao ("frames:150");
		Assert.True ((float)cena.Privado ("score") >= 1000);
		Assert.True (cena.Objeto ("imgConquista").GetComponent<Image> ().color.a > 0);
		Assert.Equal (1, jogador.conquistas [1].conquistado);
		Assert.Equal (3, PlayerPrefs.GetInt ("Conquista1"));
		Assert.Equal (1010, jogador.moeda);
	}

	[Fact]
	public void FimDeJogo_QuedaRecordePainelERegistro ()
	{
		Jogador jogador = ComItens (10);
		Cena cena = Voando ();
		cena.Acao ("hit:Coin");
		// Once overTheGame is set, the over panel waits until the craft has fallen below y = -10.
		cena.Acao ("frames:2000");
		Assert.True ((bool)cena.Privado ("overTheGame"));
		Assert.False (cena.Ativo ("painelOver"));
		float recorde = PlayerPrefs.GetFloat ("score");
		Assert.True (recorde > 300);
		cena.Acao ("frames:150");
		Assert.True (cena.Objeto ("pirocoptero").transform.position.y < -10);
		Assert.True (cena.Ativo ("painelOver"));
		// The single coin hit is shown as " +2" and credited, which gives 1002. Item 10 is active,
		// so the ad button for coins is disabled.
		Assert.Equal (" +2", cena.Texto ("txtValor"));
		Assert.Single (jogador.jogos);
		Assert.NotEqual ("0001-01-01 00:00:00", jogador.jogos [0] [0]);
		// The dates compare correctly as text because they use the yyyy-MM-dd HH:mm:ss form. The
		// logged points are the record × 100 as an integer.
		Assert.True (string.Compare (jogador.jogos [0] [1], jogador.jogos [0] [0]) >= 0);
		Assert.Equal (Convert.ToInt32 (recorde * 100).ToString (), jogador.jogos [0] [2]);
		Assert.Equal (1002, jogador.moeda);
		Assert.False (cena.Objeto ("BT_AdsMoeda").GetComponent<Button> ().enabled);
		Ambiente.Abre ("Jogo");
		// Opening a new game leaves the stored record unchanged.
		Assert.Equal (recorde, PlayerPrefs.GetFloat ("score"));
	}

	[Fact]
	public void MoedasPorPropaganda_EPropagandaDepoisDeCincoJogos ()
	{
		Jogador jogador = ComItens ();
		// With no items, a full game ends with the ad button for coins enabled. The first ad adds
		// one coin through AdMoeda, and a second one adds nothing.
		Cena cena = Ambiente.Abre ("Jogo", "swipe", "frames:101", "frames:2150");
		Assert.Equal (1000, jogador.moeda);
		Assert.True (cena.Objeto ("BT_AdsMoeda").GetComponent<Button> ().enabled);
		cena.Acao ("ShowRewardedAd");
		Assert.Equal (1001, jogador.moeda);
		Assert.False (cena.Objeto ("BT_AdsMoeda").GetComponent<Button> ().enabled);
		cena.Acao ("ShowRewardedAd");
		Assert.Equal (1001, jogador.moeda);
		// With RSA at 5, the next finished game adds a coin with no action from the test and
		// resets RSA to 0.
		PlayerPrefs.SetInt ("RSA", 5);
		Ambiente.Abre ("Jogo", "swipe", "frames:101", "frames:2150");
		Assert.Equal (1002, jogador.moeda);
		Assert.Equal (0, PlayerPrefs.GetInt ("RSA"));
	}

	[Fact]
	public void PausaContinuaJogaDeNovoEVolta ()
	{
		Ambiente.NovoJogador ();
		Cena cena = Voando ();
		// While paused, 50 frames leave the distance text unchanged. After unpausing, it moves on.
		cena.Acao ("Pause");
		Assert.True (cena.Ativo ("painelPause"));
		string distancia = cena.Texto ("txtScore");
		cena.Acao ("frames:50");
		Assert.Equal (distancia, cena.Texto ("txtScore"));
		cena.Acao ("Pause");
		Assert.False (cena.Ativo ("painelPause"));
		Assert.NotEqual (distancia, cena.Texto ("txtScore"));
		cena.Acao ("RecarregaJogo");
		Assert.Equal ("Jogo", SceneManager.requestedScene);
		cena.Acao ("VoltaMenu");
		Assert.Equal ("Menu", SceneManager.requestedScene);
	}

	[Fact]
	public void SemServidorMostraErro_ErroOKVaiAoMenu ()
	{
		Ambiente.NovoJogador ();
		// Nothing listens on port 1 of the loopback, so the first server call fails and the error
		// panel opens.
		Environment.SetEnvironmentVariable ("WSSH_URL", "http://127.0.0.1:1/WSSH/index.php?");
		Cena cena = Ambiente.Abre ("Jogo", "swipe");
		Assert.True (cena.Ativo ("painel_Erro"));
		cena.Acao ("ErroOK");
		Assert.Equal ("Menu", SceneManager.requestedScene);
	}
}
