/*
 * Takes damage as a living creature and deals dph sharp damage.
 */
using UnityEngine;

public class NatureOfBear : Nature {

	public override float ProcessDamage(Damage incoming){
		return incoming.asLiving ();
	}
	
	public override Damage myDamage(){
		return new Damage (dph, Damage.sharp );
	}
}
