/*
 * Player character that swaps wands with the face buttons and swings the wand arm only while a
 * wand is ready. Start hides the inactive wands. Each swap clears wanding, and Update sets it
 * again once wandReadyTime has passed.
 */
using UnityEngine;
using Assets;

public class Elementalist : PlayerScript {
	public WandArmScript arm;
	public float WandSwapDownTime;
	private float wandReadyTime;
	private bool wanding;

	public override void Start () {
		base.Start ();
		wandReadyTime = Time.time;
		wanding = true;
		arm.hideInactiveWands ();
	}

	public override void Update () {
		base.Update ();
		if (!wanding && wandReadyTime <= Time.time) {
			wanding = true;
		}
	}

	public override bool SpellCast () {
		// Base casting runs first, and its result is returned unchanged.
		bool output = base.SpellCast ();
		if (Input.GetButtonDown ("a_button" + AxesSuffix) && arm.aWand != null) {
			wanding = false;
			// Max never moves a later ready time earlier. Wanding comes back WandSwapDownTime
			// after the swap.
			wandReadyTime = Mathf.Max(wandReadyTime, Time.time + WandSwapDownTime);
			arm.SwapWandA();
		}
		if (Input.GetButtonDown ("b_button" + AxesSuffix) && arm.bWand != null) {
			wanding = false;
			wandReadyTime = Mathf.Max(wandReadyTime, Time.time + WandSwapDownTime);
			arm.SwapWandB();
		}
		if (Input.GetButtonDown ("x_button" + AxesSuffix) && arm.xWand != null) {
			wanding = false;
			wandReadyTime = Mathf.Max(wandReadyTime, Time.time + WandSwapDownTime);
			arm.SwapWandX();
		}
		if (Input.GetButtonDown ("y_button" + AxesSuffix) && arm.yWand != null) {
			wanding = false;
			wandReadyTime = Mathf.Max(wandReadyTime, Time.time + WandSwapDownTime);
			arm.SwapWandY();
		}
		return output;
	}

	public override bool Swing (Vector3 myForward, Vector3 myRight) {
		bool output = base.Swing(myForward, myRight);
		// The arm swings only when no swap is in progress; the base swing always runs.
		if (wanding) {
			arm.Swing (myForward, myRight);
		}
		return output;
	}
}
