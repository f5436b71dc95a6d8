/*
 * A player character that switches between a weapon arm and a prayer arm. Spell input sheathes the
 * weapon and goes either to the prayer arm or to weapon cycling, and the next swing unsheathes it
 * again.
 */
using UnityEngine;
using Assets;

public class Paladin : PlayerScript {
    public WeaponArmScript arm;
    public PrayerArm parm;
    public float WeaponSwapDownTime;
    float attackReadyTime;
    bool attacking;

    public override void Start() {
        base.Start();
        attackReadyTime = Time.time;
        attacking = true;
    }

    public override void Update() {
        base.Update();
    }

    public override bool SpellCast() {
        bool doesSpell = SpecialSpellCastRules();
        if (doesSpell) {
            arm.Sheath();
        }
        // Cleared on every call, so the next Swing always unsheathes once.
        attacking = false;
        // Pressing X this frame cycles weapons instead of casting, so PrayerArm.Cast and its
        // expiry checks are skipped for that frame.
        if (Input.GetButtonDown("x_button" + AxesSuffix)) {
            arm.CycleWeapon();
        }
        else {
            parm.Cast();
        }
        return doesSpell;
    }

    private bool SpecialSpellCastRules() {
        return (Input.GetButton("a_button" + AxesSuffix) ||
                Input.GetButton("b_button" + AxesSuffix) ||
                Input.GetButtonDown("x_button" + AxesSuffix) ||
                Input.GetButton("y_button" + AxesSuffix));
    }

    public override bool Swing(Vector3 myForward, Vector3 myRight) { 
        bool doesSwing = base.Swing(myForward, myRight);
        if (!attacking) {
            arm.Unsheath();
            attacking = true;
        }
        arm.Swing(myForward, myRight);
        return doesSwing;
    }
}
