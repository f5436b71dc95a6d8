/*
 * While praying, scales down the velocity of rigidbodies in its trigger. The drag rises from zero
 * toward dragFactor as 1 - e^(-rampUp·t), where t is the time since continuousSince.
 */
using UnityEngine;

public class StoicPrayer : Prayer {
	public float dragFactor;
	private float df;

	public override void Update () {
		base.Update ();
		df = (1 - Mathf.Exp (-rampUp * (Time.time - continuousSince))) * dragFactor;
	}

	public override void OnTriggerStay (Collider other) {
		Rigidbody otherrb = other.attachedRigidbody;
		if (praying && otherrb != null) {
			otherrb.velocity *= (1 - df*period);
		}
	}
}
