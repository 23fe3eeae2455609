/*
 * Registers six products with Unity's store, one non-consumable and five consumables, and keeps
 * the controller that OnInitialized hands back. The Compra_ and Preco_ methods pass through to
 * that controller; until it arrives they do nothing or give an empty price. When the store reports
 * a purchase, ProcessPurchase maps the product to an item number and quantity, and Entrega sends
 * them to the server with each value encrypted. The purchase is completed only when a server call
 * returns.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using EncodeDecode;
using WS;

// Cliente da loja de compras dentro do aplicativo.
// Uma compra confirmada pela loja é entregue pelo servidor (CompraItemPremium).
public class Purchaser : IStoreListener
{
	Criptografia crip = new Criptografia ();
	WSSH ws = new WSSH ();
	/// <summary>
	/// Null until OnInitialized; Compra and Preco check it.
	/// </summary>
	IStoreController loja;

	const string ProdutoNoADS = "produto_noads";
	const string ProdutoMaisVelocidade_x10 = "produto_maisvelocidade_x10";
	const string ProdutoMenosPerda_x10 = "produto_menosperda_x10";
	const string ProdutoProtecao_x10 = "produto_protecao_x10";
	const string ProdutoStart800_x10 = "produto_start800_x10";
	const string ProdutoRevive_x10 = "produto_revive_x10";

	public void Start ()
	{
		ConfigurationBuilder builder = ConfigurationBuilder.Instance (StandardPurchasingModule.Instance ());
		builder.AddProduct (ProdutoNoADS, ProductType.NonConsumable);
		builder.AddProduct (ProdutoMaisVelocidade_x10, ProductType.Consumable);
		builder.AddProduct (ProdutoMenosPerda_x10, ProductType.Consumable);
		builder.AddProduct (ProdutoProtecao_x10, ProductType.Consumable);
		builder.AddProduct (ProdutoStart800_x10, ProductType.Consumable);
		builder.AddProduct (ProdutoRevive_x10, ProductType.Consumable);
		UnityPurchasing.Initialize (this, builder);
	}

	public void Compra_ProdutoNoADS () { Compra (ProdutoNoADS); }
	public void Compra_ProdutoMaisVelocidade_x10 () { Compra (ProdutoMaisVelocidade_x10); }
	public void Compra_ProdutoMenosPerda_x10 () { Compra (ProdutoMenosPerda_x10); }
	public void Compra_ProdutoProtecao_x10 () { Compra (ProdutoProtecao_x10); }
	public void Compra_ProdutoStart800_x10 () { Compra (ProdutoStart800_x10); }
	public void Compra_ProdutoRevive_x10 () { Compra (ProdutoRevive_x10); }

	public string Preco_ProdutoNoADS () { return Preco (ProdutoNoADS); }
	public string Preco_ProdutoMaisVelocidade_x10 () { return Preco (ProdutoMaisVelocidade_x10); }
	public string Preco_ProdutoMenosPerda_x10 () { return Preco (ProdutoMenosPerda_x10); }
	public string Preco_ProdutoProtecao_x10 () { return Preco (ProdutoProtecao_x10); }
	public string Preco_ProdutoStart800_x10 () { return Preco (ProdutoStart800_x10); }
	public string Preco_ProdutoRevive_x10 () { return Preco (ProdutoRevive_x10); }

	void Compra (string produto)
	{
		if (loja != null) {
			loja.InitiatePurchase (loja.products.WithID (produto));
		}
	}

	string Preco (string produto)
	{
		// Before the store is ready the price is an empty string.
		return loja == null ? string.Empty : loja.products.WithID (produto).metadata.localizedPriceString;
	}

	public void OnInitialized (IStoreController controller, IExtensionProvider extensions)
	{
		loja = controller;
	}

	public void OnInitializeFailed (InitializationFailureReason error)
	{
		Debug.Log ("OnInitializeFailed: " + error);
	}

	public void OnPurchaseFailed (Product product, PurchaseFailureReason failureReason)
	{
		Debug.Log ("OnPurchaseFailed: " + product.definition.id + " " + failureReason);
	}

	public PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs args)
	{
		string produto = args.purchasedProduct.definition.id;
		// An id not listed below stays false and goes back as Pending.
		bool entregue = false;
		// NoADS is item 10 once; the five packs are items 2, 3, 4, 5 and 9, ten of each.
		if (produto == ProdutoNoADS) {
			entregue = Entrega (10, 1);
		} else if (produto == ProdutoMaisVelocidade_x10) {
			entregue = Entrega (2, 10);
		} else if (produto == ProdutoMenosPerda_x10) {
			entregue = Entrega (3, 10);
		} else if (produto == ProdutoProtecao_x10) {
			entregue = Entrega (4, 10);
		} else if (produto == ProdutoStart800_x10) {
			entregue = Entrega (5, 10);
		} else if (produto == ProdutoRevive_x10) {
			entregue = Entrega (9, 10);
		}
		// Sem resposta do servidor a loja guarda a compra e a entrega de novo depois
		return entregue ? PurchaseProcessingResult.Complete : PurchaseProcessingResult.Pending;
	}

	bool Entrega (int item, int qtd)
	{
		int errou = 0;
		// Up to three tries, and an exception from the call or from Encriptar costs one: two
		// failures and then a return still deliver, while three failures give false.
		while (errou != 3) {
			try {
				errou = errou + 1;
				// Parameter names go plain and each value is encrypted on its own; the reply is
				// not read, so any call that returns counts as delivered.
				ws.consulta ("funcao=" + crip.Encriptar ("CompraItemPremium") +
				"&user=" + crip.Encriptar (PlayerPrefs.GetString ("user")) +
				"&jogo=" + crip.Encriptar ("1") +
				"&item=" + crip.Encriptar (item.ToString ()) +
				"&qtd=" + crip.Encriptar (qtd.ToString ()));
				return true;
			} catch {
			}
		}
		return false;
	}
}
