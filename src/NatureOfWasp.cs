/*
 * Takes damage as an insect and deals dph loud damage.
 */
using UnityEngine;

public class NatureOfWasp : Nature {
	
	public override float ProcessDamage(Damage incoming){
		return incoming.asInsect ();
	}
	
	public override Damage myDamage(){
		return new Damage (dph, Damage.loud);
	}
}
