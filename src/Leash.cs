/*
 * Holds two tuning values, slack and hooksConstant, and has no logic of its own.
 */
using UnityEngine;

public class Leash : MonoBehaviour {
    public float slack;
    public float hooksConstant;
}
