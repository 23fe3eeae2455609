/*
 * Reacts to a collider tagged Helice by passing either this object or GO_ativo, when it is set, to
 * the Script_Game found on pirocoptero in Start. AtivaHospedeiro shows GO_pasivo while disabling
 * this object's box colliders and showing sprite_transparente, and DesativaHospedeiro reverses
 * both. Start also picks a random side for lado.
 */
using UnityEngine;


public class Item : MonoBehaviour {

	public	GameObject pirocoptero;
	public GameObject GO_ativo;
	public GameObject GO_pasivo;

	public bool movimento;
	public int lado;
	public float velocidade = 0;
	public float quedaObjeto;

	public Sprite sprite_antiga;
	public Sprite sprite_transparente;

	private Script_Game Function;

	void Start () {
		// Random.Range with ints excludes the maximum, so values run from -10 to 9 and only 1
		// through 9 pass: lado is 1 with chance 9/20, otherwise -1.
		if(Random.Range(-10,10) > 0){
			lado = 1;
		}else{
			lado = -1;
		}
		movimento = false;
		velocidade = 0;
		Function = pirocoptero.GetComponent<Script_Game>();
		quedaObjeto = 0.2f;
	}

	void OnTriggerEnter(Collider other){
		if(other.gameObject.CompareTag("Helice")){
			if(GO_ativo == null){
				Function.AtivaItem(this.gameObject);
			}else{
				Function.AtivaItem(GO_ativo);
			}
		}
	}

	//-- ativa o objeto hospedeiro
	public void AtivaHospedeiro(){
		GO_pasivo.SetActive (true);
		BoxCollider[] colliderA = this.gameObject.GetComponents<BoxCollider>();
		SpriteRenderer renderA = this.gameObject.GetComponent<SpriteRenderer>();
		foreach(BoxCollider Collidertmp in colliderA){
			Collidertmp.enabled =false;
		}
		renderA.sprite = sprite_transparente;
	}

	//-- desativa o objeto hospedeiro
	public void DesativaHospedeiro(){
		GO_pasivo.SetActive (false);
		BoxCollider[] colliderA = this.gameObject.GetComponents<BoxCollider>();
		SpriteRenderer renderA = this.gameObject.GetComponent<SpriteRenderer>();
		foreach(BoxCollider Collidertmp in colliderA){
			Collidertmp.enabled = true;
		}
		renderA.sprite = sprite_antiga;
	}
}
