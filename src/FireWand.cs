/*
 * Fires gravity-free, spinning fireball clones along the wand's up axis each time Shoot is called,
 * one per elapsed reload interval, and recoils the wielder by each shot's momentum.
 */
using UnityEngine;
using Assets;

public class FireWand: Wand {
	public GameObject myBullet;
	public float myVelocity;
	public float mySpin;
	public float myMass;
	public float flameLife;
	public float reloadTime;
	float nextReady;
	bool spinCW;
	public PlayerScript wielder;
	// Use this for initialization
	public override void Start() {
		base.Start ();
		nextReady = Time.time;
		spinCW = Random.value < 0.5f;
	}
	
	public override void Shoot() {
		base.Shoot();
		// Clamping to the previous frame stops idle time from banking shots: with reloadTime 0.1
		// and a 0.25 s frame, shots fire at t−0.25, t−0.15 and t−0.05, three in all.
		nextReady = Mathf.Max (nextReady, Time.time - Time.deltaTime);
		while (nextReady < Time.time) {
			nextReady += reloadTime;
			GameObject fireball = Instantiate(myBullet, myBullet.transform.position, myBullet.transform.rotation);
			fireball.transform.localScale = myBullet.transform.lossyScale;
			fireball.SetActive(true);
			fireball.AddComponent<Rigidbody>();
			Rigidbody rb = fireball.GetComponentInChildren<Rigidbody>();
			rb.mass = myMass;
			rb.velocity = transform.TransformVector(Vector3.up) * myVelocity;
			rb.angularVelocity = transform.TransformVector(Vector3.up) * mySpin * (spinCW ? 1 : -1);
			rb.useGravity = false;
            wielder.GetComponent<Rigidbody>().AddForce(-myMass * myVelocity * transform.up, ForceMode.Impulse);
			BulletScript fb = fireball.GetComponent<BulletScript>();
			// Using dps × reloadTime keeps the damage per second at dps whatever the fire rate.
			fb.myDamage = new Damage(dps * reloadTime, Damage.hot);

			Destroy(fireball, flameLife);
		}
	}
}
