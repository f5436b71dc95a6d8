/*
 * Summons minions on face-button presses and steers them with attack input. SpellCast maps each
 * button to a minion template and cooldown. Summon prunes dead or inactive entries, enforces
 * maxMinions, clones the template onto this summoner's team and throws it along the skin's facing.
 * Swing acts only when the base swing succeeds: it turns attack buttons and axes into one offset
 * and sends every live minion a Diversion. Both paths prune the shared myMinions roster.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets;

public class Empath : PlayerScript {
	public GameObject aMinion;
	public GameObject bMinion;
	public GameObject xMinion;
	public GameObject yMinion;
	public float aCooldown;
	public float bCooldown;
	public float xCooldown;
	public float yCooldown;
	public float diversionLinger;
	public float diversionPriority;
	public float diversionDistance;
	Leash myLeash;
	/// <summary>
	/// Set to now plus the pressed button's cooldown after every summon press that it lets
	/// through, including presses that the minion cap turns away; until then, presses do nothing.
	/// </summary>
	float summonReadyTime;
	List<Denizen> myMinions;
	public int maxMinions;
	public Vector3 chuckVelocity;

	// Use this for initialization
	public override void Start () {
		base.Start ();
		myMinions = new List<Denizen>();
		summonReadyTime = Time.time;
		myLeash = GetComponentInChildren<Leash>();
	}
	
	// Update is called once per frame
	public override void Update () {
		base.Update ();
	}

	public override bool SpellCast () {
		bool ret = base.SpellCast ();
		if (Time.time < summonReadyTime)
			return ret;
		// The else-if chain checks a, b, x and y in that order, so at most one summon happens per
		// frame.
		if (Input.GetButtonDown("a_button" + AxesSuffix)) {
			Summon(aMinion);
			summonReadyTime = Time.time + aCooldown;
		} else if (Input.GetButtonDown("b_button" + AxesSuffix)) {
			Summon(bMinion);
			summonReadyTime = Time.time + bCooldown;
		} else if (Input.GetButtonDown("x_button" + AxesSuffix)) {
			Summon(xMinion);
			summonReadyTime = Time.time + xCooldown;
		} else if (Input.GetButtonDown("y_button" + AxesSuffix)) {
			Summon(yMinion);
			summonReadyTime = Time.time + yCooldown;
		}
		return ret;
	}

	void Summon(GameObject minion) {
		//only summon if there are less than so many minions

		List<Denizen> danglers = new List<Denizen>();
		// Dead entries are gathered first and removed after the loop, because removing from a list
		// inside its own foreach throws; Unity's null check also catches destroyed minions.
		foreach (Denizen q in myMinions) {
			if (q == null || !q.gameObject.activeSelf) {
				danglers.Add(q);
			}
		}
		foreach (Denizen q in danglers) {
			myMinions.Remove(q);
		}

		// At the cap nothing spawns: with maxMinions 3 and three live minions, the press is
		// ignored.
		if (myMinions.Count >= maxMinions)
			return;

		GameObject newMinion = Instantiate(minion, minion.transform.position, minion.transform.rotation);
		// The clone has no parent, so copying lossyScale into localScale keeps the template's
		// world size.
		newMinion.transform.localScale = minion.transform.lossyScale;
		Denizen newMinionScript = newMinion.GetComponent<Denizen>();
		newMinionScript.team = team;
		newMinionScript.enemy = enemies;
		newMinion.SetActive(true);
		myMinions.Add(newMinionScript);

		Rigidbody rb = newMinion.GetComponent<Rigidbody>();
		Transform skinXfrm = skin.transform;
		rb.rotation = skinXfrm.rotation;
		// chuckVelocity is in the skin's local space: (0, 2, 5) throws the minion 5 forward and 2
		// up relative to where the skin faces.
		rb.velocity = skinXfrm.TransformDirection(chuckVelocity);
	}

	public override bool Swing (Vector3 myForward, Vector3 myRight) {
		bool ret = base.Swing(myForward, myRight);
		if (ret) {
			Vector3 target = Vector3.zero;
			if (Input.GetButton("AttackUp" + AxesSuffix)) {
				target += Vector3.up;
			}
			if (Input.GetButton("AttackDown" + AxesSuffix)) {
				target += Vector3.down;
			}
			// With AttackUp held and the forward axis at 1, target is (myForward + up) ×
			// diversionDistance; holding both up and down cancels the vertical part.
			target += Input.GetAxis("AttackForward" + AxesSuffix) * myForward;
			target += Input.GetAxis("AttackRight" + AxesSuffix) * myRight;
			target *= diversionDistance;

			List<Denizen> danglers = new List<Denizen>();
			foreach (Denizen q in myMinions) {
				// Only null entries are pruned here, so inactive minions still receive the
				// diversion.
				if (q == null) {
					danglers.Add(q);
					continue;
				}
				q.DivertMe(new Diversion(diversionPriority, target, Time.time + diversionLinger));
			}
			foreach (Denizen q in danglers) {
				myMinions.Remove(q);
			}
		}
		return ret;
	}
}
