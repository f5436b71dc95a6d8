/*
 * A blunt melee weapon dealing 20 damage. On entering a layer 10 collider it also spawns a
 * thunderclap, at most once per cooldown. Normal hit handling runs on every contact.
 */
using UnityEngine;
using Assets;

public class PaladinMaceController : WeaponController {
    public GameObject thunderclap;
    public float thunderclapCooldown;
    float lastThunderclap;

    void Start ()
    {
        damage = new Damage(20f, Damage.blunt);
        // Backdating the last thunderclap lets the first one fire immediately.
        lastThunderclap = Time.time - thunderclapCooldown;
	}
	
	// Update is called once per frame
    void Update ()
    {
	}

    public override void OnTriggerEnter(Collider other) {
        if (other.gameObject.layer == 10 && Time.time >= lastThunderclap + thunderclapCooldown) {
            lastThunderclap = Time.time;
            // The thunderclap spawns at the template's own position, not at the mace.
            GameObject myThunderclap = Instantiate(thunderclap, thunderclap.transform.position, Quaternion.identity);
            Thunderclap tc = myThunderclap.GetComponent<Thunderclap>();
            tc.startTime = Time.time;
            myThunderclap.SetActive(true);
        }
        base.OnTriggerEnter(other);
    }

    public void Swing(Vector3 newOrientation) {

    }
}
