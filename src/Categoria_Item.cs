using UnityEngine;

// Aba da loja a que o item pertence: 1 melhorias, 2 cores, 3 premium
public class Categoria_Item : MonoBehaviour {
	public int categoria;
}
