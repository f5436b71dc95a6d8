/*
 * Casts a fixed fan of directions from a mover to find the surface best suited to push off from.
 * Start builds the fan once as unit vectors. TractionByRays then casts along each direction and
 * scores every hit by how well its normal faces the push direction, divided by the gap to the
 * mover's surface. It reports the winning collider, the hit point and that point's velocity.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class GripRays : MonoBehaviour {
	/// <summary>
	/// Grid steps per half edge of the cube the directions are taken from; a value of 1 or less
	/// leaves only the 26 base directions.
	/// </summary>
	public int myRayDensity;
	List<Vector3> myRays;

	// Use this for initialization
	void Start () {
		//fill ray list
		//corners
		myRays = new List<Vector3>();
		// The base set is the cube's 8 corners, 12 edge midpoints and 6 face centres.
		myRays.Add(new Vector3(1, 1, 1));
		myRays.Add(new Vector3(1, 1, -1));
		myRays.Add(new Vector3(1, -1, 1));
		myRays.Add(new Vector3(1, -1, -1));
		myRays.Add(new Vector3(-1, 1, 1));
		myRays.Add(new Vector3(-1, 1, -1));
		myRays.Add(new Vector3(-1, -1, 1));
		myRays.Add(new Vector3(-1, -1, -1));

		//mids
		myRays.Add(new Vector3(0, 1, 1));
		myRays.Add(new Vector3(0, 1, -1));
		myRays.Add(new Vector3(0, -1, 1));
		myRays.Add(new Vector3(0, -1, -1));
		myRays.Add(new Vector3(1, 0, 1));
		myRays.Add(new Vector3(1, 0, -1));
		myRays.Add(new Vector3(-1, 0, 1));
		myRays.Add(new Vector3(-1, 0, -1));
		myRays.Add(new Vector3(1, 1, 0));
		myRays.Add(new Vector3(1, -1, 0));
		myRays.Add(new Vector3(-1, 1, 0));
		myRays.Add(new Vector3(-1, -1, 0));

		//axes
		myRays.Add(new Vector3(1, 0, 0));
		myRays.Add(new Vector3(-1, 0, 0));
		myRays.Add(new Vector3(0, 1, 0));
		myRays.Add(new Vector3(0, -1, 0));
		myRays.Add(new Vector3(0, 0, 1));
		myRays.Add(new Vector3(0, 0, -1));



		// Together with the base set, the loops produce every point spaced 1/myRayDensity on the
		// surface of the cube from −1 to 1, with no repeats: (2n+1)³ − (2n−1)³ directions, so n =
		// 3 gives 218.
		for (float a = 1; a < myRayDensity; a++) {
			float b = a / myRayDensity;
			//corners
			myRays.Add(new Vector3(1, 1, b));
			myRays.Add(new Vector3(1, 1, -b));
			myRays.Add(new Vector3(1, -1, b));
			myRays.Add(new Vector3(1, -1, -b));
			myRays.Add(new Vector3(-1, 1, b));
			myRays.Add(new Vector3(-1, 1, -b));
			myRays.Add(new Vector3(-1, -1, b));
			myRays.Add(new Vector3(-1, -1, -b));
			
			myRays.Add(new Vector3(1, b, 1));
			myRays.Add(new Vector3(1, b, -1));
			myRays.Add(new Vector3(1, -b, 1));
			myRays.Add(new Vector3(1, -b, -1));
			myRays.Add(new Vector3(-1, b, 1));
			myRays.Add(new Vector3(-1, b, -1));
			myRays.Add(new Vector3(-1, -b, 1));
			myRays.Add(new Vector3(-1, -b, -1));
			
			myRays.Add(new Vector3(b, 1, 1));
			myRays.Add(new Vector3(b, 1, -1));
			myRays.Add(new Vector3(b, -1, 1));
			myRays.Add(new Vector3(b, -1, -1));
			myRays.Add(new Vector3(-b, 1, 1));
			myRays.Add(new Vector3(-b, 1, -1));
			myRays.Add(new Vector3(-b, -1, 1));
			myRays.Add(new Vector3(-b, -1, -1));

			//mids
			myRays.Add(new Vector3(1, 0, b));
			myRays.Add(new Vector3(1, 0, -b));
			myRays.Add(new Vector3(-1, 0, b));
			myRays.Add(new Vector3(-1, 0, -b));
			
			myRays.Add(new Vector3(1, b, 0));
			myRays.Add(new Vector3(1, -b, 0));
			myRays.Add(new Vector3(-1, b, 0));
			myRays.Add(new Vector3(-1, -b, 0));
			
			myRays.Add(new Vector3(0, b, 1));
			myRays.Add(new Vector3(0, -b, 1));
			myRays.Add(new Vector3(0, b, -1));
			myRays.Add(new Vector3(0, -b, -1));
			
			myRays.Add(new Vector3(b, 0, 1));
			myRays.Add(new Vector3(-b, 0, 1));
			myRays.Add(new Vector3(b, 0, -1));
			myRays.Add(new Vector3(-b, 0, -1));
			
			myRays.Add(new Vector3(0, 1, b));
			myRays.Add(new Vector3(0, 1, -b));
			myRays.Add(new Vector3(0, -1, b));
			myRays.Add(new Vector3(0, -1, -b));
			
			myRays.Add(new Vector3(b, 1, 0));
			myRays.Add(new Vector3(-b, 1, 0));
			myRays.Add(new Vector3(b, -1, 0));
			myRays.Add(new Vector3(-b, -1, 0));
			
			
			//inner parts: on both edges of the fan, dense around the pushoff axis
			for (float c = 1; c < myRayDensity; c++) {
				float d = c / myRayDensity;
				myRays.Add(new Vector3(1, b, d));
				myRays.Add(new Vector3(1, -b, d));
				myRays.Add(new Vector3(1, b, -d));
				myRays.Add(new Vector3(1, -b, -d));
				myRays.Add(new Vector3(-1, b, d));
				myRays.Add(new Vector3(-1, -b, d));
				myRays.Add(new Vector3(-1, b, -d));
				myRays.Add(new Vector3(-1, -b, -d));
				
				myRays.Add(new Vector3(b, 1, d));
				myRays.Add(new Vector3(-b, 1, d));
				myRays.Add(new Vector3(b, 1, -d));
				myRays.Add(new Vector3(-b, 1, -d));
				myRays.Add(new Vector3(b, -1, d));
				myRays.Add(new Vector3(-b, -1, d));
				myRays.Add(new Vector3(b, -1, -d));
				myRays.Add(new Vector3(-b, -1, -d));
				
				myRays.Add(new Vector3(b, d, 1));
				myRays.Add(new Vector3(-b, d, 1));
				myRays.Add(new Vector3(b, -d, 1));
				myRays.Add(new Vector3(-b, -d, 1));
				myRays.Add(new Vector3(b, d, -1));
				myRays.Add(new Vector3(-b, d, -1));
				myRays.Add(new Vector3(b, -d, -1));
				myRays.Add(new Vector3(-b, -d, -1));
			}
		}

		// Normalizing moves the cube points onto the unit sphere; equal steps on a face cover
		// smaller angles near its edges and corners, so directions are denser there.
		List<Vector3> tempMyRays = new List<Vector3>();
		foreach (Vector3 v in myRays) {
			tempMyRays.Add(v.normalized);
		}
		myRays = tempMyRays;
	}

	public float TractionByRays(Vector3 pushoff, GameObject mover, float radius, float scanDistance, float minProx, int layerMask, out Collider steppingStone, out Vector3 contactPoint, out Vector3 contactPointVelocity) //best alignment of a colliding object's normal to the mover's movement direction
	{
		// When no hit scores above 0, the outputs stay at no collider, the mover's position and
		// zero velocity.
		steppingStone = null;
		contactPoint = mover.transform.position;
		contactPointVelocity = Vector3.zero;
		Vector3 pushoffNormal = pushoff.normalized;
		float alignment = 0;
		foreach (Vector3 ray in myRays) {
			// The cast reaches scanDistance + radius, so scanDistance is measured from the mover's
			// surface; RaycastAll reports every hit along the ray, not just the first.
			foreach (RaycastHit hit in Physics.RaycastAll(mover.transform.position, ray, scanDistance + radius,  layerMask)) {
				float temp = Vector3.Dot(pushoffNormal, hit.normal.normalized);
				// Dividing by the gap favours near surfaces, and while minProx is positive it
				// keeps touching or overlapping hits from dividing by zero or flipping sign. For
				// example, a dot of 0.8 at distance 1.2 with radius 0.5 scores 0.8/0.7 ≈ 1.14,
				// while at distance 0.55 the 0.05 gap clamps to a minProx of 0.1 and scores 8.
				temp /= Mathf.Max(hit.distance - radius, minProx);
				if (temp > alignment) {
					alignment = temp;
					steppingStone = hit.collider;
					contactPoint = hit.point;
					if (hit.collider.attachedRigidbody == null) {
						contactPointVelocity = Vector3.zero;
					} else {
						Rigidbody rb = hit.collider.attachedRigidbody;
						// The contact point's velocity on a moving body is its linear velocity
						// plus its angular velocity crossed with the offset from its centre of mass.
						contactPointVelocity = rb.velocity + Vector3.Cross(rb.angularVelocity, contactPoint - rb.worldCenterOfMass);
					}
				}
			}
		}
		return alignment;
	}
}
