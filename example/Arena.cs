// The scene, built in code as the engine would load it from a scene file.
using UnityEngine;

public class Arena {
    public static Arena Build() {
        Engine.Reset();
        var arena = new Arena();
        Engine.Load(() => { });
        return arena;
    }
}
