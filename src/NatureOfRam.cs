/*
 * Takes damage as a living creature and deals dph blunt damage.
 */
using UnityEngine;

public class NatureOfRam : Nature {
	
	public override float ProcessDamage(Damage incoming){
		return incoming.asLiving ();
	}
	
	public override Damage myDamage(){
		return new Damage (dph, Damage.blunt);
	}
}
