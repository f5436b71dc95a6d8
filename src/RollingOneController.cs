/*
 * Drives a player body from input on each physics step. FixedUpdate builds flat, camera-relative
 * forward and right axes and passes them to RunJumpUpdate, which applies movement force scaled by
 * surface grip, and to AttackUpdate, which swings the greatsword toward the aim. Damage taken is
 * tallied in the two text fields.
 */
using UnityEngine;
using UnityEngine.UI;
public class RollingOneController : MonoBehaviour {
	public Text myText;
	public Text myOtherText;
	public GameObject myCamera;
	
	public float run_strength;
	public float jump_strength;
	public float myDamping;
	
	private Rigidbody rb;
	private float myMass;
	private GripController[] myGrips;
	private GripternateController myGripternate;
	
	public float myHP;
	private float myDamage;

	public GameObject greatsword;
	public GameObject armor;
	public float minSwingAngle; 
	public float minTraction;
	public bool concentric;
	// Use this for initialization
	void Start () {
		rb = GetComponent<Rigidbody>();
		myMass = rb.mass;
		myGrips = GetComponentsInChildren<GripController>();
		myGripternate = GetComponentInChildren<GripternateController>();
		myDamage = 0;
	}
	
	void FixedUpdate () {
		Vector3 myForward = transform.position - myCamera.transform.position;
		myForward.Scale (Vector3.right + Vector3.forward);
		Vector3 myRight = Vector3.Cross (Vector3.up, myForward);
		myForward.Normalize ();
		myRight.Normalize ();
		
		RunJumpUpdate (myForward, myRight);
		AttackUpdate (myForward, myRight);
	}
	void AttackUpdate(Vector3 myForward, Vector3 myRight) {
		float myRightForce = Input.GetAxis ("AttackRight");
		float myForwardForce = Input.GetAxis ("AttackForward");
		float myUpForce = Input.GetAxis ("AttackUp") - Input.GetAxis ("AttackDown");
		Vector3 desiredAim = myForwardForce * myForward + myRightForce * myRight + myUpForce * Vector3.up;
		if (desiredAim.magnitude > 0 && Vector3.Angle (desiredAim, greatsword.transform.up) > minSwingAngle) {
			Vector3 currentAim = greatsword.transform.up;
			Vector3 mycross = Vector3.Cross (desiredAim, currentAim);
			// Right and mycross are both perpendicular to the blade's up, so midSlash spins the
			// blade about up without moving the aim; fullSlash then swings up onto desiredAim.
			Quaternion midSlash = Quaternion.FromToRotation (greatsword.transform.right, mycross);
			Quaternion fullSlash = Quaternion.FromToRotation (currentAim, desiredAim);
			greatsword.transform.rotation = fullSlash*midSlash*greatsword.transform.rotation;
		}
	}

	void RunJumpUpdate(Vector3 myForward, Vector3 myRight) {
		float desiredRightForce = Input.GetAxis ("RunRight") * run_strength;
		float desiredForwardForce = Input.GetAxis ("RunForward") * run_strength;
		float desiredUpForce = (Input.GetAxis ("Jump") - Input.GetAxis ("Duck")) * jump_strength;
		// Gravity is subtracted after the mass scaling and is not itself scaled by mass, so with
		// no input myDesire is straight up, for example (0, 9.81, 0) for gravity (0, -9.81, 0).
		Vector3 myDesire = (desiredForwardForce * myForward + desiredRightForce * myRight + desiredUpForce * Vector3.up) * myMass
			- Physics.gravity;
		Vector3 myDesireFlat = myDesire;
		myDesireFlat.Scale (Vector3.right + Vector3.forward);
		if(myDesireFlat.magnitude > 0) {
			armor.transform.rotation = Quaternion.LookRotation (myDesireFlat, Vector3.up);
		}
		
		float traction;
		Collider col = null;
		if (concentric) {
			traction = minTraction;
			int count = 0;
			Collider mycol = null;
			foreach(GripController g in myGrips) {
				count += g.CountMyOthers();
				// Each grip's result is scaled by 0.5/(myRadius - 0.5), so a myRadius of 1.5
				// halves it. The strongest grip wins and its collider is kept for the reaction
				// push.
				float myT = 0.5f*g.Traction (myDesire, out mycol)/(g.myRadius - 0.5f);
				if (myT > traction) {
					traction = myT;
					col = mycol;
				}
			}
		} else {
			traction = Mathf.Max (minTraction, myGripternate.TractionByRays (myDesire, out col));
		}
		rb.AddForce (myDesire * traction);
		// A gripped surface that has a rigidbody receives the equal and opposite force.
		if (traction > minTraction && col != null && col.attachedRigidbody != null) {
			col.attachedRigidbody.AddForce (-myDesire * traction);
		}
		if (traction > minTraction) {
			// Velocity damping applies only while gripping above minTraction, so it never slows a
			// free fall.
			rb.AddForce (-rb.velocity * traction * myDamping * myMass);
		}
	}
	public void ApplyDamage(Damage incomingDamage) {
		// Holy is a bit flag. Holy damage heals, clamped at zero; every other type adds up, and
		// reaching myHP only changes the message text.
		if ((incomingDamage.myType & Damage.holy) != 0) {
			myDamage = Mathf.Max (myDamage - incomingDamage.myAmount, 0);
		}
		else {
			myDamage += incomingDamage.myAmount;
			if(myDamage >= myHP) {
				myOtherText.text = "You've died.";
			}
		}
		myText.text = myDamage.ToString () + "/" + myHP.ToString ();
	}
}
