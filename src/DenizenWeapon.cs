/*
 * On trigger contact, an object on a layer in lm is pushed along the weapon's up axis and the
 * owner gets the opposite push. Any SlashObject takes this weapon's Nature damage, and either case
 * tells the arm that a smash happened.
 */
using UnityEngine;

public class DenizenWeapon : MonoBehaviour {
	public Nature myNature;

	public DenizenArm arm;
	public Damage damage;
	public float dph;
	public float repulsion;
	public LayerMask lm;
	
	public virtual void OnTriggerEnter(Collider other){
		bool claimed = false;
		Vector3 repulsorGlobal = transform.up.normalized * repulsion;
		// Checks whether the other object's layer bit is set in the mask.
		if((1 << other.gameObject.layer & lm) != 0){
			if(other.attachedRigidbody != null){
				other.attachedRigidbody.AddForce(repulsorGlobal, ForceMode.Impulse);
			}
			// An equal and opposite impulse pushes the owner back.
			arm.myMe.GetComponent<Rigidbody>().AddForce(-repulsorGlobal, ForceMode.Impulse);
			claimed = true;
		}
		Assets.SlashObject slashable = other.gameObject.GetComponent<Assets.SlashObject> ();
		if (slashable != null) {
			// The damage comes from myNature, not from the damage field.
			Damage passedDamage = myNature.myDamage();
			slashable.ApplyDamage(passedDamage);
			claimed = true;
		}
		if (claimed) {
			arm.truSmash();
		}
	}
}
