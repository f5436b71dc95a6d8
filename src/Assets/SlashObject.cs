/*
 * Keeps a hittable object's transform registered in a Team grid while the object is enabled.
 * OnEnable adds it and stores its cell, Update moves it between cells only while its rigidbody is
 * awake, and OnDisable removes it from the stored cell. ApplyDamage does nothing here, so
 * subclasses can override it.
 */
using UnityEngine;

namespace Assets {
    public class SlashObject : MonoBehaviour {
        public float deathFloor;
        public Team team;
        public int teamX;
        public int teamZ;

        private Rigidbody sorb;
        // Use this for initialization
        public virtual void OnEnable() {
            if (team) {
                team.InitializePosition(transform, out teamX, out teamZ);
            }
            sorb = GetComponent<Rigidbody>();
        }

        // Update is called once per frame
        public virtual void Update() {
            if (team && sorb && !sorb.IsSleeping()) {
                team.UpdatePosition(transform, ref teamX, ref teamZ);
            }
        }

        public virtual void OnDisable() {
            if (team) {
                team.RemovePosition(transform, teamX, teamZ);
            }
        }

        public virtual void ApplyDamage(Damage d) {
        }
    }
}
