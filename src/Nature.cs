/*
 * Base damage profile: takes no damage and deals dph with no type bits. Subclasses override both
 * methods.
 */
using UnityEngine;

public class Nature : MonoBehaviour {

	public float dph;

	public virtual float ProcessDamage(Damage incoming){
		return 0.0f;
	}

	public virtual Damage myDamage(){
		return new Damage (dph, 0);
	}
}
