/*
 * Takes damage as a plant and deals dph poison damage.
 */
using UnityEngine;

public class NatureOfPoisonFlower : Nature {
	
	public override float ProcessDamage(Damage incoming){
		return incoming.asPlant ();
	}
	
	public override Damage myDamage(){
		return new Damage (dph, Damage.poison);
	}
}
