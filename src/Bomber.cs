/*
 * Creature that destroys itself by exploding. Once it is attacking and within fuseRadius of its
 * target, it drains its own HP every frame. When HP reaches zero, KillMe pushes and damages
 * everything in range.
 */
using UnityEngine;

public class Bomber : Denizen {
	public float fuseRadius;
	public float fuseRate;
	public float explosionRadius;
	public LayerMask explodeAgainst;
	public float explosionForce;

	private bool fusing;

	public override void Update () {
		base.Update ();
		if (!fusing && attacking && currentTarget) {
			// Squared distances are compared, so no square root is needed. With fuseRadius 3, the
			// fuse lights inside 3 units.
			if ((currentTarget.position - transform.position).sqrMagnitude < fuseRadius * fuseRadius) {
				fusing = true;
			}
		}
		if (fusing) {
			// The drain is painless, so it never raises aggro. fusing is never cleared, so the
			// drain runs until death.
			HitMe (fuseRate * Time.deltaTime, true);
		}
	}

	public override void KillMe () {
		Collider[] objectsInBlast = Physics.OverlapSphere(
			transform.position,
			explosionRadius,
			explodeAgainst,
			QueryTriggerInteraction.Ignore);

		foreach (Collider c in objectsInBlast) {
			if (c.attachedRigidbody != null) {
				c.attachedRigidbody.AddForce (explosionForce * (c.attachedRigidbody.transform.position - this.transform.position).normalized, ForceMode.Impulse);
			}

			Assets.SlashObject slashable = c.gameObject.GetComponent<Assets.SlashObject> ();
			if (slashable != null) {
				// Each slashable in the blast takes this bomber's own Nature damage.
				slashable.ApplyDamage (myNature.myDamage ());
			}
		}
		base.KillMe ();
	}
}
