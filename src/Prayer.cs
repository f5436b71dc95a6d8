/*
 * Base class for prayers. Pray starts a continuous hold and records continuousSince, and
 * StopPraying ends it, calling Conclude once. Every period seconds, FixedUpdate switches the aura
 * on so its triggers can reach nearby colliders, and the next Update switches it off, so the aura
 * is only a brief pulse. The caster's own collider is passed to OnTriggerStay directly.
 */
using UnityEngine;

public class Prayer : MonoBehaviour {
    public Collider mySelf;
    float lastPrayer;
    public float continuousSince;
    public bool praying;
    public float rampUp;
    public float period;
    public Collider myAura;

    // Use this for initialization
    public virtual void Start () {
        continuousSince = Time.time;
        // Calling Update here hides the aura before the first frame.
        Update();
        lastPrayer = Time.time;
    }

    public virtual void FixedUpdate() {
        if (Time.time - lastPrayer >= period) {
            myAura.gameObject.SetActive(true);
            lastPrayer = Time.time;
            if (mySelf != null)
                AcceptOnTriggerStay(mySelf);
        }
    }

    // Update is called once per frame
    public virtual void Update () {
        myAura.gameObject.SetActive(false);
    }

    public virtual void AcceptOnTriggerStay(Collider other) {
        OnTriggerStay(other);
    }

    public virtual void OnTriggerStay(Collider other) {

    }

    public virtual void Conclude() {

    }

    public virtual void StopPraying() {
        // Conclude runs only if a hold was in progress, so repeated stops have no further effect.
        if (praying)
            Conclude();
        praying = false;
    }
    public virtual void Pray()
    {
        if (!praying) {
            praying = true;
            continuousSince = Time.time;
            StartPraying();
        }
    }

    public virtual void StartPraying() {

    }
}
