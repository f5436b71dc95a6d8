/*
 * Takes damage as a greenskin, where every type counts, and deals dph sharp damage.
 */
using UnityEngine;

public class NatureOfOrc : Nature {

	public override float ProcessDamage(Damage incoming){
		return incoming.asGreenskin ();
	}
	
	public override Damage myDamage(){
		return new Damage (dph, Damage.sharp);
	}
}
