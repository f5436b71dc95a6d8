/*
 * Passes every OnTriggerStay on this object to the assigned Prayer's AcceptOnTriggerStay.
 */
using UnityEngine;

public class CollisionForwarding : MonoBehaviour {

	public Prayer forwardingAddress;

	void OnTriggerStay (Collider other) {
		forwardingAddress.AcceptOnTriggerStay (other);
	}
}
