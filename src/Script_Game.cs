/*
 * Runs one round of a vertical flying game: a propeller craft climbs while its spin speed
 * (VelocidadeGiro) slowly decays. Pickups and hazards add or remove spin, and the round ends when
 * spin falls to 10. Start resets state, starts a worker thread for the start time, and blocks on
 * server queries that enable purchased boosts. FixedUpdate then moves through camera fitting, a
 * swipe-to-spin countdown, the scrolling play loop and the game-over screen. Worker threads reach
 * the main thread only through flags (redeOk, redeNoOk, conquistaOk, enviaConquista), which
 * FixedUpdate reads, because PlayerPrefs and UI calls are made there.
 */
using UnityEngine;
using EncodeDecode;
using WS;
using UnityEngine.UI;
using System;
using System.Text;
using System.Threading;
using UnityEngine.SceneManagement;
using System.Xml;
using System.Security.Cryptography;
using UnityEngine.Advertisements;

public class Script_Game : MonoBehaviour {
	public GameObject camera_cena;
	public GameObject paredeE;
	public GameObject paredeD;
	public GameObject chao;
	public GameObject helice;
	public GameObject pirocoptero;
	public GameObject grama;
	public GameObject goestrela2;
	public GameObject gonuvem;
	public GameObject barra;
	public GameObject barraScore;
	public GameObject efeitoEstrela;
	public GameObject painelPause;
	public GameObject painelOver;
	public GameObject BT_AdsMoeda;
	public GameObject ctrlD;
	public GameObject ctrlE;
	public GameObject[] itens;
	public GameObject[] nuvens_fundo;
	public GameObject    bolha;
	public Sprite pauseUI;
	public Sprite playUI;
	public Image  controlePP;
	public Sprite redeOkUI;
	public Sprite redeNoOkUI;
	public Image  redeImg;
	public GameObject btPauseContrle;
	public Text	  txtValor;
	public Text	  txtScore;
	public Text	txtConquista;
	public Image   imgConquista;
	public Sprite BoostMaisVelocidade;
	public Sprite BoostMenosPerda;
	public Sprite BoostProtecao;
	public Sprite Boost800;
	public Sprite BoostRevive;
	public Image[] imgBoostAtivado;

	public GameObject[] nuvens_estrela_fundo;
	public GameObject GO_fundoDiaNoite;

	//Cores helices
	public Material MT_Azul;
	public Material MT_Amarelo;
	public Material MT_Verde;
	public Material MT_Vermelho;
	//////////////////

	public GameObject GO_revive;
	public GameObject GO_Luz_revive;

	public GameObject painel_Porcent;
	public GameObject painel_Alerta;
	public GameObject painel_Erro;
	public GameObject painel_Carregar;
	public GameObject painel_Sucesso;

	Carregar carregar_Porcent;

	Material MT_fundoDiaNoite;

	/*
	 * Cripto
	 */
	Criptografia crip = new Criptografia();

	//Controle de efeito
	public Controle_Efeito efeito;

	/// <summary>
	/// Shared web client. Its responses are read later with getValueXML, so each query's values
	/// must be read before the next query on this instance.
	/// </summary>
	WSSH ws              = new WSSH();

	/// <summary>
	/// Together with forcaMaxima, sets the target tilt: pontoMaximo/forcaMaxima times the clamped
	/// input in [-1,1].
	/// </summary>
	public float pontoMaximo;	//Ponto de maior angulo de inclinação
	public float forcaMaxima;	//Força de maxima diresta na inclinação
	/// <summary>
	/// Horizontal force multiplier, recomputed from VelocidadeGiro on every running step.
	/// </summary>
	float VelocidadeMovimento; //Controle de velocidade
	bool telaAjustada;
	/// <summary>
	/// Propeller spin: the central game value. It drives the propeller rotation, scroll speeds,
	/// score gain and the game-over threshold of 10; EfeitoItem caps it at 60.
	/// </summary>
	float VelocidadeGiro;       //Controle de velocidade do helice

	/*************************
	 *	Itens
	 */
	bool pause; //Controle de pausd do jogo
	float score;//Controle de score
	float scoreRecorde;
	/// <summary>
	/// Countdown, measured in item-scroll units, that paces when MovimentaItens may activate or
	/// animate another hazard cloud.
	/// </summary>
	float ativaNuvem;
	bool startGame; //Inicio do jogo
	float moveTouch;

	bool estrela;
	/// <summary>
	/// Remaining boost budget of the star effect. EfeitoItem spends it in steps of 0.1 and adds the
	/// same amount to VelocidadeGiro.
	/// </summary>
	float ftlestrela;

	bool estrela2;
	float ftlestrela2;

	bool nuvem;
	float ftlnuvem;

	bool satelitePlay;
	bool satelite;
	float ftlsatelite;

	bool meteoroPlay;
	bool meteoro;
	float ftlmeteoro;

	/// <summary>
	/// Boost multipliers set by AtivaItens: 1.2 or 1.0 for star gains and 0.8 or 1.0 for hazard
	/// losses.
	/// </summary>
	float maisVelocidade;
	float menosPerda;
	/***********************/


	Rigidbody rb; //Ponteiro para controle de fisica pirocoptero

	ParticleSystem ps;

	bool conometro;		//Utilizado para inicio do conometro 3 2 1
	Item funcao_Nuvem;
	Item funcao_Meteoro;
	Item funcao_Satelite;
	bool adsVisualizou;
	bool protecao;
	bool revive;

	bool semAds;
	bool redeOk;
	bool redeNoOk;

	bool apreConquista;
	bool enviaConquista;
	float touchDeltaPositionX;
	float conometroTime;
	float conometroApresentacao;

	bool inicioOver;
	float conometroTimeOver;
	bool overTheGame;
	float conometroTimeDificudade;
	float tempoSomaDificudade;

	/// <summary>
	/// Set by the achievement upload thread and consumed by verificaEnvioConquista on the main
	/// thread, together with strconquistaOk.
	/// </summary>
	volatile bool conquistaOk;
	string strconquistaOk;

	DateTime DT_Inicio;
	DateTime DT_Fim;

	/// <summary>
	/// Counts repositioned night clouds. AtivaNaves fires on every fifth one, and the first one
	/// fires at once because this starts at 0.
	/// </summary>
	int naveAtivar;

	XmlDocument xmlDoc;
	Thread thread;
	Thread threadConquista;
	string user;
	/// <summary>
	/// Fade alpha of the achievement banner. It moves in steps of 5, so it lands exactly on 0 and
	/// 255.
	/// </summary>
	byte alfa;
	byte alfaRevive;
	/// <summary>
	/// Coins picked up this round, added to the game-over reward.
	/// </summary>
	int moeda;
	int imgBoost;
	/// <summary>
	/// Day/night phase. Its fractional part is the position within one cycle and drives the sky
	/// texture offset and the cloud and star alpha.
	/// </summary>
	float fldia;

