/*
 * Turns on the guerrillas object once, when something on layer 11 enters this trigger.
 */
using UnityEngine;

public class Ambush : MonoBehaviour {

	public GameObject guerrillas;

	public void OnTriggerEnter(Collider other){
		if(other.gameObject.layer == 11){
			guerrillas.SetActive(true);
			gameObject.SetActive(false);
		}
	}
}
