/*
 * Holds both grip tests in one component: Traction scores the list of overlapping trigger
 * colliders, and TractionByRays scores a fan of raycast directions. Both return the best push-off
 * score for a given direction. Start builds the fan exactly as GripRays does, while the radius,
 * scan distance, minProx and layer mask come from this object's own fields or constants.
 * LateUpdate can draw the fan for debugging.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class GripternateController : MonoBehaviour {
    public Text myText;
    List<Collider> myOthers;
    public float myRadius;
    public float myScanDistance;
    public float minProx;
    public int myRayDensity;
    public bool debugRaysOn;
    List<Vector3> myRays;
	// Use this for initialization
	void Start () {
        // myOthers is created here rather than at declaration, so it is null until Start runs.
        myOthers = new List<Collider>();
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



		// As in GripRays, the loops add every remaining point spaced 1/myRayDensity on the cube's
		// surface; a myRayDensity of 2 gives 125 − 27 = 98 directions in total.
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

		// Normalizing gives each direction unit length, so the ray length is set only by the cast
		// distance.
		List<Vector3> tempMyRays = new List<Vector3>();
		foreach (Vector3 v in myRays) {
			tempMyRays.Add(v.normalized);
		}
		myRays = tempMyRays;
	}
	
	void LateUpdate () {
		//draw the rays (for debugging purposes only)
		if (debugRaysOn) {
            foreach (Vector3 ray in myRays) {
                // Each segment runs from one to two units out from the centre rather than the scan
                // length, and it shows only for the frame in which it is drawn.
                Debug.DrawRay(transform.position + ray, ray, Color.cyan);
            }
		}
	}

	void OnTriggerEnter(Collider other) {
        // A collider that enters twice is listed twice, and each exit removes one copy.
        myOthers.Add(other);
	}

	void OnTriggerExit(Collider other) {
        myOthers.Remove(other);
    }

    public int CountMyOthers() {
        return myOthers.Count;
    }

    public float TractionByRays(Vector3 pushoff, out Collider steppingStone) //best alignment of a colliding object's normal to the mover's movement direction
    {
		steppingStone = null;
		Vector3 pushoffNormal = pushoff.normalized;
		float alignment = 0;

		// The mask has every bit set except bit 9, so the casts skip only layer 9.
		int layerMask = ~(1 << 9);
		foreach (Vector3 ray in myRays) {
			// The reach of myScanDistance + myRadius measures the scan from the mover's surface,
			// and every hit along each ray is scored.
			foreach (RaycastHit hit in Physics.RaycastAll(transform.position, ray, myScanDistance + myRadius, layerMask)) {
				float temp = Vector3.Dot(pushoffNormal, hit.normal.normalized);
				// For example, a dot of 1 at distance 0.7 with myRadius 0.5 scores 1/0.2 = 5, and
				// the gap never counts as less than minProx.
				temp /= Mathf.Max(hit.distance - myRadius, minProx);
				if (temp > alignment) {
					alignment = temp;
					steppingStone = hit.collider;
				}
			}
		}
		return alignment;
    }

    /// <summary>
    /// Unlike TractionByRays, this scores only colliders already overlapping the trigger and
    /// returns no collider.
    /// </summary>
    public float Traction(Vector3 pushoff) //best alignment of a colliding object's normal to the mover's movement direction
    {
		float alignment = 0;
		// Colliders destroyed or deactivated inside the trigger send no exit, so drop them first.
		myOthers.RemoveAll(other => !other || !other.gameObject.activeInHierarchy);
        foreach (Collider other in myOthers) {
            float temp = 0;
			float heightGrounded = 0;
			Transform trans = other.gameObject.transform;
            if (other.CompareTag("Planar")) {
                Vector3 normalish = trans.up;
				temp = Vector3.Dot(normalish.normalized, pushoff.normalized);
				// For a planar collider, heightGrounded is the signed distance of this centre
				// above the plane through the collider's pivot, and it is negative below that
				// plane.
				heightGrounded = Vector3.Dot(normalish.normalized, transform.position - trans.position); //the distance above and below the surface
            }
            else {
				Vector3 toMe = transform.position - trans.position;
				temp = Vector3.Dot(toMe.normalized, pushoff.normalized);
                // Other colliders use the plain distance between centres, paired with the
                // centre-to-centre direction as the normal.
                heightGrounded = (transform.position - trans.position).magnitude;
			}
			// The score peaks where heightGrounded is 0.5 and falls off on either side: with a dot
			// of 1 and minProx 0.05, a height of 0.6 scores 1/0.1 = 10, a height of 0.52 scores
			// 1/0.05 = 20, and −0.5 below the plane scores 1.
			temp /= Mathf.Max (minProx, Mathf.Abs(heightGrounded - 0.5f));
			// Only positive scores replace the running best, so the result is 0 when there are no
			// overlaps or none faces the push.
			if (temp > alignment) {
				alignment = temp;
			}
        }
        return alignment;
    }
}