	/// <summary>
	/// Shows the alert with only its error panel and pauses, which stops all game logic in
	/// FixedUpdate. ErroOK then returns to the menu.
	/// </summary>
	private void Erro()
	{
		painel_Alerta.SetActive (true);
		painel_Sucesso.SetActive (false);
		painel_Erro.SetActive (true);
		painel_Carregar.SetActive (false);

		pause = true;
	}
	private void Sucesso(string tituloErro, string descricaoErro)
	{
		painel_Alerta.SetActive (true);
		painel_Sucesso.SetActive (true);
		painel_Erro.SetActive (false);
		painel_Carregar.SetActive (false);
	}
	/// <summary>
	/// Shows the alert with only the loading panel. Callers pair it with DesativaAlerta after a
	/// query succeeds.
	/// </summary>
	private void Carregado()
	{
		painel_Alerta.SetActive (true);
		painel_Sucesso.SetActive (false);
		painel_Erro.SetActive (false);
		painel_Carregar.SetActive (true);
	}
	private void DesativaAlerta()
	{
		painel_Alerta.SetActive (false);
		painel_Sucesso.SetActive (false);
		painel_Erro.SetActive (false);
		painel_Carregar.SetActive (false);
	}
	public void ErroOK(){
		SceneManager.LoadSceneAsync ("Menu");
		}
	//Inincio do game
	void Start () {
		// Resets all per-round state, because RecarregaJogo reloads the scene to start a new
		// round.
		conometro = false;//Inicio conometro 3 2 1

		adsVisualizou = false;

		naveAtivar = 0;
		pause = false;//Inicio o game não pausado
		estrela = false;
		ftlestrela = 0;
		estrela2 = false;
		ftlestrela2 = 0;

		nuvem = false;
		ftlnuvem = 0;

		satelite = false;
		ftlsatelite = 0;

		alfa = 0;
		alfaRevive = 255;
		fldia = 0;

		overTheGame = false;
		// Starts just under 4 so that strLeft shows "3", "2", "1". Play starts when the value
		// drops below 1, about 3 seconds after the first swipe.
		conometroTime = 3.99f;
		conometroTimeDificudade = 30;
		conometroTimeOver = 3;
		tempoSomaDificudade = 0;

		startGame = false;//Inicio do game
		telaAjustada = false;//Inicio do game
		VelocidadeGiro = 0;//Inicio do game, pirocoptero parado
		ativaNuvem = 0;

		imgBoost = 0;

		conquistaOk = false;
		enviaConquista = true;
		// The gauge range 10..60 matches the game-over threshold and the spin cap.
		carregar_Porcent = painel_Porcent.GetComponent<Carregar> ();
		carregar_Porcent.SetMinMax (10, 60);
		carregar_Porcent.Fator (10);
		carregar_Porcent.AtualizaCor (1);
		carregar_Porcent.AtualizaPorcentagem ();

		rb = pirocoptero.GetComponent<Rigidbody>();//utilizado para controle de fisica pirocoptero

		ps = efeitoEstrela.GetComponent<ParticleSystem>();

		Screen.sleepTimeout = SleepTimeout.NeverSleep;//Faz o celular não desligar a tela

		barra.SetActive(false);
		// Best score so far. It is stored only at game over, and only when beaten.
		scoreRecorde = PlayerPrefs.GetFloat("score");
		Time.timeScale = 1;

		controlePP.sprite = pauseUI;
		moveTouch = 0;

		inicioOver = true;

		apreConquista = false;


		MT_fundoDiaNoite = GO_fundoDiaNoite.GetComponent<Renderer>().material;

		Input.multiTouchEnabled = true;

		if (scoreRecorde > 0) {
			// score is still 0 here (AtivaItens sets it later), so the record marker sits at y =
			// scoreRecorde and scrolls down with the items.
			barraScore.transform.localPosition = new Vector3 (0, scoreRecorde - score, 0);
		} else {
			barraScore.SetActive (false);
		}

		user = PlayerPrefs.GetString("user");

		// Fetches the round start time from the server in the background. The game-over log sends
		// it.
		thread = new Thread (
			() => {
				getData(ref DT_Inicio);
			}
		);
		thread.Start ();

		// Runs synchronously. It blocks Start for up to three attempts of each server query before
		// the first frame.
		AtivaItens ();
		}
	//Loop de atualização chamado a cada passo de física
	void FixedUpdate () {
		// Network status flags are raised by worker threads and applied here, then cleared so each
		// result swaps the sprite once.
		if (redeOk) {
			redeImg.sprite = redeOkUI;
			redeOk = false;
		} else if (redeNoOk) {
			redeImg.sprite = redeNoOkUI;
			redeNoOk = false;
		}

		if (!pause)
		{
			if(overTheGame)
			{
				GameOver();
			}else{
				if (!telaAjustada)
				{
					Camera ();
				}else{
					Helice ();//Gira a helice
					if (startGame) {

						// Decay of 0.01 per fixed step. Example: VelocidadeGiro 40 gives a
						// movement force of 30 + 30*0.9 = 57.
						VelocidadeGiro = CalculoVelocidadeGiro ();

						VelocidadeMovimento = CalculoVelocidadeMovimento ();

						Pirocoptero ();
						MovimentaFundo ();
						MovimentaItens ();
						EfeitoItem ();
						MudaFundo ();

						AtualizaPorcentagem ();

						// Distance grows by spin/120 per step, so at the cap of 60 it gains 0.5
						// per step.
						score += VelocidadeItens ();

						// ativaConquista writes only when the key is still 0 or below, so calling
						// these on every step records each achievement once.
						if(score >= 1000)
						{
							ativaConquista ("1");
						}
						if(score >= 3000)
						{
							ativaConquista ("2");
						}
						if(score >= 5000)
						{
							ativaConquista ("3");
						}
						if(score >= 10000)
						{
							ativaConquista ("4");
						}

						txtScore.text = decimal.Round (Convert.ToDecimal (score), 2).ToString () + "M";

						apagaLuzRevive ();



						if (VelocidadeGiro <= 10) {//Quando chegar a menor velocidade do game aciona o game over
							// With a revive, the round continues and the revive is used up.
							// Otherwise it switches to the game-over branch on the next step.
							if (!revive) {
								thread = new Thread (
									() => {
										getData (ref DT_Fim);
									}
								);
								thread.Start ();
								overTheGame = true;
								rb.useGravity = true;
								// RSA counts rounds since the last rewarded ad. GameOver offers an
								// ad automatically once it exceeds 5, and ShowRewardedAd resets
								// it.
								PlayerPrefs.SetInt ("RSA", PlayerPrefs.GetInt ("RSA") + 1);
								efeito.Toca ("gameover");
								if (score > scoreRecorde) {
									PlayerPrefs.SetFloat ("score", score);
								}
							} else {
								// Revive restores spin to 11, just above the threshold, clears
								// every hazard penalty and grants both star timers 15. Example:
								// per step +0.1+0.1-0.01 for about 150 steps lifts spin to about
								// 11+28.5 = 39.5.
								VelocidadeGiro = 11;
								ftlnuvem = 0;
								nuvem = false;

								ftlmeteoro = 0;
								meteoro = false;

								ftlsatelite = 0;
								satelite = false;

								ftlestrela = 15;
								estrela = true;
								ftlestrela2 = 15;
								estrela2 = true;

								GO_revive.SetActive (true);
								GO_Luz_revive.SetActive (true);
								revive = false;
							}
						}
					} else {
						if (Input.touchCount > 0) {//Identifica o primeiro toque
							if (Input.GetTouch (0).phase == TouchPhase.Moved) {
								// Before start, only swipes in the bottom 300 pixels count. Each
								// moving step adds |delta x| clamped to [50,100] divided by 250,
								// so 0.2 to 0.4. Example: delta -30 becomes 50 and adds 0.2.
								if (Input.GetTouch (0).position.y < 300) {//Controle que indica se o toque está na parte de baixo da tela
									conometro = true;
									Vector2 touchPosition = Input.GetTouch (0).deltaPosition;
									touchDeltaPositionX = touchPosition.x > 0 ? touchPosition.x : -touchPosition.x;
									touchDeltaPositionX = touchDeltaPositionX < 100 ? touchDeltaPositionX : 100;
									touchDeltaPositionX = touchDeltaPositionX < 50 ? 50 : touchDeltaPositionX;
									VelocidadeGiro += touchDeltaPositionX/250;
									AtualizaPorcentagem ();
								}
							}
						}
						if (conometro) {
							conometroTime -= 1 * Time.deltaTime;
							txtScore.text = strLeft (conometroTime.ToString (), 1);
							if (conometroTime < 1) {
								startGame = true;
								// Clamps the launch spin to [30,60], so a weak spin-up still
								// starts at 30.
								VelocidadeGiro = VelocidadeGiro > 30 ? VelocidadeGiro : 30;
								VelocidadeGiro = VelocidadeGiro < 60 ? VelocidadeGiro : 60;
								thread = new Thread (
									() => {
										desativaItem ();
									}
								);
								thread.Start ();
								// Control setting 0 shows the on-screen touch buttons. Pirocoptero
								// reads setting 1 as accelerometer control.
								if (PlayerPrefs.GetInt ("Confi_Controle") == 0) {
									ctrlD.SetActive (true);
									ctrlE.SetActive (true);
								}
							}
						}
						// The hint bar is shown only until the first qualifying swipe starts the
						// countdown.
						barra.SetActive (!conometro);
					}
				}	
			}
		}
		// Achievement display and upload also run while paused and after game over.
		apresentaConquista ();
		verificaEnvioConquista ();
	}

