/*
 * Sends 15 damage to anything entering its trigger, holy when ImHoly is set and hot otherwise;
 * objects with no ApplyDamage receiver simply ignore it.
 */
using UnityEngine;

public class TestDamageSphereController : MonoBehaviour {
    public bool ImHoly; // otherwise I'm Hot
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider other) {
		other.SendMessage ("ApplyDamage", new Damage (15f, ImHoly ? Damage.holy : Damage.hot), SendMessageOptions.DontRequireReceiver);
	}
}
