/*
 * Sets this denizen weapon's damage to blunt damage of size dph at start.
 */
using UnityEngine;

public class Forehead : DenizenWeapon {

	// Use this for initialization
	void Start () {
		damage = new Damage(dph, Damage.blunt);
	}
}