	void AtualizaPorcentagem()
	{
		// Gauge colour bands: 3 below 18, 2 from 18 up to 25, and 1 from 25 up.
		carregar_Porcent.Fator (VelocidadeGiro);
		if (VelocidadeGiro < 18) {
			carregar_Porcent.AtualizaCor (3);
		} else if (VelocidadeGiro < 25) {
			carregar_Porcent.AtualizaCor (2);
		} else {
			carregar_Porcent.AtualizaCor (1);
		}
		carregar_Porcent.AtualizaPorcentagem ();

	}

	void HabilitaImagemBoost(Sprite img)
	{
		// Fills boost icon slots in the order AtivaItens checks them, so imgBoostAtivado needs one
		// slot for each boost that can be active (up to five).
		imgBoostAtivado[imgBoost].sprite = img;
		imgBoost++;
	}

	void MudaFundo ()
	{
		// At 0.0066 per second, one full day/night cycle of 1.0 takes about 151.5 seconds of play.
		fldia += 0.0066f*Time.deltaTime;
		MT_fundoDiaNoite.SetTextureOffset("_MainTex", new Vector2(0, fldia));
		MudaNuvens (fldia);
	}

	bool isDay ()
	{
		// Turns the phase into 1 minus twice its distance to the nearest integer: 1 at whole
		// numbers, 0 at halves. Example: fldia 0.1 gives distance 0.1, then |(0.1-0.5)*2| = 0.8 >
		// 0.4, so it is day. Day holds while the distance stays under 0.3.
		int dia = Convert.ToInt32 (fldia);
		float mod = dia - fldia;
		if (mod < 0) {
			mod = mod * -1;
		}
		mod = (mod - 0.5f)*2;
		if (mod < 0) {
			mod = mod * -1;
		}
		if (mod > 0.4f) {
			return true;
		}
		return false;
	}

	void MudaNuvens(float Controle)
	{
		// Same phase value as isDay, in [0,1]. Background clouds get alpha mod*255 and stars
		// (1-mod)*255, so they cross-fade. Example: Controle 0.25 gives mod 0.5, and both are
		// about half transparent.
		int dia = Convert.ToInt32 (Controle);
		float mod = dia - Controle;
		if (mod < 0) {
			mod = mod * -1;
		}
		mod = (mod - 0.5f)*2;
		if (mod < 0) {
			mod = mod * -1;
		}
		for (int i = 0; i < nuvens_estrela_fundo.Length; i++) {
			SpriteRenderer spr = nuvens_estrela_fundo [i].GetComponent<SpriteRenderer> ();
			if (nuvens_estrela_fundo [i].CompareTag ("Nuvem_Fundo")) {
				byte alfa = Convert.ToByte (mod*255);
				spr.color = new Color32 (255, 255, 255, alfa);
			} else if (nuvens_estrela_fundo [i].CompareTag ("Estrela_Fundo")) {
				byte alfa = Convert.ToByte ((1 - mod)*255);
				spr.color = new Color32 (255, 255, 255, alfa);
			}
		}
	}

	void ativaConquista(string conquista)
	{
		// Achievement states in PlayerPrefs: 0 means not earned, 1 earned and not yet shown, 2
		// shown and waiting for upload, 3 confirmed by the server. This only moves 0 to 1.
		if(PlayerPrefs.GetInt("Conquista"+conquista) <= 0)
		{
			PlayerPrefs.SetInt("Conquista"+conquista, 1);
		}
	}

	void apagaLuzRevive()
	{
		if(GO_Luz_revive.activeSelf)
		{
			Image Luz_Img = GO_Luz_revive.GetComponent<Image> ();
			// Starting from 255, the revive glow fades by one alpha unit per running step and
			// hides after 255 steps.
			alfaRevive --;
			Debug.Log (alfaRevive.ToString ());
			if (alfaRevive == 0) {
				GO_Luz_revive.SetActive (false);
			} else {
				Luz_Img.color = new Color32 (255, 255, 255, alfaRevive);
			}
		}
	}

