/*
 * An expanding blast that grows by expansionRate per second until startTime plus duration, then
 * destroys itself. While overlapping a SlashObject on layer 11, 13 or 15, it deals loud damage of
 * dps times the frame time on each step.
 */
using UnityEngine;
using Assets;
public class Thunderclap : MonoBehaviour {
	public float startTime;
	public float duration;
	public float expansionRate;
	public float dps;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(startTime + duration <= Time.time) {
			Object.Destroy(gameObject);
			return;
		}
		transform.localScale += expansionRate*Time.deltaTime*Vector3.one;
    }
	void OnTriggerStay(Collider other) {
		switch (other.gameObject.layer) {
			case 11:
			case 13:
			case 15:
				SlashObject smashed = other.gameObject.GetComponent<SlashObject>();
				if (smashed != null) {
					smashed.ApplyDamage(new Damage(dps*Time.deltaTime, Damage.loud));
				}
				break;
			default:
			break;
		}
	}
}
