/*
 * Profile for a weapon arm that deals dph sharp damage. Incoming damage is logged and then scored
 * as reptile.
 */
using UnityEngine;

public class NatureOfDraconianClaw : Nature {
	
	public override float ProcessDamage(Damage incoming){
		Debug.Log ("Draconian weapon arms should not be processing incoming damage");
		return incoming.asReptile ();
	}
	
	public override Damage myDamage(){
		return new Damage (dph, Damage.sharp);
	}
}