	void apresentaConquista()
	{
		int contarConquista = 0;
		// Idle phase: every earned and unshown achievement (state 1) is moved to 2, and one banner
		// is started for all of them together.
		if (!apreConquista) {
			if (PlayerPrefs.GetInt ("Conquista1") == 1) {
				contarConquista++;
				PlayerPrefs.SetInt("Conquista1", 2);
			} 
			if (PlayerPrefs.GetInt ("Conquista2") == 1) {
				contarConquista++;
				PlayerPrefs.SetInt("Conquista2", 2);
			} 
			if (PlayerPrefs.GetInt ("Conquista3") == 1) {
				contarConquista++;
				PlayerPrefs.SetInt("Conquista3", 2);
			}
			if (PlayerPrefs.GetInt ("Conquista4") == 1) {
				contarConquista++;
				PlayerPrefs.SetInt("Conquista4", 2);
			}
			if (PlayerPrefs.GetInt ("Conquista5") == 1) {
				contarConquista++;
				PlayerPrefs.SetInt("Conquista5", 2);
			}
			if (PlayerPrefs.GetInt ("Conquista6") == 1) {
				contarConquista++;
				PlayerPrefs.SetInt("Conquista6", 2);
			}
			if (PlayerPrefs.GetInt ("Conquista7") == 1) {
				contarConquista++;
				PlayerPrefs.SetInt("Conquista7", 2);
			}
			if (PlayerPrefs.GetInt ("Conquista8") == 1) {
				contarConquista++;
				PlayerPrefs.SetInt("Conquista8", 2);
			} 
			if (contarConquista != 0) {
				apreConquista = true;
				conometroApresentacao = 3;
			}	
		}else{
			
			// The timer stays exactly 3 while fading in by 5 per step (51 steps to 255). It then
			// counts 3 seconds down, fades out by 5 per step, and returns to idle at alpha 0.
			if (conometroApresentacao == 3 && alfa != 255) {
				alfa = Convert.ToByte (alfa + 5);
				imgConquista.color = new Color32 (255, 255, 255, alfa);
				txtConquista.color = new Color32 (255, 255, 255, alfa);
			} else {
			
				conometroApresentacao -= 1 * Time.deltaTime;

				if (conometroApresentacao < 0) {
					if (alfa == 0) {
						apreConquista = false;
					} else {
						alfa = Convert.ToByte (alfa - 5);
						imgConquista.color = new Color32 (255, 255, 255, alfa);
						txtConquista.color = new Color32 (255, 255, 255, alfa);
					}
				}
			}
		}

	}

	void verificaEnvioConquista()
	{
		// The upload thread only raises flags. The PlayerPrefs write that marks the achievement as
		// uploaded (3) happens here on the main thread.
		if (conquistaOk) {
			PlayerPrefs.SetInt (strconquistaOk, 3);
			conquistaOk = false;
		}
		// enviaConquista lets only one upload run at a time. Each pass starts a thread for the
		// lowest-numbered achievement in state 2.
		if (enviaConquista) {
			if (PlayerPrefs.GetInt ("Conquista1") == 2) {
				threadConquista = new Thread (
					() => {
						salvaConquista ("1", "Conquista1");
					}
				);
				threadConquista.Start ();
				enviaConquista = false;
			} else  if (PlayerPrefs.GetInt ("Conquista2") == 2) {
				threadConquista = new Thread (
					() => {
						salvaConquista ("2", "Conquista2");
					}
				);
				threadConquista.Start ();
				enviaConquista = false;
			} else  if (PlayerPrefs.GetInt ("Conquista3") == 2) {
				threadConquista = new Thread (
					() => {
						salvaConquista ("3", "Conquista3");
					}
				);
				threadConquista.Start ();
				enviaConquista = false;
			} else  if (PlayerPrefs.GetInt ("Conquista4") == 2) {
				threadConquista = new Thread (
					() => {
						salvaConquista ("4", "Conquista4");
					}
				);
				threadConquista.Start ();
				enviaConquista = false;
			} else  if (PlayerPrefs.GetInt ("Conquista5") == 2) {
				threadConquista = new Thread (
					() => {
						salvaConquista ("5", "Conquista5");
					}
				);
				threadConquista.Start ();
				enviaConquista = false;
			} else  if (PlayerPrefs.GetInt ("Conquista6") == 2) {
				threadConquista = new Thread (
					() => {
						salvaConquista ("6", "Conquista6");
					}
				);
				threadConquista.Start ();
				enviaConquista = false;
			} else  if (PlayerPrefs.GetInt ("Conquista7") == 2) {
				threadConquista = new Thread (
					() => {
						salvaConquista ("7", "Conquista7");
					}
				);
				threadConquista.Start ();
				enviaConquista = false;
			} else  if (PlayerPrefs.GetInt ("Conquista8") == 2) {
				threadConquista = new Thread (
					() => {
						salvaConquista ("8", "Conquista8");
					}
				);
				threadConquista.Start ();
				enviaConquista = false;
			}
		} 
	}

	void salvaConquista(string idConquista, string conquista)
	{
		// Up to three attempts. After success or the third failure it sets enviaConquista again,
		// so an achievement left in state 2 is tried again on a later step.
		int webCont = 0;
		while (webCont != 3) {
			try {
				webCont++;
				ws.consulta ("funcao=" + crip.Encriptar ("ConquistaHabilitada") + "&user=" + crip.Encriptar (user) + "&jogo=" + crip.Encriptar ("1")+ "&Conquista=" + crip.Encriptar (idConquista));
				webCont = 3;
				enviaConquista = true;
				strconquistaOk = conquista;
				conquistaOk = true;
				redeOk = true;
			} catch {
				redeNoOk = true;
				if (webCont == 3) {
					enviaConquista = true;
				}
			}

		}
	}

	void desativaItem()
	{
		// Runs on a worker thread once play starts and tries up to three times. Only the network
		// flags report the outcome.
		int webCont = 0; 
		while (webCont != 3) {
			try {
				webCont++;
				ws.consulta ("funcao=" + crip.Encriptar ("desativaItem") + "&user=" + crip.Encriptar (user) + "&jogo=" + crip.Encriptar ("1"));
				webCont = 3;
				redeOk = true;
			} catch {
				redeNoOk = true;
			}
		}
	}

	void getData (ref DateTime Data) {	
		WSSH ws = new WSSH ();// a thread lê a resposta do seu próprio pedido
		// Writes the result through ref into a field read later by GameOver. The field keeps its
		// previous value if all three attempts fail.
		int webCont = 0; 
		while (webCont != 3) {
			try {
				webCont++;
				ws.consulta ("funcao=" + crip.Encriptar ("DataTime"));
				Data = Convert.ToDateTime (ws.getValueXML ("Data", "datatime"));
				webCont = 3;
				redeOk = true;
			} catch {
				redeNoOk = true;
			}
		}
	}

