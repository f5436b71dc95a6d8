/*
 * Owns one player's slot: the spawn platform, viewport and input suffix. It spawns the chosen
 * character as a child and shows the select canvas again on death.
 */
using UnityEngine;
using Assets;

public class PlayerOverscript : MonoBehaviour {
    public GameObject myCanvas;
    public GameObject[] myCharacters;
    public GameObject myPlatform;
    public Team myTeam;
    public Team myAdversaries;
    public float bounce;
    public string AxesSuffix;
    public float ViewX;
    public float ViewY;
    public float ViewW;
    public float ViewH;
    public float deathFloor;

    // Use this for initialization
    void Start () {

    }
    
    // Update is called once per frame
    void Update () {

    }

    public void CharacterDeath() {
        myCanvas.SetActive(true);
    }

    public void SelectCharacter(int selectionIndex) {
        myCanvas.SetActive(false);
        // The index overload picks from myCharacters and does not set team or enemies.
        GameObject pc = Instantiate(myCharacters[selectionIndex], myPlatform.transform.position + Vector3.up*bounce, Quaternion.identity);
        pc.transform.parent = transform;
        pc.layer = 11;
        PlayerScript ps = pc.GetComponent<PlayerScript>();
        ps.AxesSuffix = AxesSuffix;
        ps.po = this;
        ps.deathFloor = deathFloor;
        pc.SetActive(true);
        Camera camera = pc.GetComponentInChildren<Camera>();
        camera.rect = new Rect(ViewX, ViewY, ViewW, ViewH);
    }

    public void SelectCharacter(GameObject pcPrefab) {
        myCanvas.SetActive(false);
        GameObject pc = Instantiate(pcPrefab, myPlatform.transform.position + Vector3.up*bounce, Quaternion.identity);
        // The character is inactive while its PlayerScript is configured, so it comes back with
        // AxesSuffix, po, deathFloor and teams already set.
        pc.SetActive(false);
        pc.transform.parent = transform;
        // Only the root's layer is set; children keep the prefab's layers.
        pc.layer = 11;
        PlayerScript ps = pc.GetComponent<PlayerScript>();
        ps.AxesSuffix = AxesSuffix;
        ps.po = this;
        ps.deathFloor = deathFloor;
        ps.team = myTeam;
        ps.enemies = myAdversaries;
        pc.SetActive(true);
        Camera camera = pc.GetComponentInChildren<Camera>();
        // Rect is in viewport fractions; for example, ViewX 0, ViewY 0, ViewW 0.5 and ViewH 1 give
        // the left half of the screen.
        camera.rect = new Rect(ViewX, ViewY, ViewW, ViewH);
    }

    public void ChangePlatform(GameObject newPlatform) {
        // Only later spawns use the new platform.
        myPlatform = newPlatform;
    }
}
