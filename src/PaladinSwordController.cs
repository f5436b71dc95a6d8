/*
 * A sword dealing 15 loud damage in melee. Each Swing also launches a gravity-free wind slash
 * projectile that lives for SlashLife seconds.
 */
using UnityEngine;
using Assets;

public class PaladinSwordController : WeaponController {
    public GameObject myWindSlash;
    public float slashVelocity;
    public float myMass;
    public float myDrag;
    public float myAngularDrag;
    public float SlashLife;
    void Start ()
    {
        damage = new Damage(15f, Damage.loud);
        prevOrientation = transform.up;
	}

    public void Swing(Vector3 newOrientation) {
        prevOrientation = newOrientation;
        GameObject newSlash = Instantiate(myWindSlash, myWindSlash.transform.position, myWindSlash.transform.rotation);
        // Copying lossyScale keeps the clone's world size equal to the template's.
        newSlash.transform.localScale = myWindSlash.transform.lossyScale;
        newSlash.SetActive(true);
        newSlash.AddComponent<Rigidbody>();
        Rigidbody rb = newSlash.GetComponentInChildren<Rigidbody>();
        rb.mass = myMass;
        rb.drag = myDrag;
        rb.angularDrag = myAngularDrag;
        // TransformVector includes the sword's scale, so the launch speed is slashVelocity times
        // that scale along up.
        rb.velocity = transform.TransformVector(Vector3.up)*slashVelocity;
        rb.useGravity = false;
        BulletScript bs = newSlash.GetComponent<BulletScript>();
        // The flags combine by bitwise OR, so the slash carries sharp, loud and cold at once.
        bs.myDamage = new Damage(1f, Damage.sharp|Damage.loud|Damage.cold);
        Destroy(newSlash, SlashLife);
    }
}
