// dotnet run --project example -- SCENE [ACTION ...]
using System;
using System.Linq;

namespace Exemplo
{
	public static class Program
	{
		public static void Main (string[] args)
		{
			// One Cena keeps its state from action to action; each screen prints under a line of
			// == and the scene or action.
			Cena cena = new Cena (args [0]);
			cena.Inicia ();
			Console.WriteLine ("== " + args [0]);
			Console.Write (cena.Tela ());
			foreach (string acao in args.Skip (1)) {
				cena.Acao (acao);
				Console.WriteLine ("== " + acao);
				Console.Write (cena.Tela ());
			}
		}
	}
}
