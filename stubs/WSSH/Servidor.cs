// Plain stand-in for the game's web server (WSSH/index.php), on 127.0.0.1: it answers the
// twelve functions that the scripts call through WS/WSSH.cs, keeping each user's coins, items and
// achievements in memory while it runs. Parameters arrive and values go out through Criptografia.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using EncodeDecode;

namespace ServidorWSSH
{
	public class Item
	{
		public int qtd, ativo, consumivel, preco;
	}
	public class Conquista
	{
		public int moeda, conquistado;
	}
	public class Jogador
	{
		public int moeda = 1000;
		// 2 More Speed, 3 Armor, 4 Divine Shield, 5 Advance and 9 Revive are spent in a game.
		public Dictionary<int, Item> itens = Enumerable.Range (1, 10).ToDictionary (i => i, i => new Item {
			consumivel = new[] { 2, 3, 4, 5, 9 }.Contains (i) ? 1 : 0,
			preco = i == 10 ? 5000 : new[] { 1, 6, 7, 8 }.Contains (i) ? 300 : 50 });
		public Dictionary<int, Conquista> conquistas = Enumerable.Range (1, 8).ToDictionary (c => c, c => new Conquista { moeda = 10 * c });
		// inicio, fim and ponto of each game logged
		public List<string[]> jogos = new List<string[]> ();
	}

	public class Servidor
	{
		HttpListener ouvinte = new HttpListener ();
		Criptografia crip = new Criptografia ();
		public Dictionary<string, Jogador> jogadores = new Dictionary<string, Jogador> ();
		public string endereco;

		public static void Main (string[] args)
		{
			Servidor servidor = new Servidor (args.Length > 0 ? int.Parse (args [0]) : 5080);
			servidor.Inicia ();
			Console.WriteLine ("WSSH stand-in: WSSH_URL='" + servidor.endereco + "'");
			Thread.Sleep (Timeout.Infinite);
		}

		public Servidor (int porta)
		{
			endereco = "http://127.0.0.1:" + porta + "/WSSH/index.php?";
			ouvinte.Prefixes.Add ("http://127.0.0.1:" + porta + "/WSSH/");
		}

		public void Inicia ()
		{
			ouvinte.Start ();
			new Thread (Atende) { IsBackground = true }.Start ();
		}

		public Jogador Jogador (string user)
		{
			if (!jogadores.ContainsKey (user)) {
				jogadores [user] = new Jogador ();
			}
			return jogadores [user];
		}

		void Atende ()
		{
			while (true) {
				HttpListenerContext contexto = ouvinte.GetContext ();
				string resposta;
				try {
					resposta = Responde (Parametros (contexto.Request.RawUrl));
				} catch (Exception e) {
					Console.WriteLine ("error: " + e.Message);
					contexto.Response.StatusCode = 500;
					resposta = "";
				}
				byte[] dados = Encoding.UTF8.GetBytes (resposta);
				contexto.Response.ContentType = "text/xml; charset=utf-8";
				contexto.Response.OutputStream.Write (dados, 0, dados.Length);
				contexto.Response.Close ();
			}
		}

		// Values are taken raw (a '+' of Base64 stays '+'); logjogo's dates come plain.
		Dictionary<string, string> Parametros (string url)
		{
			Dictionary<string, string> parametros = new Dictionary<string, string> ();
			foreach (string par in url.Substring (url.IndexOf ('?') + 1).Split ('&')) {
				int igual = par.IndexOf ('=');
				string nome = par.Substring (0, igual), valor = par.Substring (igual + 1);
				parametros [nome] = nome == "inicio" || nome == "fim" ? Uri.UnescapeDataString (valor) : crip.Descriptar (valor);
			}
			return parametros;
		}

		string Valor (string tag, object valor)
		{
			return "<" + tag + ">" + crip.Encriptar (valor.ToString ()) + "</" + tag + ">";
		}

		string Responde (Dictionary<string, string> p)
		{
			string funcao = p ["funcao"];
			Console.WriteLine (funcao + (p.ContainsKey ("user") ? " user=" + p ["user"] : ""));
			if (funcao == "DataTime") {
				return "<Data>" + Valor ("datatime", DateTime.Now.ToString ("yyyy-MM-dd HH:mm:ss")) + "</Data>";
			}
			Jogador jogador = Jogador (p ["user"]);
			Item item = p.ContainsKey ("item") ? jogador.itens [int.Parse (p ["item"])] : null;
			int resultado = 0;
			switch (funcao) {
			case "consultaMoeda":
				return "<Moeda>" + Valor ("qtd", jogador.moeda) + "</Moeda>";
			case "consultaItemStatus":
				return "<Itens>" + string.Concat (jogador.itens.Select (i => "<item" + i.Key + ">" + Valor ("ativo", i.Value.ativo) +
					Valor ("qtd", i.Value.qtd) + Valor ("consumivel", i.Value.consumivel) + "</item" + i.Key + ">")) + "</Itens>";
			case "consultaItem":
				return "<item>" + Valor ("resultado", 0) + Valor ("preco", item.preco) + Valor ("qtd", item.qtd) +
					Valor ("ativo", item.ativo) + Valor ("consumivel", item.consumivel) + "</item>";
			case "CompraItem":
				int qtd = int.Parse (p ["qtd"]);
				if (item.preco * qtd > jogador.moeda) {
					resultado = -2;
				} else {
					jogador.moeda -= item.preco * qtd;
					item.qtd += qtd;
				}
				break;
			case "ativaItem":
				resultado = item.qtd > 0 ? 1 : 0;
				if (item.qtd > 0) {
					item.ativo = int.Parse (p ["ativa"]);
				}
				break;
			case "CompraItemPremium":
				item.qtd += int.Parse (p ["qtd"]);
				break;
			case "desativaItem":
				foreach (Item gasto in jogador.itens.Values.Where (i => i.consumivel == 1 && i.ativo == 1)) {
					gasto.qtd = Math.Max (gasto.qtd - 1, 0);
					gasto.ativo = 0;
				}
				break;
			case "ConsultaConquista":
				return "<Conquistas>" + string.Concat (jogador.conquistas.Select (c => "<Conquista" + c.Key + ">" + Valor ("moeda", c.Value.moeda) +
					Valor ("conquistado", c.Value.conquistado) + "</Conquista" + c.Key + ">")) + "</Conquistas>";
			case "ConquistaHabilitada":
				Conquista conquista = jogador.conquistas [int.Parse (p ["Conquista"])];
				if (conquista.conquistado == 0) {
					conquista.conquistado = 1;
					jogador.moeda += conquista.moeda;
				}
				break;
			case "logjogo":
				jogador.jogos.Add (new[] { p ["inicio"], p ["fim"], p ["ponto"] });
				break;
			case "AdMoeda":
				jogador.moeda += int.Parse (p ["CIK"]);
				break;
			default:
				resultado = -1;
				break;
			}
			return "<Retorno>" + Valor ("resultado", resultado) + "</Retorno>";
		}
	}
}
