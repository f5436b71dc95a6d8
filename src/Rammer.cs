/*
 * Charges its target until it lands a smash, then backs off for backoffTime seconds.
 */
using UnityEngine;

public class Rammer : Denizen {
	public float backoffTime;
	private bool backingOff;
	private float backOffUntil;
	// Use this for initialization
	public override void Start () {
		base.Start ();
		backingOff = false;
	}
	
	// Update is called once per frame
	public override void Update () {
		base.Update ();
		if (backingOff && Time.time >= backOffUntil) {
			backingOff = false;
		}
		// idealD is set again on every frame: infinite while backing off and zero otherwise, so
		// the rammer closes in again once the timer expires.
		idealD = backingOff ? float.PositiveInfinity : 0;
	}

	public override void truSmash () {
		base.truSmash ();
		backingOff = true;
		backOffUntil = Time.time + backoffTime;
	}
}
