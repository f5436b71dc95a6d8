/*
 * Maps the a, b and y buttons to three prayers. Cast first ends any prayer whose linger deadline
 * has passed. It then starts or continues one held prayer, with a taking priority over b and b
 * over y.
 */
using UnityEngine;

public class PrayerArm : MonoBehaviour {
    public Assets.PlayerScript myMe;
    string AxesSuffix;
    Rigidbody rb;
    public float linger;
    public Prayer aPrayer;
    public Prayer bPrayer;
    public Prayer yPrayer;
    float aPrayerTill;
    float bPrayerTill;
    float yPrayerTill;

    // Use this for initialization
    void Start () {
        AxesSuffix = myMe.AxesSuffix;
        rb = GetComponentInParent<Rigidbody>();
        aPrayer.gameObject.SetActive(false);
        bPrayer.gameObject.SetActive(false);
        yPrayer.gameObject.SetActive(false);
    }
    
    public void Cast() {
        // Example: with linger 0.3, releasing a at 5 s sets aPrayerTill to 5.3; the first Cast
        // after 5.3 hides the prayer and calls StopPraying, which runs Conclude.
        if (aPrayer.gameObject.activeSelf && aPrayerTill < Time.time) {
            aPrayer.gameObject.SetActive(false);
            aPrayer.StopPraying();
        }
        if (bPrayer.gameObject.activeSelf && bPrayerTill < Time.time) {
            bPrayer.gameObject.SetActive(false);
            bPrayer.StopPraying();
        }
        if (yPrayer.gameObject.activeSelf && yPrayerTill < Time.time) {
            yPrayer.gameObject.SetActive(false);
            yPrayer.StopPraying();
        }
        if (Input.GetButton("a_button" + AxesSuffix)) {
            aPrayerTill = Time.time + linger;
            aPrayer.gameObject.SetActive(true);
            // Pray does nothing more while a prayer is already running, so holding the button only
            // refreshes the deadline.
            aPrayer.Pray();
        }
        else if (Input.GetButton("b_button" + AxesSuffix)) {
            bPrayerTill = Time.time + linger;
            bPrayer.gameObject.SetActive(true);
            bPrayer.Pray();
        }
        else if (Input.GetButton("y_button" + AxesSuffix)) {
            yPrayerTill = Time.time + linger;
            yPrayer.gameObject.SetActive(true);
            yPrayer.Pray();
        }
    }
}
