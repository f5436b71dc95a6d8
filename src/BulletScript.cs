/*
 * A projectile that grows by expansionTerm per second. On its first trigger contact outside layer
 * 14, it damages any SlashObject, passes on its momentum and destroys itself.
 */
using UnityEngine;

public class BulletScript : MonoBehaviour {
	public Collider progenitor;
	public float progenitor_blindness_duration;

	private float birthTime;

    public Damage myDamage;

	Rigidbody myRB;
	public Vector3 expansionTerm;

	

	// Use this for initialization
	void Start () {
		myRB = GetComponent<Rigidbody>();
		birthTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		transform.localScale += expansionTerm * Time.deltaTime;
	}

	void OnTriggerEnter(Collider other) {
		// The shooter's own collider is ignored only for progenitor_blindness_duration seconds
		// after spawn.
		if(other != progenitor || birthTime + progenitor_blindness_duration < Time.time) {
			if(other.gameObject.layer != 14 ){
                Assets.SlashObject slashable = other.gameObject.GetComponent<Assets.SlashObject>();
                if (slashable != null){
                    slashable.ApplyDamage(myDamage);
                }
				if(myRB && other && other.attachedRigidbody){
					// The impulse is mass times velocity, so the target receives the bullet's full
					// momentum.
					other.attachedRigidbody.AddForce(myRB.mass * myRB.velocity, ForceMode.Impulse);
				}
				Destroy (gameObject);
				
			}
		}
	}
}