	void AtivaItens()
	{
		int webCont = 0;
		while (webCont != 3) {
			try {
				webCont++;
				// The first query loads item status. If the third attempt fails, it shows the
				// error, pauses and skips all boost setup below.
				Carregado();
				ws.consulta ("funcao=" + crip.Encriptar ("consultaItemStatus") + "&user=" + crip.Encriptar (PlayerPrefs.GetString ("user")) + "&jogo=" + crip.Encriptar ("1"));
				DesativaAlerta();
				webCont = 3;
			} catch {
				if (webCont == 3) {
					Erro();
					return;
				}
			}
		}

		// Each VerificaItemAtivo reads the item-status response, so these checks must stay before
		// the achievement query below replaces it.
		if (VerificaItemAtivo(2)) {
			maisVelocidade = 1.2f;
			HabilitaImagemBoost (BoostMaisVelocidade);
		} else {
			maisVelocidade = 1.0f;
		}

		if(VerificaItemAtivo(3))
		{
			menosPerda = 0.8f;
			HabilitaImagemBoost (BoostMenosPerda);
		}else{
			menosPerda = 1.0f;
		}

		if (VerificaItemAtivo (4)) {
			protecao = true;
			HabilitaImagemBoost (BoostProtecao);
		} else {
			protecao = false;
		}

		bolha.SetActive (protecao);

		if(VerificaItemAtivo(5))
		{
			// The 800-point head start activates the hazard clouds at once and hides the ground,
			// since the round begins already airborne.
			for (int i = 0; i < itens.Length; i++) {
				if (itens [i].CompareTag ("Nuvem_R")) {
					itens [i].SetActive (true);
				}
			}
			score = 800;
			grama.SetActive (false);
			HabilitaImagemBoost (Boost800);
		}else{
			score = 0;
		}

		if (VerificaItemAtivo (9)) {
			revive = true;
			HabilitaImagemBoost (BoostRevive);
		} else {
			revive = false;
		}

		// Colour items are checked in order, so when several are active the last match sets the
		// material. Each seen colour is remembered in PlayerPrefs for achievement 6.
		if (VerificaItemAtivo(1)) {
			helice.GetComponent<Renderer> ().material = MT_Azul;
			PlayerPrefs.SetInt("ConAzul", 1);
		}
		if(VerificaItemAtivo(6))
		{
			helice.GetComponent<Renderer> ().material = MT_Amarelo;
			PlayerPrefs.SetInt("ConAmarelo", 1);
		}
		if(VerificaItemAtivo(7))
		{
			helice.GetComponent<Renderer> ().material = MT_Verde;
			PlayerPrefs.SetInt("ConVerde", 1);
		}
		if(VerificaItemAtivo(8))
		{
			helice.GetComponent<Renderer> ().material = MT_Vermelho;
			PlayerPrefs.SetInt("ConVermelho", 1);
		}
		if(VerificaItemAtivo(10))
		{
			semAds = true;
			PlayerPrefs.SetInt("noAdsAtivado", 1);
		}else{
			semAds = false;
			// The no-ads flag is cleared only while not paused, that is, when Erro has not stopped
			// the game.
			if (!pause)
				PlayerPrefs.SetInt ("noAdsAtivado", 0);
		}

		if(
			VerificaItemAtivo(2) &&
			VerificaItemAtivo(3) &&
			VerificaItemAtivo(4) &&
			VerificaItemAtivo(5)
		)
		{
			ativaConquista ("5");
		}

		// The four colour flags persist between rounds, so achievement 6 needs every colour seen
		// at some time, not all in one round.
		if(
			PlayerPrefs.GetInt ("ConAzul")+
			PlayerPrefs.GetInt ("ConAmarelo")+
			PlayerPrefs.GetInt ("ConVerde")+
			PlayerPrefs.GetInt ("ConVermelho")
			== 4
		)
		{
			ativaConquista ("6");
		}


		webCont = 0;
		while (webCont != 3) {
			try {
				webCont++;
				ws.consulta ("funcao=" + crip.Encriptar ("ConsultaConquista") + "&user=" + crip.Encriptar (user) + "&jogo=" + crip.Encriptar ("1"));
				redeOk = true;
				webCont = 3;
			} catch {
				if (webCont == 3){
					redeNoOk = true;
				}
			}
		}

		// Reads the achievement response. Achievements the server already lists move straight to
		// 3, so they are neither shown nor uploaded.
		verificaConquistaPrevisualizacao (1);
		verificaConquistaPrevisualizacao (2);
		verificaConquistaPrevisualizacao (3);
		verificaConquistaPrevisualizacao (4);
		verificaConquistaPrevisualizacao (5);
		verificaConquistaPrevisualizacao (6);
		verificaConquistaPrevisualizacao (7);
		verificaConquistaPrevisualizacao (8);
	}

	void verificaConquistaPrevisualizacao(int id)
	{
		if (Convert.ToInt32 (ws.getValueXML ("Conquista"+id, "conquistado")) == 1) {
			PlayerPrefs.SetInt ("Conquista"+id.ToString(), 3);
		}
	}

	bool VerificaItemAtivo (int idItem)
	{
		return Convert.ToInt32 (ws.getValueXML ("item" + idItem, "ativo")) == 1;
	}
	
	void Camera() {
		// One 0.1 step per fixed update: first move back until the left wall renders, then down
		// until the floor renders. The adjusted camera Z+10 is stored for later use.
		if(!paredeE.GetComponent<Renderer>().isVisible){
			camera_cena.transform.position = new Vector3(0, camera_cena.transform.position.y, camera_cena.transform.position.z - 0.1f);	
		}else if (!chao.GetComponent<Renderer>().isVisible) {
			camera_cena.transform.position = new Vector3(0, camera_cena.transform.position.y - 0.1f, camera_cena.transform.position.z);
		}

		telaAjustada = paredeE.GetComponent<Renderer>().isVisible && chao.GetComponent<Renderer>().isVisible;

		if (telaAjustada) {
			PlayerPrefs.SetFloat ("PreCamZ", camera_cena.transform.position.z+10f);
		}
	}

	void Helice()
	{
		// Spins the propeller by VelocidadeGiro degrees per step about Y. GameOver also calls it,
		// so it keeps turning after the loss.
		helice.transform.Rotate(0, VelocidadeGiro*-1, 0);
	}

	void Pirocoptero()
	{
		float moveHorizontal = 0;
		// Touch steering builds up moveTouch by 0.1 per step toward the side of the last touch
		// (0.2 when reversing) and stops past ±1. Without a touch it returns to 0 by 0.2 per step.
		// Example: holding right from 0, about 7 steps give 0.7*1.5 = 1.05, clamped to 1.
		if(PlayerPrefs.GetInt ("Confi_Controle") == 1){
			moveHorizontal = Input.acceleration.x;
		}else{
			if (Input.touchCount > 0) {
				if (Input.touches [Input.touches.Length - 1].position.x < Screen.currentResolution.width / 2) {
					moveTouch += moveTouch > -1 ? moveTouch > 0 ? -0.2f : -0.1f : 0;
				} else if (Input.touches [Input.touches.Length - 1].position.x > Screen.currentResolution.width / 2) {
					moveTouch += moveTouch < 1 ? moveTouch < 0 ? 0.2f : 0.1f : 0;
				}
			} else if (moveTouch > 0.2f || moveTouch < -0.2f) {
				moveTouch += moveTouch < 0 ? 0.2f : -0.2f;
			} else {
				moveTouch = 0;
			}
			moveHorizontal = moveTouch;
		}
		moveHorizontal = moveHorizontal*1.5f;
		if (moveHorizontal > 1) {
			moveHorizontal = 1;
		} else if (moveHorizontal < -1) {
			moveHorizontal = -1;
		}

		Movimento (moveHorizontal);

		CorrigeAngulo (moveHorizontal);
	}
	void Movimento (float moveHorizontal) {
		if (!overTheGame) {
			// Crossing ±9.5 snaps the craft back to the edge (Y and Z also reset to 0) and cancels
			// any outward input. The check is skipped after game over, so the falling craft is not
			// held.
			if(pirocoptero.transform.position.x > 9.5) {
				pirocoptero.transform.position = new Vector3(9.5f, 0f, 0f);
				if (moveHorizontal > 0) {
					moveHorizontal = 0;
				}
			}
			if(pirocoptero.transform.position.x < -9.5) {
				pirocoptero.transform.position = new Vector3(-9.5f, 0f, 0f);
				if (moveHorizontal < 0) {
					moveHorizontal = 0;
				}
			}
		}
	    Vector3 movement = new Vector3 (moveHorizontal*VelocidadeMovimento, 0.0f, 0.0f);

		rb.AddForce (movement);			

	}

