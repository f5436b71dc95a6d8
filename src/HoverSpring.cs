/*
 * Pushes the rigidbody away from surfaces that a ray along springDirection finds within
 * springLength, so the body hovers.
 */
using UnityEngine;

public class HoverSpring : MonoBehaviour {

	public Rigidbody rb;

	public Vector3 springDirection;
	public float springLength;
	public float springK;
	public LayerMask springOffOf;

	// FixedUpdate is called once per physics step, so the force doesn't depend on the frame rate
	void FixedUpdate () {
		Vector3 springDirectionGlobal = rb.transform.TransformVector(springDirection);
		Debug.DrawRay (this.transform.position, springDirectionGlobal * springLength, Color.cyan);
		RaycastHit hit;
		if (Physics.Raycast (new Ray(this.transform.position, springDirectionGlobal), out hit, springLength, springOffOf)) {
			// The force grows with compression, which is springLength minus the hit distance.
			// Length 2, a hit at 0.5 and K 10 give 15 times the direction, pushing away from the
			// surface.
			rb.AddForce(-(springLength - hit.distance) * springK * springDirectionGlobal);
		}
	}
}
