/*
 * A DenizenWeapon whose damage is sharp, of amount dph, set at Start.
 */
using UnityEngine;

public class Teeth : DenizenWeapon {
	// Use this for initialization
	void Start () {
		damage = new Damage (dph, Damage.sharp);
	}
}
