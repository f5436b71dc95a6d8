/*
 * When a layer-11 object tagged with myTeam enters, sends ChangePlatform up its hierarchy with
 * this platform as the argument.
 */
using UnityEngine;

public class DeploymentPlatform : MonoBehaviour {

	public string myTeam;

	public void OnTriggerEnter(Collider other){
		if(other.gameObject.layer == 11 && other.gameObject.CompareTag(myTeam)){
			other.SendMessageUpwards("ChangePlatform", this.gameObject);
		}
	}
}