	void CorrigeAngulo(float moveHorizontal)
	{
		// localRotation.x is a quaternion component, not an angle. Each step rotates by ten times
		// the gap to the target. Outside ±pontoMaximo, rotation only happens when the input points
		// back toward level.
		float statusInclinacao = (pontoMaximo/forcaMaxima)*moveHorizontal;
		float statusPaP = pirocoptero.transform.localRotation.x;
		float resultado = (statusInclinacao - statusPaP);
		if (pirocoptero.transform.rotation.x < pontoMaximo && pirocoptero.transform.rotation.x > pontoMaximo*-1)
		{
			pirocoptero.transform.Rotate(resultado*10, 0, 0);
		}else if(
			(moveHorizontal > pirocoptero.transform.localRotation.x && pirocoptero.transform.localRotation.x < 0) || 
			(moveHorizontal < pirocoptero.transform.localRotation.x && pirocoptero.transform.localRotation.x > 0)
		)
		{
			pirocoptero.transform.Rotate(resultado*10, 0, 0);
		}
		 
	}

	void MovimentaFundo ()
	{
		// The ground scrolls only while visible, so once it leaves the screen it stays off.
		if (grama.GetComponent<Renderer> ().isVisible) {
			grama.transform.localPosition = new Vector3 (0, grama.transform.localPosition.y - VelocidadeGrama (), grama.transform.localPosition.z);
		}

		for (int i = 0; i < nuvens_fundo.Length; i++) {
			// Clouds move while above y 0 or visible. Once below and unseen, each cloud is
			// recycled 33 units above its array neighbour (the last one wraps to the first), which
			// keeps a looping column.
			if (nuvens_fundo [i].transform.position.y > 0 || nuvens_fundo[i].GetComponent <Renderer> ().isVisible) {
				nuvens_fundo [i].transform.localPosition = new Vector3 (0, nuvens_fundo [i].transform.localPosition.y - VelocidadeNuvemFundo (), nuvens_fundo [i].transform.localPosition.z);
			} else if(!nuvens_fundo[i].GetComponent<Renderer>().isVisible){
				if (i == nuvens_fundo.Length - 1) {
					nuvens_fundo [i].transform.localPosition = new Vector3 (0, nuvens_fundo [0].transform.localPosition.y + 33, 3.44f);
				} else {
					nuvens_fundo [i].transform.localPosition = new Vector3 (0, nuvens_fundo [i + 1].transform.localPosition.y + 33, 3.44f);
				}
			}
		}
	}

	void MovimentaItens()
	{
		// Decremented once per call, not once per item. Example: at spin 30 (0.25 per step) the
		// reset value 75 lasts 300 steps.
		ativaNuvem -= VelocidadeItens ();
		for (int i = 0; i < itens.Length; i++) {
			if (itens [i].CompareTag ("Estrela_B") ||
				itens [i].CompareTag ("Estrela_B2") ||
				itens [i].CompareTag ("Satelite_R")) {
				Vector3 eixoRot = new Vector3 (0, 0, 90);
				itens[i].transform.Rotate (eixoRot * Time.deltaTime);
			}

			if (itens [i].transform.position.y > 0 || itens [i].GetComponent<Renderer> ().isVisible) {
				if (itens [i].CompareTag ("Nuvem_R")) {
					funcao_Nuvem = itens [i].GetComponent<Item> ();
					// A moving cloud reverses its side direction each time it is outside ±9.5.
					funcao_Nuvem.lado = (itens [i].transform.position.x < -9.5 || itens [i].transform.position.x > 9.5) ? funcao_Nuvem.lado * -1 : funcao_Nuvem.lado;

					itens [i].transform.position = new Vector3 (itens [i].transform.position.x + (funcao_Nuvem.movimento ? funcao_Nuvem.lado * funcao_Nuvem.velocidade : 0), itens [i].transform.position.y - VelocidadeItens (), 0);
				}else if(itens [i].CompareTag ("Meteoro_R")){
					if (itens [i].GetComponent<Renderer> ().isVisible && itens [i].activeSelf) {
						// The meteoroPlay and satelitePlay flags play the sound once per visible
						// pass and re-arm when the item is off screen or inactive.
						if (!meteoroPlay) {
							efeito.Toca ("meteoro");
							meteoroPlay = true;
						}
					} else {
						meteoroPlay = false;
					}
					funcao_Meteoro = itens [i].GetComponent<Item> ();
					// Meteors and satellites fall by their own quedaObjeto, frozen at reposition
					// time, plus the current scroll speed.
					itens [i].transform.position = new Vector3 (itens [i].transform.position.x, itens [i].transform.position.y - (funcao_Meteoro.quedaObjeto + VelocidadeItens ()), 0);
				}else if(itens [i].CompareTag ("Satelite_R")){
					if (itens [i].GetComponent<Renderer> ().isVisible && itens [i].activeSelf) {
						if (!satelitePlay) {
							efeito.Toca ("satelite");
							satelitePlay = true;
						}
					} else {
						satelitePlay = false;
					}
					funcao_Satelite = itens [i].GetComponent<Item> ();
					itens [i].transform.position = new Vector3 (itens [i].transform.position.x, itens [i].transform.position.y - (funcao_Satelite.quedaObjeto + VelocidadeItens ()), 0);
				} else {
					itens [i].transform.position = new Vector3 (itens [i].transform.position.x, itens [i].transform.position.y - VelocidadeItens (), 0);
				}
			} else {
				// Off-screen items are recycled above. Hazard clouds then escalate by score: below
				// 800 an inactive one is activated, and from 800 to 1600 a static one starts
				// drifting at half the item speed.
				if (!itens [i].GetComponent<Renderer> ().isVisible) {
					ReposicionamentoItem (itens [i]);
				}
				if (itens [i].CompareTag ("Nuvem_R")) {
					if (ativaNuvem <= 0) {
						if (score < 800) {
							if (!itens [i].activeSelf) {
								itens [i].SetActive (true);
								ativaNuvem = 75;
							}
						} else if (score < 1600) {
							funcao_Nuvem = itens [i].GetComponent<Item> ();
							if (!funcao_Nuvem.movimento) {
								funcao_Nuvem.lado = 1;
								funcao_Nuvem.movimento = true;
								funcao_Nuvem.velocidade = VelocidadeItens () / 2;
								ativaNuvem = 75;
							}
						}
					}
				}
			}
		}
	}

