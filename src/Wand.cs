/*
 * Base wand holding a dps value, with virtual Start, Shoot and Update that do nothing until a
 * subclass overrides them.
 */
using UnityEngine;

public class Wand : MonoBehaviour {
    public float dps;

	// Use this for initialization
	virtual public void Start () {
	    
	}

    // Override this to describe the class-specific attack behavior.
    public virtual void Shoot() {
        
    }

	// Update is called once per frame
	virtual public void Update () {
	
	}
}
