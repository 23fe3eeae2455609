using System;
using System.Net;
using System.Net.Sockets;
using Exemplo;
using ServidorWSSH;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// The scenes share the engine's statics and the server's address: one test at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

public static class Ambiente
{
	static Servidor servidor;

	// A new player on the server stand-in, started in this process, and empty PlayerPrefs.
	public static Jogador NovoJogador (string idioma = "EN")
	{
		if (servidor == null) {
			TcpListener livre = new TcpListener (IPAddress.Loopback, 0);
			livre.Start ();
			int porta = ((IPEndPoint)livre.LocalEndpoint).Port;
			livre.Stop ();
			servidor = new Servidor (porta);
			servidor.Inicia ();
		}
		Environment.SetEnvironmentVariable ("WSSH_URL", servidor.endereco);
		UnityPurchasing.paid = false;
		PlayerPrefs.DeleteAll ();
		PlayerPrefs.SetString ("LNG", idioma);
		string user = Guid.NewGuid ().ToString ("N");
		PlayerPrefs.SetString ("user", user);
		return servidor.Jogador (user);
	}

	public static Cena Abre (string nome, params string[] acoes)
	{
		Cena cena = new Cena (nome);
		cena.Inicia ();
		foreach (string acao in acoes) {
			cena.Acao (acao);
		}
		return cena;
	}

	public static string Texto (this Cena cena, string nome) { return cena.Objeto (nome).GetComponent<UnityEngine.UI.Text> ().text; }
	public static bool Ativo (this Cena cena, string nome) { return cena.Objeto (nome).activeSelf; }
	// A value that the script keeps to itself.
	public static object Privado (this Cena cena, string nome)
	{
		return cena.script.GetType ().GetField (nome, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue (cena.script);
	}
}
