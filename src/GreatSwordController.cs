/*
 * On every trigger entry, pushes the wielder back and the struck body forward with equal impulses
 * along the blade's up axis, then sends sharp damage to the struck object.
 */
using UnityEngine;

public class GreatSwordController : MonoBehaviour {

    public float slashStrength;
    public RollingOneController myWielder;
    public float minSlashAngle;
    public float myDamage;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        
    }

    void OnTriggerEnter(Collider other) {
        Vector3 slashVector = transform.up.normalized * slashStrength;
        myWielder.GetComponent<Rigidbody>().AddForce(-slashVector, ForceMode.Impulse);
        if (other.attachedRigidbody != null) {
            // Bodies on layer 14 get no push but still take damage.
            if (other.gameObject.layer != 14) {
                other.attachedRigidbody.AddForce(slashVector, ForceMode.Impulse);
            }
        }
        other.SendMessage("ApplyDamage", new Damage(myDamage, Damage.sharp), SendMessageOptions.DontRequireReceiver);
    }
}
