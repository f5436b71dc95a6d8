/*
 * Links a limb to its owning Denizen; truSmash passes the hit notice on to that creature.
 */
using UnityEngine;

public class DenizenArm : MonoBehaviour {

	public Denizen myMe;
	private Rigidbody rb;

	// Use this for initialization
	public virtual void Start () {
		rb = GetComponent<Rigidbody> ();
	}

	public virtual void truSmash(){
		myMe.truSmash();
	}
}
