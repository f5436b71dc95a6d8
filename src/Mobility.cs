/*
 * Turns one player's movement input into forces that act only as far as the grip rays find
 * traction. MobilityUpdate builds a camera-relative force, scales it by traction, and damps motion
 * relative to the gripped surface. It also pushes back on that surface's rigidbody, then returns
 * the horizontal part so the skin can face that way.
 */
using UnityEngine;
using Assets;

public class Mobility : MonoBehaviour {

    public PlayerScript myMe;
    string AxesSuffix;
    Rigidbody rb;
    GripRays grip_rays;
    int layerMask;
    public float run_strength;
    public float jump_strength;
    public float myDamping;
    public float minTraction;
    public float scanDistance;
    public float minProx;
    public float elasticity;
    public float bounceBack;
    float elasticPotentialEnergy;

    // Use this for initialization
    void Start () {
        AxesSuffix = myMe.AxesSuffix;
        grip_rays = myMe.grip_rays;
        rb = GetComponent<Rigidbody>();
        layerMask = (1<<15)|(1<<11)|(1<<10);
    }

    public Vector3 MobilityUpdate(Vector3 myForward, Vector3 myRight) {
        float force_right = Input.GetAxis("RunRight" + AxesSuffix) * run_strength;
        float force_forward = Input.GetAxis("RunForward" + AxesSuffix) * run_strength;
        float amplitude_up = (Input.GetAxis("Jump" + AxesSuffix)-Input.GetAxis("Duck" + AxesSuffix)) * jump_strength;
        Vector3 target_force = force_forward * myForward + force_right * myRight + amplitude_up * Vector3.up;
        if (amplitude_up != 0.0f) {
            // When there is vertical input, the whole force is scaled by 0.707, which is about
            // 1/√2.
            target_force = 0.707f * target_force;
        }
        // Subtracting Physics.gravity adds an upward term; with no input and default gravity,
        // target_force is (0, 9.81, 0).
        target_force = target_force*rb.mass - Physics.gravity;
        Vector3 gripPush = target_force;
        gripPush.Scale(Vector3.right+Vector3.forward);
        Collider hit = null;
        Vector3 hitPoint;
        Vector3 hitDirection;
        // Traction never drops below minTraction, so some force is applied even without any grip.
        float traction = Mathf.Max(minTraction, grip_rays.TractionByRays(target_force, myMe.mySelf, myMe.radius, scanDistance, minProx, layerMask, out hit, out hitPoint, out hitDirection));
        Vector3 tractionOnSelf = target_force*traction;
        rb.AddForce(tractionOnSelf); 
        Vector3 damping = Vector3.zero;
        if (traction > minTraction) {
            Vector3 relativeVelocity = rb.velocity - hitDirection;
            damping = -relativeVelocity*traction*myDamping*rb.mass;
            rb.AddForce(damping);
        }
        else {
            elasticPotentialEnergy = 0.0f;
        }
        if (hit!= null && hit.attachedRigidbody != null && traction > minTraction) {
            // Applies an equal and opposite reaction to the gripped body at the hit point.
            hit.attachedRigidbody.AddForceAtPosition(-target_force*traction - damping, hitPoint);
        }
        return gripPush;
    }


}
