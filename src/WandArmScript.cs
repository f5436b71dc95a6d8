/*
 * Aims the player's wand arm from the attack axes and switches among four wands, keeping only the
 * current one active. Axis names get the owner's AxesSuffix appended, so each player reads its own
 * inputs. Swing turns the arm's up axis straight onto the aim, with no rate limit or minimum
 * angle, and fires the current wand on every call with a non-zero aim.
 */
using UnityEngine;
using Assets;

public class WandArmScript : MonoBehaviour {
    public PlayerScript myMe;
    private string AxesSuffix;
	private Rigidbody rb;

	public Wand aWand, bWand, xWand, yWand;
	private Wand currentWand;
	// Use this for initialization
	void Start () {
        AxesSuffix = myMe.AxesSuffix;
		rb = GetComponentInParent<Rigidbody>();
		
		// bWand starts as the current wand; aWand is not deactivated here, so it keeps its scene
		// state until hideInactiveWands runs.
		currentWand = bWand;
		currentWand.gameObject.SetActive (true);
		xWand.gameObject.SetActive (false);
		yWand.gameObject.SetActive (false);
    }
    
    // Sets every wand object inactive except the current one, which is activated.
    internal void hideInactiveWands() {
        aWand.gameObject.SetActive(false);
        bWand.gameObject.SetActive(false);
        xWand.gameObject.SetActive(false);
        yWand.gameObject.SetActive(false);
        if (currentWand != null) {
            currentWand.gameObject.SetActive(true);
        }
    }

    public void Swing (Vector3 myForward, Vector3 myRight) {
		float myRightForce = Input.GetAxis ("AttackRight" + AxesSuffix);
		float myForwardForce = Input.GetAxis ("AttackForward" + AxesSuffix);
		float myUpForce = Input.GetAxis ("AttackUp" + AxesSuffix) - Input.GetAxis ("AttackDown" + AxesSuffix);
		Vector3 desiredAim = myForwardForce * myForward + myRightForce * myRight + myUpForce * Vector3.up;
		if (desiredAim.magnitude > 0) {
			Vector3 currentAim = transform.up;
			
			transform.rotation = Quaternion.FromToRotation (currentAim, desiredAim) * transform.rotation;
			currentWand.Shoot();
		}
	}
	
	public void SwapWandA() {
		if (currentWand != aWand) {
            // The old wand is turned off before the new one is turned on, so only one is active
            // afterwards.
            currentWand.gameObject.SetActive(false);
			currentWand = aWand;
            currentWand.gameObject.SetActive(true);
        }
	}
	public void SwapWandB() {
		if (currentWand != bWand) {
            currentWand.gameObject.SetActive(false);
			currentWand = bWand;
			currentWand.gameObject.SetActive(true);
		}
	}
	public void SwapWandX() {
		if (currentWand != xWand) {
            currentWand.gameObject.SetActive(false);
			currentWand = xWand;
			currentWand.gameObject.SetActive(true);
		}
	}
	public void SwapWandY() {
		if (currentWand != yWand) {
            currentWand.gameObject.SetActive(false);
			currentWand = yWand;
			currentWand.gameObject.SetActive(true);
		}
	}
}
