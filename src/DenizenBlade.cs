/*
 * Sets its damage field to dph sharp at start and provides a container for a sword arm to rotate.
 */
using UnityEngine;

public class DenizenBlade : DenizenWeapon {
	public GameObject myContainer;

	// Use this for initialization
	void Start () {
		damage = new Damage (dph, Damage.sharp);
	}

	// Update is called once per frame
	void Update () {

	}
}
