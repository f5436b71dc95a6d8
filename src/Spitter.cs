/*
 * Fires spinning projectiles at a fixed period while attacking. Start picks a random spin
 * direction once, and it stays fixed for this spitter's life. Shoot clones the myBullet template,
 * adds a Rigidbody with the configured mass, velocity, spin and drag and no gravity, tags the
 * clone with damage and the spitter's collider, and destroys it after myBulletLife seconds.
 */
using UnityEngine;

public class Spitter : Denizen
{
    public GameObject myBullet;
    public Damage damage;
    public float dph;
    public float myBulletMass;
    public float myBulletVelocity;
    public float myBulletSpin;
    public float myBulletDrag;
    public float myBulletLife;

    public float myBulletPeriod;
    private float lastShot;
    private bool spinCW;
    // Use this for initialization
    public override void Start()
    {
        damage = new Damage(dph, Damage.hot);
        lastShot = Time.time;
        spinCW = Random.value < .5;
        base.Start();
    }

    // Update is called once per frame
    public override void Update()
    {
        base.Update();
        if (attacking && lastShot + myBulletPeriod <= Time.time) {
            lastShot = Time.time;
            Shoot();
        }
    }
    private void Shoot() {
        GameObject child = Instantiate(myBullet, myBullet.transform.position, myBullet.transform.rotation);
        child.transform.localScale = myBullet.transform.lossyScale;
        child.SetActive(true);
        child.AddComponent<Rigidbody>();
        Rigidbody childR = child.GetComponent<Rigidbody>();
        childR.mass = myBulletMass;
        childR.velocity = child.transform.forward * myBulletVelocity;
        // The spin is about the flight direction, and its sign comes from spinCW.
        childR.angularVelocity = child.transform.forward * myBulletSpin * (spinCW ? 1 : -1);
        childR.drag = myBulletDrag;
        childR.useGravity = false;
        BulletScript childBullet = child.GetComponent<BulletScript>();
        // The bullet's damage comes from myNature, not from the damage field built in Start.
        childBullet.myDamage = myNature.myDamage();
        childBullet.progenitor = rb.GetComponent<Collider>();
        Destroy(child, myBulletLife);
    }
}
