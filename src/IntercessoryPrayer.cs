/*
 * While the prayer is held, this object moves outward on a spiral from its start. On release,
 * Conclude fires a branching chain of electric arcs from myLamp, then a spray of fireballs. Both
 * counts follow the curve 1 − e^(−rampUp·t), where t is measured from the continuousSince time set
 * by Prayer.Pray. Arcs are handled breadth-first from a queue, and each miss that still has budget
 * spawns two more arcs from its end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets;

public class IntercessoryPrayer : Prayer {
    public float wrathPerArc;
    public float maxArcs;
    public float arcLength;

    public float wrathPerFireball;
    public float maxFireballs;
    public GameObject fireball;

    public float sprayRadiusAngle;

    public float thetaRate;
    public float radialRate;
    public GameObject oneWhoPrays;
    public bool spiralCW;
    public GameObject myLamp;

    /// <summary>
    /// The caster's facing when the prayer began; the spiral's radius grows along this direction.
    /// </summary>
    Vector3 dNaught;
    Vector3 originalPositioning;

    public float arcWidth;
    public Material arcMaterial;
    public float arcLinger;
    Queue<Ray> arcs;
    int arcLayerMask;
    Damage electricalDamage;
    int segmentCount;

    Damage fireDamage;
    public float flameLife;
    public float fireballV;
    public float fireballMass;

    public override void Start () {
        base.Start();
        originalPositioning = transform.localPosition;
        arcLayerMask = (1<<15)|(1<<12)|(1<<11)|(1<<10);
        electricalDamage = new Damage(wrathPerArc, Damage.electric);
        fireDamage = new Damage(wrathPerFireball, Damage.hot);
    }

    public override void StartPraying () {
        base.StartPraying();
        dNaught = oneWhoPrays.transform.forward;
    }

    /// <summary>
    /// Empty override, so the base class's periodic aura activation never runs for this prayer.
    /// </summary>
    public override void FixedUpdate() {
    }

    public override void Update () {
        float elapsedTime = Time.time - continuousSince;
        // Angle (degrees, via AngleAxis) and radius both grow linearly with hold time, so radius
        // is proportional to angle. The y from Start is kept so the height never changes.
        float theta = elapsedTime * thetaRate;
        if (!spiralCW) {
            theta = -theta;
        }
        float radius = elapsedTime * radialRate;
        Vector3 targetDir = dNaught * radius;
        targetDir = Quaternion.AngleAxis(theta, Vector3.up) * targetDir;
        targetDir.y = originalPositioning.y;
        transform.localPosition = targetDir;
    }

    public override void Conclude() {
        base.Conclude();
        arcs = new Queue<Ray>();
        arcs.Enqueue(new Ray(myLamp.transform.position, myLamp.transform.forward));
        segmentCount = 1;
        // Example: maxArcs 10, rampUp 1 and a 1 s hold give 10·(1−0.368) ≈ 6.3, so arcs keep
        // branching while there are fewer than 7 segments.
        float maxArcsInUse = maxArcs * (1f - Mathf.Exp(-rampUp*(Time.time - continuousSince)));
        // fill all the allowable segments
        while (arcs.Count > 0 && segmentCount < maxArcsInUse) {
            ExecuteArc(true);
        }
        // empty out the queue
        while (arcs.Count > 0) {
            // Arcs still queued are drawn and tested but can no longer spawn children.
            ExecuteArc(false);
        }
        float maxFireballsInUse = maxFireballs * (1f - Mathf.Exp(-rampUp*(Time.time - continuousSince)));
        // The loop runs while i is below a fractional limit, so a limit of 6.3 yields 7 fireballs.
        for (int i = 0; i < maxFireballsInUse; i++) {
            GameObject newFireball = Instantiate(fireball, myLamp.transform.position, fireball.transform.rotation);
            // Copying lossyScale makes the unparented clone match the template's world size.
            newFireball.transform.localScale = fireball.transform.lossyScale;
            newFireball.SetActive(true);
            newFireball.AddComponent<Rigidbody>();
            Rigidbody rb = newFireball.GetComponentInChildren<Rigidbody>();
            rb.mass = fireballMass;
            Vector3 randomUnitVector = Random.onUnitSphere;
            // Slerp moves sprayRadiusAngle/180 of the way toward a random direction: 0 fires
            // straight along the lamp's forward, and 180 fires in a fully random direction.
            rb.velocity = Vector3.Slerp(myLamp.transform.forward, randomUnitVector, sprayRadiusAngle/180f)*fireballV;
            rb.useGravity = false;
            BulletScript bs = newFireball.GetComponent<BulletScript>();
            // fireDamage was built in Start, so changing wrathPerFireball later has no effect.
            bs.myDamage = fireDamage;
            Destroy(newFireball, flameLife);
        }
    }

    void ExecuteArc(bool stillQueueing) {
        Ray thisArc = arcs.Dequeue();
        Vector3 randomUnitVector = Random.onUnitSphere;
        // Each arc is jittered when dequeued, so sibling children that start along the same
        // forward direction diverge.
        thisArc.direction = Vector3.Slerp(thisArc.direction, randomUnitVector, sprayRadiusAngle/180f);
        GameObject tempBeam = new GameObject();
        tempBeam.layer = 14;
        LineRenderer tempLR = tempBeam.AddComponent<LineRenderer>();
        tempLR.SetWidth(arcWidth, arcWidth);
        tempLR.SetVertexCount(2);
        tempLR.SetPosition(0, thisArc.origin);
        tempLR.SetPosition(1, thisArc.origin+thisArc.direction*arcLength);
        tempLR.material = arcMaterial;
        Destroy(tempBeam, arcLinger);
        RaycastHit hit;
        if (Physics.Raycast(thisArc.origin,
                            thisArc.direction,
                            out hit,
                            arcLength,
                            arcLayerMask)) {
            // A hit ends this branch, and only SlashObject targets take the electric damage.
            SlashObject other = hit.collider.gameObject.GetComponent<SlashObject>();
            if (other != null) {
                other.ApplyDamage(electricalDamage);
            }
        }
        else if (stillQueueing) {
            // Two children start at this arc's end. segmentCount rises by two, so the total can
            // exceed maxArcsInUse by one.
            arcs.Enqueue(new Ray(thisArc.origin+thisArc.direction*arcLength, myLamp.transform.forward));
            segmentCount++;
            arcs.Enqueue(new Ray(thisArc.origin+thisArc.direction*arcLength, myLamp.transform.forward));
            segmentCount++;
        }

    }
}
