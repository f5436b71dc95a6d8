/*
 * Fires a copy of myBullet every reloadTime seconds, giving it forward speed and one point of
 * blunt damage.
 */
using UnityEngine;

public class ShooterScript : MonoBehaviour
{
    private float lastShot;
    public float reloadTime;
    public float shotVelocity;
    public GameObject myBullet;
    public Vector3 bulletOffset;
    // Use this for initialization
    void Start()
    {
        lastShot = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        // At most one shot per frame, so a reloadTime shorter than a frame still fires only once
        // per frame.
        if(Time.time - lastShot >= reloadTime) {
            lastShot = Time.time;
            // The template's own world position is used as an offset in this object's frame,
            // rotated but not scaled, and added to this object's position.
            GameObject currentBullet = Instantiate(myBullet, transform.position + transform.TransformDirection(myBullet.transform.position), transform.rotation);
            currentBullet.SetActive(true);
            currentBullet.GetComponentInChildren<Rigidbody>().velocity = transform.TransformDirection(Vector3.forward*shotVelocity);
            currentBullet.GetComponentInChildren<BulletScript>().myDamage = new Damage(1, Damage.blunt);

        }
    }
}
