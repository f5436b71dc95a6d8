/*
 * Keeps a list of trigger colliders that overlap this one, and Traction scores how well any of
 * them could be pushed off in a given direction, keeping the best.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class GripController : MonoBehaviour {
	List<Collider> myOthers = new List<Collider>();
	public float myRadius;


	// Use this for initialization
	void Start () {
		
	}
	
	void LateUpdate () {
	}

	void OnTriggerEnter(Collider other) {
		// A collider that enters twice is listed twice; each exit removes one copy.
		myOthers.Add(other);
	}

	void OnTriggerExit(Collider other) {
		myOthers.Remove(other);
	}

	public int CountMyOthers() {
		return myOthers.Count;
	}

	public float Traction(Vector3 pushoff, out Collider steppingStone) //best alignment of a colliding object's normal to the mover's movement direction
	{
		steppingStone = null;
		float alignment = 0;
		// Colliders destroyed or deactivated inside the trigger send no exit, so drop them first.
		myOthers.RemoveAll(other => !other || !other.gameObject.activeInHierarchy);
		foreach (Collider other in myOthers) {
			float temp = 0;
			if (other.CompareTag ("Planar")) {
				Vector3 normalish = other.gameObject.transform.up;
				temp = Vector3.Dot (normalish.normalized, pushoff.normalized);
			} else {
				temp = Vector3.Dot((transform.position - other.gameObject.transform.position).normalized, pushoff.normalized);
			}
			// The strict comparison from 0 means only positive alignment counts; when nothing
			// faces the push, Traction returns 0 and a null collider.
			if (temp > alignment) {
				alignment = temp;
				steppingStone = other;
			}

		}
		return alignment;
	}
}
