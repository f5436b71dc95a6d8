/*
 * Turns the visible skin to face the character's aim, and passes a value to every LifeBar it
 * holds.
 */
using UnityEngine;

public class SkinController : MonoBehaviour
{
    public LifeBar[] lifebars;

    // Use this for initialization
    void Start()
    {

    }
    public void LookThisWay(Vector3 characterAim)
    {
        // A zero aim is skipped, because LookRotation needs a direction.
        if (characterAim.magnitude > 0) {
            transform.rotation = Quaternion.LookRotation(characterAim, Vector3.up);
        }
    }
    public void SetLifeBars(float fn) {
        foreach (LifeBar lifeBar in lifebars) {
            lifeBar.SetLifeBars(fn);
        }
    }
}
