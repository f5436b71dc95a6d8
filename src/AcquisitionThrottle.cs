/*
 * Limits target acquisitions across all creatures in each frame, using static counters. Requests
 * beyond the limit are refused, and LateUpdate sets the count back to zero.
 */
using UnityEngine;

public class AcquisitionThrottle : MonoBehaviour {

	public int setAcquisitionLimit;
	public static int acquisitionsPerFrame;
	private static int acquisitionCount;

	// Use this for initialization
	void Start () {
		acquisitionCount = 0;
		// The limit is static, so the last instance to run Start sets it for everyone.
		acquisitionsPerFrame = setAcquisitionLimit;
	}
	
	void LateUpdate () {
		acquisitionCount = 0;
	}

	public static bool RequestAcquisition(){
		acquisitionCount++;
		return acquisitionCount <= acquisitionsPerFrame;
	}
}
