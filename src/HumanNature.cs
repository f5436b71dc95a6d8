/*
 * Takes incoming damage as a living creature, where holy damage subtracts.
 */
using UnityEngine;

public class HumanNature : Nature {

	public override float ProcessDamage(Damage incoming){
		return incoming.asLiving ();
	}

}
