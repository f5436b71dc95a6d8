/*
 * Swings the blade while its owner has any aggro. The blade's up axis circles the vertical at a
 * tilt of phi, and its forward direction spins about that axis. Both motions follow Time.time.
 */
using UnityEngine;

public class DenizenSwordArm : DenizenArm {
	public float minSwing;
	public float swingOmega;
	public float processionOmega;
	public float phi;
	public DenizenBlade denizenBlade;

	private float processionSinPhi;
	private float processionCosPhi;

	public override void Start () {
		base.Start ();
		// phi is in degrees; its sine and cosine are stored once because the tilt doesn't change.
		processionSinPhi = Mathf.Sin (phi * Mathf.PI / 180);
		processionCosPhi = Mathf.Cos (phi * Mathf.PI / 180);
	}

	// Update is called once per frame
	void Update () {
		// Aggro of exactly zero hides the blade object, which also turns off its weapon trigger.
		if (myMe.aggro == 0) {
			denizenBlade.gameObject.SetActive(false);
			return;
		} else {
			denizenBlade.gameObject.SetActive (true);
		}
		float processionTheta = processionOmega * Time.time * Mathf.PI / 180;
		// A unit vector tilted phi from vertical that circles it at processionOmega degrees per
		// second.
		Vector3 axis = new Vector3 (Mathf.Cos (processionTheta) * processionSinPhi, processionCosPhi, Mathf.Sin (processionTheta) * processionSinPhi);

		float swingTheta = swingOmega * Time.time * Mathf.PI / 180;
		Vector3 swingAxis = new Vector3 (Mathf.Cos (swingTheta), 0f, Mathf.Sin (swingTheta));
		// Moves the horizontal swing direction into the tilted frame.
		Vector3 globalAxis = Quaternion.FromToRotation (Vector3.up, axis) * swingAxis;

		denizenBlade.myContainer.transform.localRotation = Quaternion.LookRotation (globalAxis, axis);
	}
}
