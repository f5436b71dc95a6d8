/*
 * Sets a rigidbody's rotation on each physics step to an absolute angle about myAxis: omega
 * degrees per second of game time.
 */
using UnityEngine;

public class Rotator : MonoBehaviour
{
    public float omega;
    public Vector3 myAxis;

    private Rigidbody rb;

    // Use this for initialization
    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    void FixedUpdate()
    {
        rb.MoveRotation(Quaternion.AngleAxis(omega * Time.time, myAxis));
    }
}
