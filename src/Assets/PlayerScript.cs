/*
 * Base for player characters. Each frame it moves the body, then tries a swing and then a spell,
 * each blocked for a time after the other. It then updates the camera and checks the death floor.
 * Damage goes through myNature, is clamped to 0–maxHP, updates the life bars, and kills the
 * character at zero.
 */
using UnityEngine;
using Assets;
using UnityEngine.UI;

namespace Assets {
    public class PlayerScript : SlashObject {
        public Nature myNature;
        public string AxesSuffix;
        public GripRays grip_rays;
        public GameObject mySelf;
        public float radius;
        public Mobility mobility;
        public CameraController eye;
        public SkinController skin;
        // for eventually AIs
        public Team enemies;
        public float maxHP;
        public float currentHP;
        public float swingBlocksSpellFor;
        public float spellBlocksSwingFor;
        float swingReadyAt;
        float spellReadyAt;
        public Text myText;
        public Text myOtherText;

        public PlayerOverscript po;

        // Use this for initialization
        public virtual void Start() {
            currentHP = maxHP;
            swingReadyAt = spellReadyAt = Time.time;
            eye.gameObject.SetActive(true);
        }

        // Update is called once per frame
        public override void Update() {
            skin.LookThisWay(mobility.MobilityUpdate(eye.myForward(), eye.myRight()));
            // The swing is checked first, and a successful swing pushes spellReadyAt forward, so
            // with a positive swingBlocksSpellFor no spell can start this frame. Example: a swing
            // at 10 s with a 0.5 s block stops spells until 10.5 s.
            if (Time.time >= swingReadyAt && Swing(eye.myForward(), eye.myRight()))
                spellReadyAt = Time.time+swingBlocksSpellFor;
            if (Time.time >= spellReadyAt && SpellCast())
                swingReadyAt = Time.time+spellBlocksSwingFor;
            eye.EyeUpdate();
            // Falling below deathFloor tells po to show the select canvas and destroys this
            // character.
            if (transform.position.y < deathFloor) {
                po.CharacterDeath();
                Destroy(gameObject);
            }
            base.Update();
        }

        public virtual bool SpellCast() {
            return (Input.GetButton("a_button" + AxesSuffix) ||
                    Input.GetButton("b_button" + AxesSuffix) ||
                    Input.GetButton("x_button" + AxesSuffix) ||
                    Input.GetButton("y_button" + AxesSuffix));
        }

        public virtual bool Swing(Vector3 myForward, Vector3 myRight) {
            return (Input.GetButton("AttackUp" + AxesSuffix) ||
                    Input.GetButton("AttackDown" + AxesSuffix) ||
                    (Input.GetAxis("AttackForward" + AxesSuffix) != 0.0f) ||
                    (Input.GetAxis("AttackRight" + AxesSuffix) != 0.0f));
        }

        public override void ApplyDamage(Damage incomingDamage) {
            // ProcessDamage's result is subtracted, so a negative result raises HP, capped at
            // maxHP.
            currentHP -= myNature.ProcessDamage(incomingDamage);
            currentHP = Mathf.Max(currentHP, 0.0f);
            currentHP = Mathf.Min(currentHP, maxHP);
            skin.SetLifeBars(currentHP/maxHP);
            // Example: maxHP 100, HP 30 and 45 processed damage give −15, which is clamped to 0,
            // so the character dies.
            if (currentHP == 0.0f) {
                po.CharacterDeath();
                Destroy(gameObject);
            }
        }
    }
}
