// The start: plays the engine's part for one scene. It builds the scene's objects as the scene
// would, calls Start, FixedUpdate and Update, feeds the engine's input, moves the rigidbodies,
// and shows what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Exemplo
{
	/// <summary>
	/// Holds one whole scene. The constructor names each object after the script field that asks
	/// for it, and Inicia runs the first frame. Each Acao then changes the input or calls the
	/// script and runs frames, and Tela reads what came of it.
	/// </summary>
	public class Cena
	{
		/// <summary>
		/// Lets Chama reach private Start, FixedUpdate and Update methods and lets EsperaThreads
		/// see private Thread fields.
		/// </summary>
		const BindingFlags Todos = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
		/// <summary>
		/// Item i takes tag TagsItens[i % 6]: with the 12 entries of the itens field, item 7 gets
		/// Estrela_B2 and is renamed Estrela_B27.
		/// </summary>
		static readonly string[] TagsItens = { "Estrela_B", "Estrela_B2", "Nuvem_R", "Meteoro_R", "Satelite_R", "Coin" };
		// The components that the Jogo scene's objects carry, beside what the script's fields ask.
		static readonly Dictionary<string, Type[]> ComponentesJogo = new Dictionary<string, Type[]> {
			{ "pirocoptero", new[] { typeof (Rigidbody) } },
			{ "helice", new[] { typeof (Renderer), typeof (BoxCollider) } },
			{ "paredeE", new[] { typeof (Renderer) } },
			{ "paredeD", new[] { typeof (Renderer) } },
			{ "chao", new[] { typeof (Renderer) } },
			{ "grama", new[] { typeof (Renderer) } },
			{ "GO_fundoDiaNoite", new[] { typeof (Renderer) } },
			{ "efeitoEstrela", new[] { typeof (ParticleSystem) } },
			{ "BT_AdsMoeda", new[] { typeof (Button), typeof (Image) } },
			{ "GO_Luz_revive", new[] { typeof (Image) } },
			{ "painel_Porcent", new[] { typeof (Carregar) } },
		};

		static readonly string[] Ocultos = { "painelPrincipalItem", "painelPause", "painelOver", "ctrlD", "ctrlE", "GO_revive", "GO_Luz_revive" };

		/// <summary>
		/// The scene's script, on an object named after the scene, or on pirocoptero in Jogo;
		/// Preenche, Campo and Define all work on it.
		/// </summary>
		public MonoBehaviour script;
		public List<GameObject> objetos = new List<GameObject> ();
		/// <summary>
		/// Objects whose visibility Quadro works out each frame and which Tela leaves out; only
		/// MontaJogo fills it.
		/// </summary>
		List<GameObject> moveis = new List<GameObject> ();
		/// <summary>
		/// A component gets Start once, because HashSet.Add is true only the first time it sees it.
		/// </summary>
		HashSet<MonoBehaviour> iniciados = new HashSet<MonoBehaviour> ();
		/// <summary>
		/// Exceptions from script methods and failed hits, shown by the next Tela and then cleared.
		/// </summary>
		List<string> erros = new List<string> ();

		public Cena (string nome)
		{
			// Time, Input and SceneManager are static, so without this a value left by an earlier
			// Cena in the same process would carry over.
			Time.timeScale = 1;
			Input.touches = new Touch[0];
			Input.acceleration = new Vector3 ();
			SceneManager.requestedScene = null;
			// Jogo uses Script_Game and any other name X uses Script_X from the game's assembly;
			// GetType gives null for a name it does not find.
			Type tipo = typeof (Script_Game).Assembly.GetType (nome == "Jogo" ? "Script_Game" : "Script_" + nome);
			script = (MonoBehaviour)Novo (nome == "Jogo" ? "pirocoptero" : nome).AddComponent (tipo);
			// The empty prefix names each object exactly as its field, which is what Ocultos,
			// ComponentesJogo and Objeto look up, so this must come before them.
			Preenche (script, "");
			// What the scene keeps hidden until the script shows it.
			foreach (GameObject objeto in objetos.Where (o => Ocultos.Contains (o.name))) {
				objeto.SetActive (false);
			}
			if (nome == "Itens") {
				// Each item's tab, by the button that opens it.
				string[] botoes = tipo.GetMethods ().Select (m => m.Name).Where (n => n.StartsWith ("Item_")).ToArray ();
				GameObject[] itens = Campo<GameObject[]> ("GO_Itens");
				// The i-th Item_ method name goes to the i-th of the 15 entries of GO_Itens, so
				// fewer than 15 such methods throw IndexOutOfRangeException.
				for (int i = 0; i < itens.Length; i++) {
					itens [i].name = botoes [i];
					// Helice is tested first, so a name holding both Helice and Premium still
					// gives tab 2.
					itens [i].AddComponent<Categoria_Item> ().categoria = botoes [i].Contains ("Helice") ? 2 : botoes [i].Contains ("Premium") || botoes [i].Contains ("NoAds") ? 3 : 1;
				}
			}
			if (nome == "Jogo") {
				// Adds components to the objects that Preenche has just made.
				MontaJogo ();
			}
		}

		/// <summary>
		/// GetField with no flags finds only public instance fields; a wrong name gives null and so
		/// a NullReferenceException.
		/// </summary>
		public T Campo<T> (string nome) { return (T)script.GetType ().GetField (nome).GetValue (script); }
		/// <summary>
		/// Throws InvalidOperationException when no object has the name; with duplicates the one
		/// made first wins.
		/// </summary>
		public GameObject Objeto (string nome) { return objetos.First (o => o.name == nome); }
		void Define (string campo, object valor) { script.GetType ().GetField (campo).SetValue (script, valor); }

		GameObject Novo (string nome)
		{
			// Every object is made here, so objetos keeps all of them in the order they were made,
			// which is the order Tela prints.
			GameObject objeto = new GameObject (nome);
			objetos.Add (objeto);
			return objeto;
		}

		// Each public field gets its object, with the component that the field asks for.
		void Preenche (Component componente, string prefixo)
		{
			// The prefix nests names: the barra field of the Carregar on painel_Porcent becomes an
			// object painel_Porcent.barra.
			foreach (FieldInfo campo in componente.GetType ().GetFields (BindingFlags.Public | BindingFlags.Instance)) {
				Type tipo = campo.FieldType;
				// Arrays are always replaced, and their elements are named field plus index, as
				// itens0 to itens11.
				if (tipo.IsArray) {
					int tamanho = campo.Name == "GO_Itens" ? 15 : campo.Name == "itens" ? 12 : campo.Name == "TXT_con_conquista" ? 8 : 5;
					Array lista = Array.CreateInstance (tipo.GetElementType (), tamanho);
					for (int i = 0; i < tamanho; i++) {
						lista.SetValue (Valor (tipo.GetElementType (), prefixo + campo.Name + i), i);
					}
					campo.SetValue (componente, lista);
				} else if (campo.GetValue (componente) == null) {
					// Other fields are filled only while null, so value-type fields and values
					// already set are kept; types Valor does not know stay null.
					campo.SetValue (componente, Valor (tipo, prefixo + campo.Name));
				}
			}
		}

		object Valor (Type tipo, string nome)
		{
			// Sprites and materials are made fresh each time and named after the field, the names
			// Tela prints.
			if (tipo == typeof (Sprite)) {
				return new Sprite { name = nome };
			} else if (tipo == typeof (Material)) {
				return new Material { name = nome };
			} else if (tipo == typeof (GameObject)) {
				// An object of that name is reused, so two fields with one name share one object.
				return objetos.FirstOrDefault (o => o.name == nome) ?? Novo (nome);
			} else if (typeof (Component).IsAssignableFrom (tipo)) {
				Component componente = Novo (nome).AddComponent (tipo);
				// Only the game's own scripts are filled in turn; components of other assemblies
				// keep their fields as they are.
				if (tipo.Assembly == script.GetType ().Assembly) {
					Preenche (componente, nome + ".");
				}
				return componente;
			}
			return null;
		}

		void MontaJogo ()
		{
			// ToList copies the list because Preenche below can add objects to objetos, which
			// would break a live enumeration.
			foreach (GameObject objeto in objetos.ToList ()) {
				if (ComponentesJogo.ContainsKey (objeto.name)) {
					foreach (Type tipo in ComponentesJogo [objeto.name]) {
						Preenche (objeto.AddComponent (tipo), objeto.name + ".");
					}
				}
				// Any object with a Renderer gets a material named after itself, which replaces
				// the one Preenche gave it and is printed in braces by Tela.
				if (objeto.GetComponent<Renderer> () != null) {
					objeto.GetComponent<Renderer> ().material = new Material { name = objeto.name };
				}
			}
			Objeto ("helice").tag = "Helice";
			// Walls at x -10 and 10, ground at y -6.
			Objeto ("paredeE").transform.position = new Vector3 (-10, 0, 0);
			Objeto ("paredeD").transform.position = new Vector3 (10, 0, 0);
			Objeto ("chao").transform.position = new Vector3 (0, -6, 0);
			Define ("pontoMaximo", 0.2f);
			Define ("forcaMaxima", 1f);
			GameObject[] itens = Campo<GameObject[]> ("itens");
			for (int i = 0; i < itens.Length; i++) {
				GameObject item = itens [i];
				// With 12 items, those at 0, 1, 5, 6, 7 and 11 start active.
				item.tag = TagsItens [i % TagsItens.Length];
				item.name = item.tag + i;
				// Item 0 starts at (-6, 20), each next one 1 to the right and 10 higher, and item
				// 11 at (5, 130): all start above the band Quadro counts as visible.
				item.transform.position = new Vector3 (i - 6, 20 + 10 * i, 0);
				item.AddComponent<SpriteRenderer> ().sprite = new Sprite { name = item.tag };
				item.AddComponent<BoxCollider> ();
				Item funcao = item.AddComponent<Item> ();
				funcao.pirocoptero = script.gameObject;
				funcao.GO_pasivo = Novo ("nave" + i);
				funcao.GO_pasivo.SetActive (false);
				funcao.sprite_antiga = item.GetComponent<SpriteRenderer> ().sprite;
				funcao.sprite_transparente = new Sprite { name = "transparente" };
				// Clouds, meteors and satellites come into the game later.
				item.SetActive (i % TagsItens.Length < 2 || item.CompareTag ("Coin"));
			}
			// The first Nuvem_R is item 2; the first Estrela_B2 is item 1.
			Define ("gonuvem", itens.First (o => o.CompareTag ("Nuvem_R")));
			Define ("goestrela2", itens.First (o => o.CompareTag ("Estrela_B2")));
			GameObject[] fundo = Campo<GameObject[]> ("nuvens_fundo");
			for (int i = 0; i < fundo.Length; i++) {
				fundo [i].AddComponent<Renderer> ();
				// The five background clouds sit 33 apart, from y 0 to 132, so only the first
				// starts visible.
				fundo [i].transform.position = new Vector3 (0, 33 * i, 3.44f);
			}
			GameObject[] ceu = Campo<GameObject[]> ("nuvens_estrela_fundo");
			for (int i = 0; i < ceu.Length; i++) {
				ceu [i].AddComponent<SpriteRenderer> ();
				ceu [i].tag = i % 2 == 0 ? "Nuvem_Fundo" : "Estrela_Fundo";
			}
			// Each of these has a Renderer (the items a SpriteRenderer), which the visibility step
			// in Quadro reads.
			moveis.AddRange (itens.Concat (fundo).Concat (new[] { Objeto ("grama") }));
		}

		IEnumerable<MonoBehaviour> Ativos ()
		{
			// ToList takes a snapshot, so a script that makes objects while it is called does not
			// break the loop; objects switched off are skipped.
			return objetos.Where (o => o.activeSelf).SelectMany (o => o.GetComponents<MonoBehaviour> ()).ToList ();
		}

		// Unity logs an exception of a script and goes on.
		void Chama (object alvo, string metodo, params object[] argumentos)
		{
			// A component without the method is passed over silently.
			MethodInfo chamada = alvo.GetType ().GetMethod (metodo, Todos);
			if (chamada == null) {
				return;
			}
			try {
				chamada.Invoke (alvo, argumentos);
			} catch (TargetInvocationException e) {
				// Invoke wraps what the method throws, so the inner exception is logged and the
				// run goes on.
				erros.Add (metodo + ": " + e.InnerException.GetType ().Name + ": " + e.InnerException.Message);
			}
		}

		void EsperaThreads ()
		{
			// A Thread kept in a field, public or private, is waited on for up to ten seconds, so
			// its work is in place before the next frame or screen.
			foreach (FieldInfo campo in script.GetType ().GetFields (Todos).Where (c => c.FieldType == typeof (Thread))) {
				Thread thread = (Thread)campo.GetValue (script);
				if (thread != null) {
					thread.Join (10000);
				}
			}
		}

		void Quadro ()
		{
			// timeScale 0 skips the whole frame: Start, physics, Update and visibility alike.
			if (Time.timeScale == 0) {
				return;
			}
			// Components added or switched on since the last frame get Start before anything else
			// runs.
			foreach (MonoBehaviour componente in Ativos ().Where (c => iniciados.Add (c))) {
				Chama (componente, "Start");
			}
			foreach (MonoBehaviour componente in Ativos ()) {
				Chama (componente, "FixedUpdate");
			}
			// Physics runs between FixedUpdate and Update, one 0.02 s step per frame.
			foreach (Rigidbody corpo in objetos.Select (o => o.GetComponent<Rigidbody> ()).Where (r => r != null)) {
				if (corpo.useGravity) {
					// From rest, one frame takes 0.1962 off velocity.y and so moves the body
					// 0.003924 down.
					corpo.velocity.y -= 9.81f * Time.deltaTime;
				}
				corpo.transform.position = corpo.transform.position + corpo.velocity * Time.deltaTime;
			}
			foreach (MonoBehaviour componente in Ativos ()) {
				Chama (componente, "Update");
			}
			// What is on the screen: the camera sees from y -12 to 12.
			foreach (GameObject movel in moveis) {
				// Visible while active and strictly between y -12 and 12, so an item at y 20 is
				// not.
				movel.GetComponent<Renderer> ().isVisible = movel.activeSelf && Math.Abs (movel.transform.position.y) < 12;
			}
			// Waiting last lets threads started in this frame finish before the next action or
			// screen.
			EsperaThreads ();
		}

		public void Inicia ()
		{
			// Start runs for every active component before the first frame, so the frame's own
			// Start pass finds them already in iniciados.
			foreach (MonoBehaviour componente in Ativos ().Where (c => iniciados.Add (c))) {
				Chama (componente, "Start");
			}
			EsperaThreads ();
			Quadro ();
		}

		// A public method of the script (with an int after a colon), or in Jogo the engine's input.
		public void Acao (string acao)
		{
			// frames:30 gives name frames and value 30; an action without a colon has a null
			// value.
			string nome = acao.Split (':') [0];
			string valor = acao.Contains (":") ? acao.Split (':') [1] : null;
			// frames and swipe run only their own frames and return, while the other actions run
			// one frame at the end.
			if (nome == "frames") {
				for (int i = 0; i < int.Parse (valor); i++) {
					Quadro ();
				}
				return;
			}
			if (nome == "swipe") {
				// A finger moving across the lower screen for a second.
				Input.touches = new[] { new Touch { phase = TouchPhase.Moved, position = new Vector2 (360, 100), deltaPosition = new Vector2 (100, 0) } };
				// 50 frames of 0.02 s make the second; then the finger is lifted.
				for (int i = 0; i < 50; i++) {
					Quadro ();
				}
				Input.touches = new Touch[0];
				return;
			}
			if (nome == "touch") {
				// In integer arithmetic on the 720-wide screen, left gives x 180 and any other
				// value 540.
				float x = valor == "left" ? Screen.currentResolution.width / 4 : Screen.currentResolution.width * 3 / 4;
				// The touch stays held through later frames until another touch action changes it.
				Input.touches = valor == "none" ? new Touch[0] : new[] { new Touch { phase = TouchPhase.Stationary, position = new Vector2 (x, 600) } };
			} else if (nome == "tilt") {
				// Parsed with the invariant culture, so tilt:-0.5 reads the same whatever the
				// machine's locale.
				Input.acceleration = new Vector3 (float.Parse (valor, CultureInfo.InvariantCulture), 0, 0);
			} else if (nome == "hit") {
				// Only an active item with that tag counts, the first in itens order.
				GameObject item = Campo<GameObject[]> ("itens").FirstOrDefault (o => o.activeSelf && o.CompareTag (valor));
				if (item == null) {
					erros.Add ("hit: no " + valor + " in the game");
				} else {
					// Passes the helice object's collider, as a collision with it would.
					Chama (item.GetComponent<Item> (), "OnTriggerEnter", Objeto ("helice").GetComponent<Collider> ());
				}
			} else {
				// Any other name is a method of the script, and a value after the colon must be an
				// integer, or int.Parse throws.
				Chama (script, nome, valor == null ? new object[0] : new object[] { int.Parse (valor) });
			}
			EsperaThreads ();
			Quadro ();
		}

		// Texts, panels and markers, sprites, colours, sounds, positions and the scene asked for.
		public string Tela ()
		{
			StringBuilder tela = new StringBuilder ();
			// The rest print in the order they were made.
			foreach (GameObject objeto in objetos.Except (moveis)) {
				List<string> partes = new List<string> ();
				if (!objeto.activeSelf) {
					partes.Add ("off");
				}
				foreach (Component componente in objeto.GetComponents<Component> ()) {
					// Empty texts add nothing.
					if (componente is Text && ((Text)componente).text != "") {
						partes.Add ("\"" + ((Text)componente).text + "\"");
					} else if (componente is Image) {
						Image imagem = (Image)componente;
						// A sprite icone, colour (0, 255, 0, 255) and fill 0.5 print as [icone]
						// #00FF00FF fill 0.50.
						partes.Add (((imagem.sprite == null ? "" : "[" + imagem.sprite.name + "] ") + Cor (imagem.color) + (imagem.fillAmount < 1 ? " fill " + imagem.fillAmount.ToString ("0.00") : "")).Trim ());
					} else if (componente is Renderer && ((Renderer)componente).material != null) {
						Material material = ((Renderer)componente).material;
						// The offset shows only when it is not 0, with four decimals.
						partes.Add ("{" + material.name + "}" + (material.mainTextureOffset.y != 0 ? " offset " + material.mainTextureOffset.y.ToString ("0.0000") : ""));
					} else if (componente is Rigidbody) {
						partes.Add ("at " + objeto.transform.position.x.ToString ("0.00") + ", " + objeto.transform.position.y.ToString ("0.00"));
					} else if ((componente as AudioSource)?.isPlaying == true || (componente as ParticleSystem)?.isPlaying == true) {
						partes.Add ("playing");
					}
					// Checked for every component, outside the chain above.
					if ((componente as Behaviour)?.enabled == false) {
						partes.Add ("disabled");
					}
				}
				// An Image with no sprite, a colour Cor leaves out and a full fill gives an empty
				// part.
				partes.RemoveAll (p => p == "");
				// A panel, a marker or an item of the store shows whether it is on.
				if (partes.Count > 0 || objeto != script.gameObject && objeto.GetComponents<Component> ().All (c => c is Transform || c.GetType ().Assembly == script.GetType ().Assembly)) {
					tela.AppendLine (objeto.name + ": " + (partes.Count > 0 ? string.Join (" ", partes) : "on"));
				}
			}
			if (SceneManager.requestedScene != null) {
				tela.AppendLine ("scene asked for: " + SceneManager.requestedScene);
			}
			foreach (string erro in erros) {
				tela.AppendLine ("logged: " + erro);
			}
			erros.Clear ();
			// A sound effect is heard once.
			foreach (AudioSource som in objetos.Where (o => o.name.StartsWith ("efeito.")).Select (o => o.GetComponent<AudioSource> ())) {
				// Sound objects whose names start with efeito. are stopped after printing, so a
				// sound that played shows as playing in one screen only.
				som.Stop ();
			}
			return tela.ToString ();
		}

		static string Cor (Color32 cor)
		{
			// Red, green, blue and alpha as hex, empty when red and alpha are both 0, as in the
			// default Color32.
			return cor.a == 0 && cor.r == 0 ? "" : "#" + cor.r.ToString ("X2") + cor.g.ToString ("X2") + cor.b.ToString ("X2") + cor.a.ToString ("X2");
		}
	}
}
