/*
 * Tests of the Conquista scene. They check that each achievement shows either its reward or an
 * earned mark, based on the server's data, that a server failure shows the error panel, and that
 * both the error and back buttons lead to Menu.
 */
using System;
using UnityEngine.SceneManagement;
using Xunit;

public class ConquistaTest
{
	[Fact]
	public void MostraRecompensaOuConquistado ()
	{
		ServidorWSSH.Jogador jogador = Ambiente.NovoJogador ();
		// Achievement 3 is marked as earned on the server before the scene opens. Its row shows
		// the earned mark, and the others show their reward, 10 × index coins.
		jogador.conquistas [3].conquistado = 1;
		Exemplo.Cena cena = Ambiente.Abre ("Conquista");
		Assert.Equal ("ACHIEVEMENTS", cena.Texto ("txt_conquista"));
		Assert.Equal ("Acquired", cena.Texto ("TXT_con_conquista0"));
		Assert.Equal ("+ 10", cena.Texto ("TXT_moe_conquista_1"));
		Assert.True (cena.Ativo ("GO_moe_conquista_1"));
		Assert.False (cena.Ativo ("GO_con_conquista_1"));
		Assert.True (cena.Ativo ("GO_con_conquista_3"));
		Assert.False (cena.Ativo ("GO_moe_conquista_3"));
		Assert.False (cena.Ativo ("painel_Alerta"));
	}

	[Fact]
	public void SemServidorMostraErro_ErroOKVaiAoMenu ()
	{
		Ambiente.NovoJogador ();
		// Nothing listens on port 1 of the loopback, so the query fails and the error panel shows
		// instead of the loading one.
		Environment.SetEnvironmentVariable ("WSSH_URL", "http://127.0.0.1:1/WSSH/index.php?");
		Exemplo.Cena cena = Ambiente.Abre ("Conquista");
		Assert.True (cena.Ativo ("painel_Erro"));
		Assert.False (cena.Ativo ("painel_Carregar"));
		cena.Acao ("ErroOK");
		Assert.Equal ("Menu", SceneManager.requestedScene);
	}

	[Fact]
	public void VoltaAoMenu ()
	{
		Ambiente.NovoJogador ();
		Ambiente.Abre ("Conquista", "VoltaMenu");
		Assert.Equal ("Menu", SceneManager.requestedScene);
	}
}