	float VelocidadeGrama ()
	{
		// These scroll helpers scale with spin and fall back to 0.01 when spin is 0 or below, so
		// the scene never stops or reverses.
		return VelocidadeGiro/100 > 0 ? VelocidadeGiro/100 : 0.01f;
	}

	float VelocidadeNuvemFundo ()
	{
		return VelocidadeGiro/150 > 0 ? VelocidadeGiro/150 : 0.01f;
	}

	float VelocidadeItens ()
	{
		return VelocidadeGiro/120 > 0 ? VelocidadeGiro/120 : 0.01f;
	}

	float CalculoVelocidadeGiro ()
	{
		return VelocidadeGiro - 0.01f;
	}

	float CalculoVelocidade ()
	{
		// Extra spin above 20, forced to 0 when that extra is under 20. So it is 0 for spin below
		// 40 and 40 at the cap of 60.
		float sGiro = VelocidadeGiro - 20;
		if (sGiro < 20) {
			sGiro = 0;
		}
		return sGiro;
	}

	float CalculoVelocidadeMovimento ()
	{
		float sGiro = VelocidadeGiro - 10;
		return 30 + (sGiro*0.9f);
	}

	void GameOver()
	{
		// For 3 seconds after the loss, the craft keeps spinning and steering while gravity pulls
		// it. The loading panel appears in the last half second, before the log query.
		if (conometroTimeOver > 0) {
			conometroTimeOver -= 1 * Time.deltaTime;
			Helice();
			Pirocoptero();
			if (conometroTimeOver < 0.5f) {
				Carregado ();
			}
		}
		if (conometroTimeOver <= 0) {
			btPauseContrle.SetActive(false);
			painelOver.SetActive (true);
			// Reward is score/1000 + 1 + coins, rounded. Example: score 2600 and 3 coins give
			// 2.6+1+3 = 6.6, which shows as 7.
			txtValor.text = " +" + Convert.ToInt32((score / 1000) + 1 + moeda) .ToString ();
			// inicioOver makes the reward, ad and log happen once. pause = true below also stops
			// FixedUpdate from calling GameOver again.
			if (inicioOver) {
				if (semAds) {
					adsVisualizou = true;
					AddMoeda (Convert.ToInt32 ((score / 1000) + 1) + moeda);
				} else {
					if (PlayerPrefs.GetInt ("RSA") > 5) {
						ShowRewardedAd ();
					}
				}
				int webCont = 0;
				while (webCont != 3) {
					try {
						webCont++;
						// Score is sent as whole hundredths (score*100), with the round start and
						// end times formatted as yyyy-MM-dd HH:mm:ss.
						ws.consulta ("funcao=" + crip.Encriptar ("logjogo") + "&user=" + crip.Encriptar (PlayerPrefs.GetString ("user")) + "&jogo=" + crip.Encriptar ("1") + "&inicio=" + DT_Inicio.ToString ("yyyy'-'MM'-'dd HH':'mm':'ss") + "&fim=" + DT_Fim.ToString ("yyyy'-'MM'-'dd HH':'mm':'ss") + "&ponto=" + crip.Encriptar (Convert.ToInt32 (score * 100).ToString ()));
						DesativaAlerta();
						webCont = 3;
					} catch {
						if (webCont == 3) {
							Erro();
						}
					}
				}
				inicioOver = false;
			}
			Button btn = BT_AdsMoeda.GetComponent<Button> ();
			Image img = BT_AdsMoeda.GetComponent<Image> ();
			btn.enabled = !adsVisualizou;
			img.enabled = !adsVisualizou;
			pause = true;
		}
	}

	////////////////////// GERANCIA DOS ITENS ///////////////////////

	public void AtivaItem(GameObject item)
	{
		// Timers add up across pickups. Example: a star with the speed boost adds 12, which
		// EfeitoItem turns into +12 spin over 120 steps.
		if (item.CompareTag ("Estrela_B")) {
			estrela = true;
			efeito.Toca ("estrela");
			ftlestrela += 10*maisVelocidade;
			if (!ps.isPlaying) {
				ps.Play ();
			}
		}

		if (item.CompareTag ("Nuvem_R")) {
			efeito.Toca ("nuvem");
			// An active bubble absorbs the next hazard of any kind and pops. Otherwise a cloud
			// costs 8 spin (6.4 with the reduced-loss boost), and a meteor or satellite costs 15.
			if (protecao) {
				protecao = false;
				bolha.SetActive(protecao);
			} else {
				nuvem = true;
				ftlnuvem += 8 * menosPerda;
			}
		}

		if(item.CompareTag("Meteoro_R")){
			efeito.Toca ("nuvem");
			if (protecao) {
				protecao = false;
				bolha.SetActive(protecao);
			} else {
				meteoro = true;
				ftlmeteoro += 15 * menosPerda;
			}
		}
		if(item.CompareTag("Satelite_R")){
			efeito.Toca ("nuvem");
			if (protecao) {
				protecao = false;
				bolha.SetActive(protecao);
			} else {
				satelite = true;
				ftlsatelite += 15 * menosPerda;
			}
		}

		if(item.CompareTag ("Estrela_B2")){
			estrela2 = true;
			efeito.Toca ("estrela");
			ftlestrela2 += 2*maisVelocidade;
		}

		if (item.CompareTag ("Coin")) {
			efeito.Toca ("moeda");
			moeda ++;
		}

		// Every collected item is moved away immediately, so one touch cannot count twice.
		ReposicionamentoItem (item);
		}


	void EfeitoItem()
	{
		// Each active effect changes spin by exactly what it takes from its timer. For example, a
		// cloud timer of 8 removes 8 spin over 40 steps of 0.2.
		if (estrela) {
			VelocidadeGiro += 0.1f;
			ftlestrela -= 0.1f;
			estrela = ftlestrela>0;
			if (!estrela && ps.isPlaying) {
				ps.Stop ();
			}
		}
		if (nuvem) {
			VelocidadeGiro -= 0.2f;
			ftlnuvem -= 0.2f;
			nuvem = ftlnuvem > 0;
		}
		if (meteoro) {
			VelocidadeGiro -= 0.3f;
			ftlmeteoro -= 0.3f;
			meteoro = ftlmeteoro > 0;
		}

		if (satelite) {
			VelocidadeGiro -= 0.3f;
			ftlsatelite -= 0.3f;
			satelite = ftlsatelite > 0;
		}

		if (estrela2) {
			VelocidadeGiro += 0.1f;
			ftlestrela2 -= 0.1f;
			estrela2 = ftlestrela2>0;
		}
		// Only the top is capped here. The low end is handled by the game-over check at spin 10.
		LimiteVelocidade ();
	}

