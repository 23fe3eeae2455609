/*
 * Empty component: Start and Update do nothing.
 */
using UnityEngine;

public class Script_Controle : MonoBehaviour {	
	void Start () {
	}
	

	void Update () {
		
	}
}
