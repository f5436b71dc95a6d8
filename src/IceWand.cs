/*
 * Casts an ice beam each time Shoot runs. A raycast along the wand's up axis finds the first
 * collider on the masked layers, and a short-lived line is drawn either to that hit or out to full
 * range. The hit object takes cold damage scaled by frame time, and a layer 10 hit can also spawn
 * an ice cube.
 */
using UnityEngine;

public class IceWand : Wand {
    public float beamLinger;
    public float beamWidth;
    public Material iceMaterial;
    public GameObject iceBlock;
    public float beamRange;
    public float volume_o;
    private LayerMask beamLayerMask;

    public override void Start () {
        base.Start();
        // Bitmask selecting layers 10, 11, 12 and 15; the beam passes through colliders on any
        // other layer.
        beamLayerMask = (1<<15)|(1<<12)|(1<<11)|(1<<10);
    }

    public override void Shoot() {
        base.Shoot();
        Ray r = new Ray(transform.position, transform.up);
        RaycastHit hit;
        if (Physics.Raycast(r.origin,
                            r.direction,
                            out hit,
                            beamRange,
                            beamLayerMask)) {
            GameObject tempBeam = new GameObject();
            tempBeam.layer = 14;
            LineRenderer tempLR = tempBeam.AddComponent<LineRenderer>();
            tempLR.SetWidth(beamWidth, beamWidth);
            tempLR.SetVertexCount(2);
            tempLR.SetPosition(0, r.origin);
            tempLR.SetPosition(1, hit.point);
            tempLR.material = iceMaterial;
            Destroy(tempBeam, beamLinger);
            // A layer 12 hit stops and draws the beam but gets no damage and no ice.
            if (hit.collider.gameObject.layer == 12) {
            }
            else {
                // dps is multiplied by frame time, so calling Shoot every frame deals about dps
                // per second; DontRequireReceiver silently skips objects without ApplyDamage.
                hit.collider.gameObject.SendMessage("ApplyDamage", new Damage(dps*Time.deltaTime, Damage.cold), SendMessageOptions.DontRequireReceiver);
                if (hit.collider.gameObject.layer == 10) {
                    // The cube's side is the cube root of volume_o, so 8 gives side 2. The cube is
                    // placed only if the hit is at least that far away, offset half a side along
                    // the normal so one face sits on the hit point.
                    float sidelength = Mathf.Pow(volume_o, 1.0f/3.0f);
                    if (hit.distance >= sidelength) {
                        GameObject tempIce = Instantiate(iceBlock);
                        tempIce.transform.rotation = Quaternion.LookRotation(hit.normal);
                        tempIce.transform.localScale = Vector3.one * sidelength;
                        tempIce.transform.position = hit.point + hit.normal * 0.5f * sidelength;
                        tempIce.SetActive(true);
                    }
                }
            }
        }
        else {
            GameObject tempBeam = new GameObject();
            tempBeam.layer = 14;
            LineRenderer tempLR = tempBeam.AddComponent<LineRenderer>();
            tempLR.SetWidth(beamWidth, beamWidth);
            tempLR.SetVertexCount(2);
            tempLR.SetPosition(0, r.origin);
            tempLR.SetPosition(1, r.origin + r.direction*beamRange);
            tempLR.material = iceMaterial;
            Destroy(tempBeam, beamLinger);
        }
    }
}
