/*
 * Treats the object as a box sized by its localScale whose volume changes every frame and with hot
 * or cold damage. Its mass scales with the volume, and it is destroyed once the volume reaches
 * vanishingVolume.
 */
using UnityEngine;

public class IceBlock : MonoBehaviour {

    public float dVolume_dTime_SA;
    public float vanishingVolume;
    public float dVolume_dQ;
    Rigidbody rb;
	// Use this for initialization
	void Start () {
        rb = gameObject.GetComponent<Rigidbody>();
	}
	
	// Update is called once per unit time
	void Update () {
        AlterVolume(dVolume_dTime_SA * Time.deltaTime);
	}

    void AlterVolume(float dVolume_SA) {
        // Mass is scaled before the scale changes because MyV and MySA read the current scale: a
        // unit cube with dVolume_SA of 0.01 gains 0.06 volume, its mass is multiplied by 1.06, and
        // each side grows by 0.02.
        rb.mass *= (MyV() + dVolume_SA * MySA()) / MyV();
        transform.localScale += 2 * dVolume_SA * Vector3.one;
        if (transform.localScale.x * transform.localScale.y * transform.localScale.z <= vanishingVolume)
            Destroy(gameObject);
    }
    public void ApplyDamage(Damage incomingDamage) {
        if ((incomingDamage.myType & Damage.hot) != 0) {
            // Heat and cold change the thickness by dVolume_dQ × amount spread over the surface
            // area, in opposite directions, so the sign of dVolume_dQ decides which of them grows
            // the block.
            AlterVolume(dVolume_dQ * incomingDamage.myAmount / MySA());
        }
        if ((incomingDamage.myType & Damage.cold) != 0) {
            AlterVolume(-dVolume_dQ * incomingDamage.myAmount / MySA());
        }
    }

    float MySA() {
        Vector3 myScale = transform.localScale;
        return 2 * (myScale.x * myScale.y + myScale.y * myScale.z + myScale.z * myScale.x);
    }

    float MyV() {
        Vector3 myScale = transform.localScale;
        return myScale.x * myScale.y * myScale.z;
    }
}
