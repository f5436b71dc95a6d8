/*
 * A Denizen that adds nothing to what Denizen supplies.
 */
using UnityEngine;

public class Slasher : Denizen {
}
