/*
 * Orbits the camera around the player by changing a stored offset vector. EyeUpdate reads this
 * player's axes, whose names end in AxesSuffix, and applies yaw, zoom and pitch to the offset. It
 * then places the camera at the player's position plus the offset. EyeUpdate is not called from
 * inside this class. myForward and myRight give flat directions relative to the camera.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraController : MonoBehaviour {

	public Assets.PlayerScript myMe;

	string AxesSuffix;

	public GameObject player;
	public float spinSpeed;
	public float zoomSpeed;
	public float pitchSpeed;
	public float minCamPitch;
	public float maxCamPitch;
	public Text myText;

	private Vector3 offset;

	// Use this for initialization
	void Start () {
		// The offset the camera has when the scene starts sets its first distance and angle.
		this.offset = transform.position - player.transform.position;
		AxesSuffix = myMe.AxesSuffix;
		this.transform.rotation = Quaternion.LookRotation (-offset, Vector3.up);
	}
	
	public Vector3 myForward(){
		Vector3 f = -offset;
		// Zeroing y keeps forward horizontal before it is normalized.
		f.Scale(Vector3.forward + Vector3.right);
		f.Normalize ();
		return f;
	}

	public Vector3 myRight(){
		// The cross product of the offset and the flat forward gives a horizontal sideways axis.
		Vector3 r = Vector3.Cross (offset, myForward ());
		r.Normalize ();
		return r;
	}

	public void EyeUpdate(){
		float lx = Input.GetAxis ("PanCam" + AxesSuffix);
		
		if (lx != 0) {
			float deltaTheta = lx * spinSpeed * Time.deltaTime;
			// Rotates the offset about the world y axis by deltaTheta radians, keeping its height
			// and length.
			offset = new Vector3(offset.x*Mathf.Cos(deltaTheta) - offset.z*Mathf.Sin(deltaTheta), offset.y, offset.z*Mathf.Cos(deltaTheta) + offset.x*Mathf.Sin(deltaTheta));
			this.transform.rotation = Quaternion.LookRotation(-offset, Vector3.up);
		}
		
		float lt = Input.GetAxis ("ZoomCam" + AxesSuffix);
		if (lt != 0) {
			float radiusGrowthFac = lt*zoomSpeed*Time.deltaTime;
			// Exponential scaling makes zoom proportional to the current distance. Positive input
			// shrinks the offset and moves the camera closer.
			offset *= Mathf.Exp(-radiusGrowthFac);
		}

		float rs = Input.GetAxis ("PitchCam"+AxesSuffix);		
		if (rs != 0) {
			float pitchDelta = rs * pitchSpeed * Time.deltaTime;
			// A max magnitude change of 0 keeps the length. A negative pitchDelta turns the offset
			// away from straight up.
			Vector3 rotatedOffset = Vector3.RotateTowards(offset, Vector3.up, pitchDelta, 0);
			float angleFromUp = Vector3.Angle(Vector3.up, rotatedOffset);
			// The step applies only if the new angle from vertical stays strictly between
			// minCamPitch and maxCamPitch degrees; otherwise it is dropped.
			if(angleFromUp > minCamPitch && angleFromUp < maxCamPitch){
				offset = rotatedOffset;
				this.transform.rotation = Quaternion.LookRotation(-offset, Vector3.up);
			}
		}

		transform.position = player.transform.position + offset;
	}

}
