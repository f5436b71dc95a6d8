/*
 * A DenizenArm with no members of its own.
 */
using UnityEngine;

public class StiffArm : DenizenArm {
}
