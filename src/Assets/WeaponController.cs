/*
 * Handles a melee weapon's trigger hits. It pushes the struck body along the weapon's up axis and
 * gives the wielder an equal recoil, then damages any SlashObject hit. Bodies on layer 13 are
 * pushed at the blade's position with no recoil, except bullets whose progenitor is this weapon's
 * own collider. Layer 14 gets no push.
 */
using UnityEngine;

namespace Assets {
    public class WeaponController : MonoBehaviour {
        public WeaponArmScript arm;
        public Damage damage;
        public float repulsion;
        public GameObject myContainer;
        public Vector3 prevOrientation;
        virtual public void OnTriggerEnter(Collider other) {
            Vector3 repulsiveForce = repulsion * transform.up.normalized;
            if (other.gameObject.layer != 13 && other.gameObject.layer != 14) {
                if (other.attachedRigidbody != null) {
                    other.attachedRigidbody.AddForce(repulsiveForce, ForceMode.Impulse);
                }
                // The recoil goes to the player rigidbody found through arm.myMe.
                arm.myMe.GetComponent<Rigidbody>().AddForce(-repulsiveForce, ForceMode.Impulse);
            }
            else if (other.gameObject.layer == 13 && other.attachedRigidbody != null) {
                if (other.gameObject.GetComponentInParent<BulletScript>() != null) {
                    if (other.gameObject.GetComponentInParent<BulletScript>().progenitor != GetComponent<Collider>()) {
                        other.attachedRigidbody.AddForceAtPosition(repulsiveForce, transform.position, ForceMode.Impulse);
                    }
                }
                else {
                    other.attachedRigidbody.AddForceAtPosition(repulsiveForce, transform.position, ForceMode.Impulse);
                }
            } 
            // Damage applies on every layer, including 13 and 14.
            SlashObject smashed = other.gameObject.GetComponent<SlashObject>();
            if (smashed != null) {
                smashed.ApplyDamage(damage);
            }
            
        }
        public void Swing(Vector3 newOrientation) {
            Debug.LogError("Unimplemented swing function");
        }
    }
}
