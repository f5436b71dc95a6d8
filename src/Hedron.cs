/*
 * Spins the object about an axis that drifts at random each frame. When a layer-11 collider enters
 * its trigger, it shows the exploded skin in place of the regular one.
 */
using UnityEngine;

public class Hedron : MonoBehaviour {
	
	public GameObject regularSkin;
	public GameObject explodedSkin;
	public float spinRate;
	public float processionRate;

	Vector3 spinAxis;

	// Use this for initialization
	void Start () {
		spinAxis = Vector3.up;
	}
	
	// Update is called once per frame
	void Update () {
		// The axis itself turns processionRate degrees per second about a random direction, so the
		// tumble wanders.
		spinAxis = Quaternion.AngleAxis(processionRate * Time.deltaTime, Random.onUnitSphere) * spinAxis;
		this.transform.Rotate (spinAxis, spinRate * Time.deltaTime);
	}

	void OnTriggerEnter(Collider other){
		if(other.gameObject.layer == 11){
			regularSkin.SetActive(false);
			explodedSkin.SetActive(true);
		}
	}
}
