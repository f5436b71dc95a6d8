/*
 * Spawns copies of the myDrone template on a timer while attacking, and keeps at most maxDrones
 * alive at once. Before each spawn check, Update drops destroyed or inactive drones from
 * activeDrones, so dead drones free their slots. Birth clones the template, launches the clone and
 * gives it the queen's aggro.
 */
using UnityEngine;
using System.Collections.Generic;

public class Queen : Denizen {
	public GameObject myDrone;
	public Vector3 droneVelocity;
	public int maxDrones;
	private List<GameObject> activeDrones;

	public float birthingPeriod;
	private float lastBirth;
	// Use this for initialization
	public override void Start () {
		lastBirth = Time.time;
		activeDrones = new List<GameObject>();
		base.Start ();
	}
	
	// Update is called once per frame
	public override void Update () {
		base.Update ();
		if (attacking && lastBirth + birthingPeriod <= Time.time) {
			List<GameObject> defunct = new List<GameObject>();
			foreach(GameObject drone in activeDrones) {
				if (drone == null || !drone.activeSelf) {
					defunct.Add(drone);
				}
			}
			foreach(GameObject drone in defunct) {
				activeDrones.Remove(drone);
			}
			// The timer resets even when the queen is at the cap, so the next attempt always waits
			// a full birthingPeriod.
			lastBirth = Time.time;
			if (activeDrones.Count < maxDrones) {
				Birth();
			}
		}
	}

	private void Birth () {
		GameObject child = Instantiate (myDrone, myDrone.transform.position, myDrone.transform.rotation);
		child.transform.localScale = myDrone.transform.lossyScale;
		child.SetActive (true);
		Rigidbody childR = child.GetComponent<Rigidbody> ();
		// droneVelocity is given in the queen's local space, and TransformVector also applies her
		// scale to it.
		childR.velocity = transform.TransformVector (droneVelocity);
		Denizen childD = child.GetComponent<Denizen> ();
		childD.aggro = aggro;
		activeDrones.Add (child);
	}
}
