using System;
using System.Security.Cryptography;
using System.Text;

namespace EncodeDecode
{
	// Codificação dos parâmetros e respostas trocados com o servidor (WSSH):
	// AES com a chave fixa do jogo, em texto Base64.
	public class Criptografia
	{
		byte[] chave = Encoding.UTF8.GetBytes ("WSSH-Jogo1-Chave-Fixa-do-Jogo!!!");
		byte[] vetor = Encoding.UTF8.GetBytes ("WSSH-Vetor-Fixo!");

		public string Encriptar (string texto)
		{
			using (Aes aes = Aes.Create ()) {
				byte[] dados = Encoding.UTF8.GetBytes (texto);
				return Convert.ToBase64String (aes.CreateEncryptor (chave, vetor).TransformFinalBlock (dados, 0, dados.Length));
			}
		}

		public string Descriptar (string texto)
		{
			using (Aes aes = Aes.Create ()) {
				byte[] dados = Convert.FromBase64String (texto);
				return Encoding.UTF8.GetString (aes.CreateDecryptor (chave, vetor).TransformFinalBlock (dados, 0, dados.Length));
			}
		}
	}
}
