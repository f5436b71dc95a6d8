/*
 * Only has empty Start and LateUpdate methods.
 */
using UnityEngine;

public class DebugHUD : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void LateUpdate () {
	
	}
}
