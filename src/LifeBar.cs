/*
 * Shrinks a bar along its local z axis to a health fraction clamped to 0–1, and recolours it to
 * match.
 */
using UnityEngine;

public class LifeBar : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void SetLifeBars(float fn) {
        float fzero = Mathf.Max(Mathf.Min(fn, 1.0f), 0.0f);
        Vector3 myScale = transform.localScale;
        myScale.z = fzero;
        transform.localScale = myScale;
        // Renderer.material gives this renderer its own material instance, so recolouring does not
        // affect other bars.
        Material m = GetComponent<Renderer>().material;
        float r, g, b;
        if (fzero >= 1.0f) {
            r = 0.0f;
            g = 1.0f;
            b = 1.0f;
        }
        else if (fzero > 0.5f) {
            // Above half, red rises as health falls, so 0.75 gives (0.5, 1, 0). At or below half,
            // green is fzero/2, so 0.4 gives (1, 0.2, 0); green drops from 1 to 0.25 at 0.5.
            r = 2.0f-2.0f*fzero;
            g = 1.0f;
            b = 0.0f;
        }
        else {
            r = 1.0f;
            g = fzero/2.0f;
            b = 0.0f;
        }
        var color = new Color(r, g, b, 1.0f);
        m.SetColor("_Color", color);
        GetComponent<Renderer>().material = m;
    }
}
