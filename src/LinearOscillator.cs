/*
 * Drives a rigidbody in a sine wave along amp around midline, with omega in degrees per second of
 * game time.
 */
using UnityEngine;

public class LinearOscillator : MonoBehaviour {
    public Vector3 midline;
    public Vector3 amp;
    public float omega;
    Rigidbody rb;

    void Start () {
        rb = GetComponent<Rigidbody>();
        rb.MovePosition(midline);
    }
    
    void FixedUpdate () {
        float angle = omega*Time.time*Mathf.PI/180;
        rb.MovePosition(midline + Mathf.Sin(angle)*amp);
    }
}
