/*
 * Logs the name of any object that enters its trigger.
 */
using UnityEngine;

public class TestBarrier : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider other) {
		Debug.Log ("Test barrier triggered by "+other.gameObject.name);
	}
}
