// Drives the arena as the start does: typed input by name and frames of the stand-in.
using System.Linq;
using UnityEngine;
using Assets;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Play {
    public readonly Arena arena = Arena.Build();

    public void Step(int frames = 1) { for (int i = 0; i < frames; i++) Engine.Step(); }
    // Runs frames until done says so, at most `frames`.
    public void StepUntil(int frames, System.Func<bool> done) { for (int i = 0; i < frames && !done(); i++) Engine.Step(); }
    public void Hold(string name, float value = 1f) { Input.Set(name, value); }
    public void Release(string name) { Input.Set(name, 0f); }
    public void Press(string name) {
        Hold(name);
        Step();
        Release(name);
        Step();
    }

    // Moves the reticle east `choice` times and submits; the character is then started.
    public T Choose<T>(int choice, string suffix = "_1") where T : PlayerScript {
        Step();
        for (int i = 0; i < choice; i++) Press("Horizontal" + suffix);
        Press("Submit" + suffix);
        Step(25);
        return (suffix == "_1" ? arena.slot1 : arena.slot2).GetComponentInChildren<T>();
    }

    // Places a spawned character, body and all, at a point and lets it settle.
    public void Put(Component who, Vector3 at, int frames = 25) {
        who.transform.position = at;
        who.GetComponent<Rigidbody>().velocity = Vector3.zero;
        Step(frames);
    }

    // A point a little above c and dz along z from it, where a hovering character meets it.
    public static Vector3 Near(Component c, float dz) {
        return c.transform.position + new Vector3(0, 0.7f, dz);
    }

    public static T[] All<T>() where T : Component {
        return Engine.Roots.SelectMany(g => g.GetComponentsInChildren<T>()).ToArray();
    }
}
