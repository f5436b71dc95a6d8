/*
 * Fires forked lightning bolts at a fixed rate while Shoot keeps being called. Each bolt is a
 * breadth-first queue of segments. Every segment is drawn and raycast over its own span. A hit
 * damages the target and ends that branch; a miss continues from the segment's end with a randomly
 * turned segment, plus a second fork with probability splitProb, until maxSegments is reached.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LightningWand : Wand {

    public float minArc;
    public float maxArc;
    public int maxSegments;
    public float splitProb;
    public float splitAngle;
    public float arcLinger;
    public float reloadTime;
    float nextReady;
    public float arcWidth;
    public Material arcMaterial;
    LayerMask arcLayerMask;
    public float strikeProportion;

    public override void Start() {
        base.Start();
        nextReady = Time.time;
        arcLayerMask = (1<<15)|(1<<12)|(1<<11)|(1<<10);
    }

    public override void Shoot() {
        base.Shoot();
        // Clamping nextReady to one frame ago stops idle time from banking shots. For example,
        // with reloadTime 0.02 and a 0.05 s frame, this loop fires three bolts.
        nextReady = Mathf.Max(nextReady, Time.time - Time.deltaTime);
        while (nextReady < Time.time) {
            nextReady += reloadTime;
            // A Ray keeps only the heading, so each segment's span is queued beside it.
            Queue<Ray> arcs = new Queue<Ray>();
            Queue<float> spans = new Queue<float>();
            arcs.Enqueue(new Ray(transform.position, transform.up));
            spans.Enqueue(Random.Range(minArc, maxArc));
            int segments = 1;
            while (arcs.Count > 0 && segments <= maxSegments) {
                Ray r = arcs.Dequeue();
                float span = spans.Dequeue();
                GameObject tempBeam = new GameObject();
                tempBeam.layer = 14;
                LineRenderer tempLR = tempBeam.AddComponent<LineRenderer>();
                tempLR.SetWidth(arcWidth, arcWidth);
                tempLR.SetVertexCount(2);
                tempLR.SetPosition(0, r.origin);
                tempLR.SetPosition(1, r.origin+r.direction*span);
                tempLR.material = arcMaterial;
                Destroy(tempBeam, arcLinger);
                RaycastHit hit;
                if (Physics.Raycast(r.origin,
                                    r.direction,
                                    out hit,
                                    span,
                                    arcLayerMask)) {
                    // Example: dps 50, reloadTime 0.1, maxSegments 10 and strikeProportion 0.5
                    // give 1 damage per hit, so five hits per bolt add up to 50 per second.
                    hit.collider.gameObject.SendMessage("ApplyDamage", new Damage(dps*reloadTime/(maxSegments*strikeProportion), Damage.electric), SendMessageOptions.DontRequireReceiver);
                }
                else {
                    // RotateTowards from identity caps the random turn at splitAngle degrees.
                    arcs.Enqueue(new Ray(r.origin+r.direction*span, Quaternion.RotateTowards(Quaternion.identity, Random.rotationUniform,
                        splitAngle)* r.direction));
                    spans.Enqueue(Random.Range(minArc, maxArc));
                    segments++;
                    if (Random.Range(0f, 1f) < splitProb) {
                        arcs.Enqueue(new Ray(r.origin+r.direction*span, Quaternion.RotateTowards(Quaternion.identity, Random.rotationUniform,
                            splitAngle)* r.direction));
                        spans.Enqueue(Random.Range(minArc, maxArc));
                        segments++;
                    }
                }
            }
        }
    }
}
