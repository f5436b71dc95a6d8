/*
 * Swings the current melee weapon toward the attack-stick aim at a limited turn rate, and cycles
 * through the child WeaponControllers with a queue. Swing first rolls the blade so its right axis
 * matches the swing axis, then turns its up axis toward the aim. It sends the weapon a Swing
 * message for each minSlash degrees covered and banks the leftover angle across calls.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets;

public class WeaponArmScript : MonoBehaviour {
    public PlayerScript myMe;
    private string AxesSuffix;
	private Rigidbody rb;
    public float minSwing;
    public float swingAlacrity;
    public float minSlash;
    private float bankedSlash;
    private Queue<WeaponController> myWeapons;
    private WeaponController myWeapon;
	// Use this for initialization
	void Start () {
        AxesSuffix = myMe.AxesSuffix;
		rb = GetComponentInParent<Rigidbody>();
		myWeapons = new Queue<WeaponController>();
		foreach(WeaponController weapon in GetComponentsInChildren<WeaponController>()) {
			myWeapons.Enqueue(weapon);
			weapon.myContainer.SetActive(false);
		}
		// The current weapon is held outside the queue, which holds only the inactive ones;
		// Dequeue throws if there are no child weapons.
		myWeapon = myWeapons.Dequeue();
		myWeapon.myContainer.SetActive(true);
        bankedSlash = 0f;
	}

    public void Swing (Vector3 myForward, Vector3 myRight) {
		float myRightForce = Input.GetAxis ("AttackRight" + AxesSuffix);
		float myForwardForce = Input.GetAxis ("AttackForward" + AxesSuffix);
		float myUpForce = Input.GetAxis ("AttackUp" + AxesSuffix) - Input.GetAxis ("AttackDown" + AxesSuffix);
		Vector3 desiredAim = myForwardForce * myForward + myRightForce * myRight + myUpForce * Vector3.up;
		if (desiredAim.magnitude > 0 && Vector3.Angle (desiredAim, transform.up) > minSwing) {
			Vector3 currentAim = transform.up;
            // Caps the turn on each call. For example, swingAlacrity 360 and deltaTime 0.02 allow
            // 7.2 degrees, so a 90-degree gap is slerped by 0.08.
            if(Vector3.Angle(currentAim, desiredAim) > swingAlacrity * Time.deltaTime) {
                float fraction = swingAlacrity * Time.deltaTime / Vector3.Angle(currentAim, desiredAim);
                desiredAim = Vector3.Slerp(currentAim, desiredAim, fraction);
            }
            Vector3 mycross = Vector3.Cross (desiredAim, currentAim);
            // When the right axis is nearly opposite the swing axis, a half-turn about up flips it
            // first, so midSlash only has to make a small turn.
            if(Vector3.Angle(transform.right, mycross) > 175) {
                Quaternion rotHalf = Quaternion.AngleAxis(180, transform.up);
                transform.rotation = rotHalf*transform.rotation;
            }
			Quaternion midSlash = Quaternion.FromToRotation (transform.right, mycross);
            transform.rotation = midSlash*transform.rotation;
            // While more than minSlash degrees remain, each pass turns by the fraction minSlash
            // over the remaining angle and sends one Swing message.
            while (Vector3.Angle(desiredAim, transform.up) > minSlash) {
                Quaternion fullSlash = Quaternion.FromToRotation(transform.up, desiredAim);
                float fraction = minSlash/Vector3.Angle(desiredAim, transform.up);
                transform.rotation = Quaternion.Slerp(transform.rotation, fullSlash * transform.rotation, fraction);
                myWeapon.SendMessage("Swing", desiredAim, SendMessageOptions.DontRequireReceiver);
            }
            Quaternion fullerSlash = Quaternion.FromToRotation(transform.up, desiredAim);
            float angleSlashed = Vector3.Angle(desiredAim, transform.up);
            // A turn larger than minSwing is completed and banked. For example, with minSlash 30,
            // turns of 12 degrees bank 12, 24, then 36, which sends one message and leaves 6.
            if(angleSlashed > minSwing) {
                bankedSlash += angleSlashed;
                transform.rotation = Quaternion.Slerp(transform.rotation, fullerSlash * transform.rotation, 1f);
                if(bankedSlash >= minSlash) {
                    bankedSlash -= minSlash;
                    myWeapon.SendMessage("Swing", desiredAim, SendMessageOptions.DontRequireReceiver);
                }
            }
		}
	}
	
	/// <summary>
	/// The drawn or sheathed state carries over to the next weapon, and the banked angle resets.
	/// </summary>
	public void CycleWeapon() {
		bool active = myWeapon.myContainer.activeSelf;
		myWeapon.myContainer.SetActive (false);
        myWeapons.Enqueue (myWeapon);
        myWeapon = myWeapons.Dequeue();
		myWeapon.myContainer.SetActive (active);
        bankedSlash = 0f;
    }
    public void Sheath() {
        myWeapon.myContainer.SetActive(false);
    }
    public void Unsheath() {
        myWeapon.myContainer.SetActive(true);
    }
}
