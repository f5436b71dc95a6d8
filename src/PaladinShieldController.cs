/*
 * A blunt weapon dealing 1 damage that ignores all trigger contacts with layer 10 colliders.
 */
using UnityEngine;
using Assets;

public class PaladinShieldController : WeaponController {
	// Use this for initialization
    void Start ()
    {
        damage = new Damage(1f, Damage.blunt);
	}

    public override void OnTriggerEnter(Collider other) {
        if (other.gameObject.layer != 10)
            base.OnTriggerEnter(other);
    }

    public void Swing(Vector3 newOrientation) {

    }
}
