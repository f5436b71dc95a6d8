/*
 * Takes damage as a reptile and deals dph hot damage.
 */
using UnityEngine;

public class NatureOfDraconian : Nature {
	
	public override float ProcessDamage(Damage incoming){
		return incoming.asReptile ();
	}
	
	public override Damage myDamage(){
		return new Damage (dph, Damage.hot);
	}
}
