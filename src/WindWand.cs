/*
 * A wand that, for windLinger seconds after each Shoot, pushes both the wielder and objects in its
 * wind sphere along its up axis. The force is rawWindForce plus windForcePerMass times the
 * target's mass. Update shows the sphere only during that window.
 */
using UnityEngine;

public class WindWand : Wand
{
    public float rawWindForce;
    public float windForcePerMass;
    
    public float windLinger;

    public WindSphere windSphere;
    public Collider wielder;
    private float blowing;

    public override void Start ()
    {
        base.Start();
        // The last blow is set ten seconds in the past, so the wind stays off at start while
        // windLinger is under 10.
        blowing = Time.time - 10;
    }

    public void FixedUpdate() {
        BlowThis(wielder);
    }

    public override void Shoot() {
        base.Shoot();
        blowing = Time.time;
    }

    public void BlowThis(Collider other) {
        if(other.attachedRigidbody != null && blowing + windLinger >= Time.time) {
            float windForce = rawWindForce + windForcePerMass * other.attachedRigidbody.mass;
            other.attachedRigidbody.AddForce(transform.up * windForce);
        }
    }

    public override void Update ()
    {
        base.Update();
        if(blowing + windLinger >= Time.time) {
            windSphere.gameObject.SetActive(true);
        } else {
            windSphere.gameObject.SetActive(false);
        }
    }
}