	void LimiteVelocidade ()
	{
		if (VelocidadeGiro > 60) {
			VelocidadeGiro = 60;
		}
	}

	void AtivaNaves(Item item)
	{
		// Runs only for active clouds repositioned at night. The first call, and then every fifth,
		// activates the item's host.
		naveAtivar--;
		if (naveAtivar <= 0) {
			item.AtivaHospedeiro ();
			naveAtivar = 5;
		}
	}

	void ReposicionamentoItem (GameObject item)
	{
		// poseY stays 0 for tags not listed below. Stars and coins get a random height, while
		// clouds and the second star are chained above the last placed one.
		float poseY = 0;
		if (item.CompareTag ("Estrela_B")) {
			poseY = UnityEngine.Random.Range (200, 250);
		}
		if (item.CompareTag ("Coin")) {
			poseY = UnityEngine.Random.Range (200, 500);
		}
		if (item.CompareTag ("Nuvem_R")) {
			// Cloud gap shrinks with speed and difficulty. Example: at spin 60, CalculoVelocidade
			// is 40, so the next cloud goes 15 - 4.92 = 10.08 above the last one.
			poseY = gonuvem.transform.position.y + (15 - CalculoVelocidade() * 0.123f - tempoSomaDificudade);
			funcao_Nuvem = item.GetComponent<Item> ();
			if (item.activeSelf) {
				// Clouds recycled by day disable their host, while those recycled at night count
				// toward AtivaNaves.
				if (isDay ()) {
					funcao_Nuvem.DesativaHospedeiro ();
				} else {
					AtivaNaves (funcao_Nuvem);
				}
			}
			funcao_Nuvem.velocidade = (VelocidadeItens () / 2)+(tempoSomaDificudade*2);
		}

		if (item.CompareTag ("Meteoro_R")) {
			// Meteors come more often as score rises, and both meteors and satellites are
			// activated only above 800.
			if (score <= 1600) {
				poseY = UnityEngine.Random.Range (300, 600);
			} else if (score > 1600 && score <= 3200) { 
				poseY = UnityEngine.Random.Range (200, 400);
			} else {
				poseY = UnityEngine.Random.Range (150, 300);
			}
			
			if(score > 800){
				item.SetActive (true);
			}

			funcao_Meteoro = item.GetComponent<Item> ();
			funcao_Meteoro.quedaObjeto = VelocidadeItens ();

		}

		if (item.CompareTag ("Satelite_R")) {
			poseY = UnityEngine.Random.Range (1000, 1500);

			if(score > 800){
				item.SetActive (true);
			}

			funcao_Satelite = item.GetComponent<Item> ();
			funcao_Satelite.quedaObjeto = VelocidadeItens ();
		}

		if (item.CompareTag ("Estrela_B2")) {
			// Second star gap widens with speed. Example: at spin 60 it is 20 + 40*0.25 = 30 above
			// the previous one.
			poseY = goestrela2.transform.position.y + (20 + (CalculoVelocidade() * 0.25f) + (tempoSomaDificudade*2));
		}
		if(item.CompareTag("BarraScore")){
			item.SetActive (false);
		}
		item.transform.localPosition = new Vector3 (UnityEngine.Random.Range (-9.25f, 9.25f), poseY, 0);
		// Remembers the item just placed, so the next cloud or second star is spaced from it.
		if (item.CompareTag ("Nuvem_R")) {
			gonuvem = item;
		}
		if (item.CompareTag ("Estrela_B2")) {
			goestrela2 = item;
		}
	}

	void DificuldadeTempo ()
	{
		if (tempoSomaDificudade == 5) {
			conometroTimeDificudade -= 1 * Time.deltaTime;
			if (conometroTimeDificudade <= 0) {
				conometroTimeDificudade = 30;
				tempoSomaDificudade += 0.5f;
			}
		}
	}

	public void Pause()
	{
		efeito.Toca ("clique");
		pause = !pause;
		// timeScale 0 also stops FixedUpdate, so the whole game loop freezes until the next
		// toggle.
		if (pause) {
			Time.timeScale = 0;
			controlePP.sprite = playUI;
			painelPause.SetActive(pause);
		}
		if(!pause){
			Time.timeScale = 1;
			controlePP.sprite = pauseUI;
			painelPause.SetActive(pause);
		}
	}

	public void VoltaMenu()
	{
		efeito.Toca ("clique");
		SceneManager.LoadSceneAsync ("Menu");
	}
	public void RecarregaJogo()
	{
		efeito.Toca ("clique");
		SceneManager.LoadSceneAsync ("Jogo");
	}

	public void ShowRewardedAd()
	{
		efeito.Toca ("clique");

		// No-ads owners and players already rewarded this round never see an ad. If no ad is
		// ready, the RSA counter is kept, so it triggers again next round.
		if (semAds || adsVisualizou) {
			return;
		}
		if (!Advertisement.IsReady ()) {
			return;
		}
		PlayerPrefs.SetInt ("RSA", 0);
		ShowOptions options = new ShowOptions();
		options.resultCallback = HandleShowResult;

		Advertisement.Show (options);

	}

	void HandleShowResult(ShowResult result)
	{
		// Only a fully watched ad pays out. Skipped or failed results give nothing.
		if (result != ShowResult.Finished)
			return;
		AddMoeda (Convert.ToInt32 ((score / 1000) + 1) + moeda);
	}

	void AddMoeda (int Moeda)
	{
		// Counts every payout, including the direct no-ads reward in GameOver. Achievement 7
		// unlocks at 10 payouts and achievement 8 at 50.
		PlayerPrefs.SetInt ("ConPropaganda", 1 + PlayerPrefs.GetInt ("ConPropaganda"));
		if (PlayerPrefs.GetInt ("ConPropaganda") >= 10) {
			ativaConquista ("7");
			if (PlayerPrefs.GetInt ("ConPropaganda") >= 50) {
				ativaConquista ("8");
			}
		}
		int webCont = 0;
		while (webCont != 3) {
			webCont++;
			try {
				Carregado();
				// Up to three attempts. Success hides the reward button for this round, and the
				// third failure shows the error panel.
				ws.consulta ("funcao=" + crip.Encriptar ("AdMoeda") + "&user=" + crip.Encriptar (PlayerPrefs.GetString ("user")) + "&jogo=" + crip.Encriptar ("1") + "&CIK=" + crip.Encriptar (Moeda.ToString ()));
				webCont = 3;
				DesativaAlerta();
				adsVisualizou = true;
				Button btn = BT_AdsMoeda.GetComponent<Button> ();
				Image img = BT_AdsMoeda.GetComponent<Image> ();
				btn.enabled = !adsVisualizou;
				img.enabled = !adsVisualizou;
			} catch {
				if (webCont == 3) {
					Erro();
				}
			}
		}
	}
	//CONTROLE DE STRINGS
	private string strLeft(string str, int length){
		// Returns the first length characters, or the whole string if it is shorter. For example,
		// "2.47" gives "2".
		return str.Substring(0, Math.Min(length, str.Length));
	}


}
