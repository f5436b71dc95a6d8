/*
 * Takes damage as a living creature and deals dph pointy damage.
 */
using UnityEngine;

public class NatureOfWolf : Nature {
	
	public override float ProcessDamage(Damage incoming){
		return incoming.asLiving ();
	}
	
	public override Damage myDamage(){
		return new Damage (dph, Damage.pointy);
	}
}
