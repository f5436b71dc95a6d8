/*
 * The character-select screen for one player. Stick input moves the selection between
 * SelectableCharacter neighbours, and only the current one shows its reticle. Submit hands its
 * prefab to the PlayerOverscript to spawn. One flag per direction makes a held stick move only one
 * step.
 */
using UnityEngine;

public class PlayerCanvasSystem : MonoBehaviour {
    public PlayerOverscript po;
    public SelectableCharacter currentSelection;
    bool northing;
    bool southing;
    bool easting;
    bool westing;
    string AxesSuffix;
    
    // Use this for initialization
    void Start () {
        AxesSuffix = po.AxesSuffix;
        if (currentSelection == null) {
            // If no choice is preset, the first SelectableCharacter in the hierarchy is used.
            currentSelection = GetComponentInChildren<SelectableCharacter>();
        }
        foreach(SelectableCharacter sc in GetComponentsInChildren<SelectableCharacter>()) {
            if (sc == currentSelection) {
                sc.myReticle.SetActive(true);
            }
            else {
                sc.myReticle.SetActive(false);
            }
        }
        northing = false;
        southing = false;
        easting = false;
        westing = false;
    }
    
    // Update is called once per frame
    void Update () {
        // Submit returns early, so there is no movement in the frame a character is chosen;
        // SelectCharacter also hides po.myCanvas.
        if (Input.GetButtonDown("Submit" + AxesSuffix)) {
            po.SelectCharacter(currentSelection.pcPrefab);
            return;
        }
        // GetAxisRaw must be exactly ±1, so a partial tilt does nothing. Directions are checked
        // south, north, west, east, so holding down-left moves south and then west in the same
        // frame.
        if (Input.GetAxisRaw("Vertical" + AxesSuffix) == -1) {
            // The step happens only on the first frame the direction is held; the flag resets once
            // the axis leaves -1.
            if (!southing) {
                currentSelection.myReticle.SetActive(false);
                currentSelection = currentSelection.south;
                currentSelection.myReticle.SetActive(true);
            }
            southing = true;
        }
        else {
            southing = false;
        }
        if (Input.GetAxisRaw("Vertical" + AxesSuffix) == 1) {
            if (!northing) {
                currentSelection.myReticle.SetActive(false);
                currentSelection = currentSelection.north;
                currentSelection.myReticle.SetActive(true);
            }
            northing = true;
        }
        else {
            northing = false;
        }
        if (Input.GetAxisRaw("Horizontal" + AxesSuffix) == -1) {
            if (!westing) {
                currentSelection.myReticle.SetActive(false);
                currentSelection = currentSelection.west;
                currentSelection.myReticle.SetActive(true);
            }
            westing = true;
        }
        else {
            westing = false;
        }
        if (Input.GetAxisRaw("Horizontal" + AxesSuffix) == 1) {
            if (!easting) {
                currentSelection.myReticle.SetActive(false);
                currentSelection = currentSelection.east;
                currentSelection.myReticle.SetActive(true);
            }
            easting = true;
        }
        else {
            easting = false;
        }
    }
}
