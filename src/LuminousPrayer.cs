/*
 * While praying, applies holy Damage to each SlashObject in the aura. The amount per pulse ramps
 * from 0 toward healingFactor·period as the hold lengthens, which gives a full rate of
 * healingFactor per second.
 */
using UnityEngine;
using Assets;

public class LuminousPrayer : Prayer {
    public float healingFactor;
    Damage currentHealing;

    public override void Update () {
        base.Update();
        currentHealing = new Damage((1-Mathf.Exp(-rampUp*(Time.time - continuousSince)))*healingFactor*period, Damage.holy);
    }

    public override void OnTriggerStay(Collider other) {
        if (praying) {
            SlashObject tgt = other.gameObject.GetComponent<SlashObject>();
            if (tgt != null) {
                tgt.ApplyDamage(currentHealing);
            }
        }
    }
}
