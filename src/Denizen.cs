/*
 * Base logic for a creature: a SlashObject with HP, a Nature that scores incoming damage, and an
 * aggro level that widens its search radius. Update handles death by falling, aging once per
 * second, finding targets through the shared throttle, and raising or lowering aggro. FixedUpdate
 * steers the rigidbody toward a diversion, a target or a patrol waypoint, pulls it back on leashes
 * and turns it upright. Damage flows from ApplyDamage through Nature.ProcessDamage to HitMe.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets;

public class Denizen : SlashObject {

	/// <summary>
	/// Time of the last aging tick. It moves forward by exactly one second per tick, so the ticks
	/// don't drift.
	/// </summary>
	private float lastBirthday;

	public Nature myNature;

	/// <summary>
	/// The fields ending in Out copy steering values for inspection; nothing here reads them back.
	/// </summary>
	public Vector3 acquisitionOut;
	public float acquisitionsmOut;
	public Vector3 seekTorqueOut;
	public bool AwakeRbOut;
	public float thetaOut;

	public SkinController mySkin;

	public float maxHP;
	public float currentHP;
	public float aging;
	public LayerMask enemyLayers;

	public Team enemy;

	public Rigidbody rb;

	public float aggro; // 0 -> 1

	public bool attacking;
	public Transform currentTarget;

	public Diversion myDiversion;
	public List<Leash> myLeashes;
	public Transform[] myWaypointArray;
	/// <summary>
	/// Waypoints still to visit. With cyclicWaypoings, each waypoint taken out is put back at the
	/// end, so the route loops.
	/// </summary>
	private Queue<Transform> myWaypoints;
	private Transform currentWaypoint;
	public bool cyclicWaypoings;

	public float waypointRadius;

	public float idleAcquisitionPeriod;
	public float aggroedAcquisitionPeriod;
	private float lastAcquisition;
	public float aggroZeroRadius;
	public float aggroOneRadius;
	public float aggroDecayRate;
	public float aggroGrowthRate;
	public float aggroPerHP;

	public float seekTorque;

	public float seekThrust;
	public float patrolThrust;

	public float uprightingTorque;

	public float minSeekAngle;
	public float minUprightingAngle;
	public float maxUprightingAngle;

	private bool patrolling;

	public float idealD;

	public virtual void truSmash(){}

	// Use this for initialization
	public virtual void Start () {
		currentHP = maxHP;
		aggro = 0f;
		lastBirthday = Time.time;
		lastAcquisition = Time.time;
		attacking = false;
		myWaypoints = new Queue<Transform> ();
		foreach (Transform thisWaypoint in myWaypointArray) {
			myWaypoints.Enqueue(thisWaypoint);
		}
		// An empty array leaves currentWaypoint null, so the creature never patrols.
		if (myWaypoints.Count > 0) {
			currentWaypoint = myWaypoints.Dequeue();
			if(cyclicWaypoings){
				myWaypoints.Enqueue(currentWaypoint);
			}
		}
	}

	/// <summary>
	/// Pulls the creature toward each leash anchor it is farther from than the leash's slack, and
	/// returns true if any leash pulled. Destroyed leashes are removed only after the loop, because
	/// the list can't change while foreach walks it.
	/// </summary>
	public virtual bool ReignIn(){
		bool outReigned = false;
		List<Leash> zombieLeashes = new List<Leash> ();
		foreach(Leash myLeash in myLeashes){
			// For a destroyed Unity object, !myLeash is true.
			if(!myLeash){
				zombieLeashes.Add(myLeash);
				continue;
			}

			Vector3 diff = transform.position - myLeash.gameObject.transform.position;
			float dist = diff.magnitude;
			if (dist > myLeash.slack) {
				// Spring force on the distance beyond slack: slack 5, distance 8 and hooksConstant
				// 2 give 6 toward the anchor.
				rb.AddForce(-diff.normalized*(dist-myLeash.slack)*myLeash.hooksConstant);
				outReigned = true;
			}
		}
		foreach(Leash myZombieLeash in zombieLeashes){
			myLeashes.Remove (myZombieLeash);
		}
		return outReigned;
	}

	public virtual void FixedUpdate () {
		// || stops early: if steering found a vector, ReignIn is not called, so leashes pull only
		// when there is nothing to steer toward.
		if (SeekAcquisition () || ReignIn()) {
			PickMeUp ();
			rb.WakeUp ();
		}
		AwakeRbOut = !rb.IsSleeping ();
	}

	public override void Update () {
		Vector3 currentPos = transform.position;
		// Falling to deathFloor or below kills the creature.
		if (currentPos.y <= deathFloor) {
			KillMe ();
		}
		// Runs once for each second that passes; after a stall it catches up by one tick per
		// frame. Aging is painless, so it doesn't raise aggro.
		if (lastBirthday + 1.0f <= Time.time) {
			lastBirthday += 1.0f;
			HitMe (aging, true);
		}
		if (!attacking) {
			if (lastAcquisition + idleAcquisitionPeriod <= Time.time) {
				AcquireTarget ();
			}
		} else {
			// While attacking, the creature looks for a target again on the shorter period, or at
			// once if the target is gone, inactive or outside the current aggro radius.
			if (lastAcquisition + aggroedAcquisitionPeriod <= Time.time
			    || currentTarget == null
			    || !currentTarget.gameObject.activeInHierarchy
			 ||	(currentTarget.position - this.transform.position).sqrMagnitude > Mathf.Pow(AggroDistance(), 2)) {
				AcquireTarget();
			}
		}
		if (attacking) {
			GrowAggro ();
		} else {
			DecayAggro ();
		}
		base.Update ();
	}

	private float AggroDistance(){
		// Linear between the two radii: 5 and 15 with aggro 0.4 give 9.
		return aggroZeroRadius + (aggroOneRadius - aggroZeroRadius) * aggro;
	}

	public virtual void GrowAggro(){
		aggro += aggroGrowthRate * Time.deltaTime;
		aggro = Mathf.Clamp01(aggro);
	}

	public virtual void DecayAggro(){
		aggro -= aggroDecayRate * Time.deltaTime;
		aggro = Mathf.Clamp01(aggro);
	}

	public virtual void DamageAggro(float amount){
		// Each point of pain adds aggroPerHP to aggro, up to 1.
		aggro += amount * aggroPerHP;
		aggro = Mathf.Clamp01(aggro);
	}

	public virtual void AcquireTarget(){
		// A refused request returns before lastAcquisition is updated, so the creature tries again
		// on its next Update.
		if (!AcquisitionThrottle.RequestAcquisition ()) {return;}
		// The search radius grows with aggro.
		currentTarget = enemy.findNearest(transform, AggroDistance());
		lastAcquisition = Time.time;
	}

	/// <summary>
	/// Picks a steering vector in priority order: a live diversion with positive priority, then the
	/// current target, then any live diversion, then the patrol waypoint.
	/// </summary>
	public virtual bool SeekAcquisition(){ // returns false if no target is acquired
		Vector3 targetVector = Vector3.zero;
		patrolling = false;
		if (myDiversion != null && myDiversion.relevantUntil >= Time.time && myDiversion.priority > 0) {
			targetVector = myDiversion.position;
			attacking = true;
		}
		else if (currentTarget != null) {
			targetVector = currentTarget.position - transform.position;
			attacking = true;
		}
		else if (myDiversion != null && myDiversion.relevantUntil >= Time.time){
			targetVector = myDiversion.position;
			attacking = true;
		}
		else if (currentWaypoint != null){
			patrolling = true;
			targetVector = currentWaypoint.position - transform.position;
			// Inside waypointRadius, the creature moves on to the next waypoint. If none are left,
			// patrolling ends and the zero vector makes this call return false.
			if(targetVector.sqrMagnitude <= Mathf.Pow(waypointRadius, 2)){
				if (myWaypoints.Count > 0){
					currentWaypoint = myWaypoints.Dequeue();
					if(cyclicWaypoings){
						myWaypoints.Enqueue(currentWaypoint);
					}
					targetVector = currentWaypoint.position - transform.position;
				} else {
					currentWaypoint = null;
					targetVector = Vector3.zero;
				}
			}
			attacking = false;
		} else {
			attacking = false;
		}
		acquisitionOut = targetVector;
		acquisitionsmOut = targetVector.sqrMagnitude;
		if (targetVector.sqrMagnitude > 0) {
			// Angle in degrees between the facing direction and the target vector.
			float theta = Vector3.Angle(transform.forward, targetVector);
			thetaOut = theta;
			// Below minSeekAngle no turning torque is applied, which leaves a dead zone around the
			// target direction.
			if(theta >= minSeekAngle){
				seekTorqueOut = Vector3.Cross (transform.forward, targetVector).normalized * seekTorque;
				rb.AddTorque (Vector3.Cross (transform.forward, targetVector).normalized * seekTorque);
			}
			// Thrust is applied only when the target is in front, scaled by cos(theta); at 60
			// degrees it is half. While attacking inside idealD the sign flips, so the creature
			// backs away to keep its distance.
			if(theta < 90){
				rb.AddForce (transform.forward*Mathf.Cos(theta*Mathf.PI/180)*(patrolling ? patrolThrust : seekThrust) * (((targetVector.sqrMagnitude < idealD*idealD) && attacking) ? -1 : 1));
			}
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Three bands by tilt from vertical. Under minUprightingAngle nothing happens. Up to
	/// maxUprightingAngle, torque turns the creature straight toward upright. Beyond that it rolls
	/// about its forward axis, where the cross product would be near zero when upside down.
	/// </summary>
	public virtual void PickMeUp(){
		float theta = Vector3.Angle (transform.up, Vector3.up);
		if (theta < minUprightingAngle) {
		} else if (theta < maxUprightingAngle) {
			rb.AddTorque (Vector3.Cross (transform.up, Vector3.up).normalized * uprightingTorque);
		} else {
			rb.AddTorque (transform.forward * uprightingTorque);
		}
	}

	public virtual bool DivertMe(Diversion diversion){
		// A new diversion is taken when none is current or the old one has expired. Against a live
		// diversion, only a strictly lower priority is refused; an equal one replaces it.
		if (myDiversion == null || myDiversion.relevantUntil < Time.time) {
			myDiversion = diversion;
        } else if (diversion.priority < myDiversion.priority) {
            return false;
        }
        myDiversion = diversion;
        return true;
	}

	public override void ApplyDamage(Damage d)
	{
		// The Nature turns typed damage into HP loss; a negative result heals.
		float pain = myNature.ProcessDamage(d);
		HitMe(pain, false);
	}

	public virtual void HitMe(float pain, bool painless = false){
		currentHP -= pain;
		// Zero pain changes nothing else. Otherwise HP is kept between 0 and maxHP before the life
		// bars are updated.
		if (pain != 0.0f) {
			currentHP = Mathf.Clamp(currentHP, 0f, maxHP);
			mySkin.SetLifeBars (currentHP/maxHP);
			if (currentHP <= 0) {
				// Destroy takes effect at the end of the frame, so the aggro update below still
				// runs.
				KillMe ();
			}
			// Painless hits, such as aging and the Bomber fuse, skip the aggro increase.
			if (!painless){
				DamageAggro(pain);
			}
		}
	}

	public virtual void KillMe(){
		Destroy (this.gameObject);
	}
}
