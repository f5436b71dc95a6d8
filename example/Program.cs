// The start: builds the arena and reads typed commands, one per line, on standard input.
using System;
using System.Globalization;
using UnityEngine;

public static class Program {
    public static void Main() {
        Arena.Build();
        string line;
        // Reads until the end of input or a quit command.
        while ((line = Console.ReadLine()) != null) {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            // A command without a number uses 1: "hold Fire" sets the input to 1 and "step" runs
            // one step.
            float number = 1f;
            // The last word is parsed when there are three or more words, or two with step; "hold
            // Fire 0.5" parses 0.5, while "release Fire" is not parsed.
            bool hasNumber = words.Length > 2 || (words.Length == 2 && words[0] == "step");
            // Invariant culture, so "0.5" reads the same on any locale. The number check runs
            // before the command is matched, so "show a b" reports "not a number: b" instead of an
            // unknown command.
            if (hasNumber && !float.TryParse(words[words.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out number)) {
                Console.WriteLine("not a number: " + words[words.Length - 1]);
                continue;
            }
            switch (words[0]) {
                case "hold" when words.Length >= 2:
                    Input.Set(words[1], number);
                    break;
                case "release" when words.Length == 2:
                    Input.Set(words[1], 0f);
                    break;
                case "step":
                    // The cast truncates: "step 2.7" runs two steps, and "step 0" or a negative
                    // count runs none.
                    for (int i = 0; i < (int)number; i++) Engine.Step();
                    break;
                case "show" when words.Length == 1:
                    Show();
                    break;
                case "quit" when words.Length == 1:
                    return;
                default:
                    // Also reached by known commands with the wrong word count, such as "release
                    // Fire 1" or "quit now".
                    Console.WriteLine("unknown command: " + line.Trim() + " (hold NAME [VALUE], release NAME, step [N], show, quit)");
                    break;
            }
        }
    }

    static void Show() {
        Console.WriteLine($"time {Time.time:0.00}");
        foreach (GameObject g in Engine.Roots) Show(g.transform, "");
    }

    static void Show(Transform t, string indent) {
        GameObject g = t.gameObject;
        // An inactive object is skipped along with its whole subtree, so the inactive templates
        // and their children are not printed.
        if (!g.activeSelf) return;
        string line = indent + g.name + " " + t.position;
        var denizen = g.GetComponent<Denizen>();
        var player = g.GetComponent<Assets.PlayerScript>();
        if (denizen != null) line += $" HP {denizen.currentHP:0.#}/{denizen.maxHP:0.#} aggro {denizen.aggro:0.00}";
        if (player != null) line += $" HP {player.currentHP:0.#}/{player.maxHP:0.#}";
        var text = g.GetComponent<UnityEngine.UI.Text>();
        if (text != null) line += " \"" + text.text + "\"";
        var camera = g.GetComponent<Camera>();
        if (camera != null) line += " rect " + camera.rect;
        // Scale is printed only for ice blocks, thunderclaps and bullets, and only when its
        // squared length is not 3, the value for a unit scale.
        if (g.GetComponent<IceBlock>() != null || g.GetComponent<Thunderclap>() != null || g.GetComponent<BulletScript>() != null)
            if (t.localScale.sqrMagnitude != 3f) line += " scale " + t.localScale;
        Console.WriteLine(line);
        for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), indent + "  ");
    }
}
