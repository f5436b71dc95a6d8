// Tests of the rules under the player jobs: blocking, HP, arms, prayers, wands, the select
// screen and the Empath's roster.
using System.Linq;
using System.Reflection;
using UnityEngine;
using Assets;
using Xunit;

/// <summary>
/// Each test builds a fresh Play scene, picks characters with Choose&lt;T&gt;, and then drives it
/// with held, pressed and released input axes and a counted number of steps. It then checks what
/// the rules under the player jobs leave behind: arm angles, active wands, hit points, prayer
/// timing, spawned projectiles, canvas selection, minions and grip traction. Spawned objects are
/// tallied through the Count helper. The grip test calls the private trigger handlers by
/// reflection, so it can feed chosen colliders without real physics contacts.
/// </summary>
public class CharacterRuleTests {
    /// <summary>
    /// Counts every Transform in the scene whose name matches exactly, so spawned projectiles must
    /// be looked up with Unity's "(Clone)" suffix, and each instance counts once.
    /// </summary>
    static int Count(string name) {
        return Play.All<Transform>().Count(t => t.name == name);
    }

    [Fact]
    public void ASwingBlocksSpellsAndASpellBlocksSwings() {
        var play = new Play();
        var el = play.Choose<Elementalist>(0);
        // With no wand swap delay, only the spell's block holds the arm back.
        el.WandSwapDownTime = 0f;
        // The swing is checked first, so a face button pressed in the same frame is lost.
        play.Hold("AttackRight_1");
        play.Hold("y_button_1");
        // Both inputs are held for this one shared step.
        play.Step();
        play.Release("y_button_1");
        play.Release("AttackRight_1");
        // After the shared step the arm points right, within 5 degrees, and the b wand is still
        // the visible one, which shows the y press in that step was dropped.
        Assert.True(Vector3.Angle(el.arm.transform.up, Vector3.right) < 5f);
        Assert.True(el.arm.bWand.gameObject.activeSelf);
        // Six steps pass before the y press, so it lands in a step with no swing.
        play.Step(6);
        play.Press("y_button_1");
        Assert.True(el.arm.yWand.gameObject.activeSelf);
        // The y wand's spell now holds the arm: two held steps leave it still pointing right, and
        // only after four more does it reach forward.
        play.Hold("AttackForward_1");
        play.Step(2);
        Assert.True(Vector3.Angle(el.arm.transform.up, Vector3.right) < 5f);
        play.Step(4);
        Assert.True(Vector3.Angle(el.arm.transform.up, Vector3.forward) < 5f);
    }

    [Fact]
    public void HitPointsStayBetweenZeroAndMaxAndZeroKills() {
        var play = new Play();
        var el = play.Choose<Elementalist>(0);
        // Put moves the character and runs the given number of steps; two steps on the holy sphere
        // must leave currentHP exactly at maxHP, never above it.
        play.Put(el, play.arena.holySphere.transform.position + Vector3.up, 2);
        Assert.Equal(el.maxHP, el.currentHP);
        // From 10 HP, two steps on the hot sphere reach zero; the character is then destroyed,
        // which Unity's overloaded == null detects, and canvas1 is active again.
        el.currentHP = 10f;
        play.Put(el, play.arena.hotSphere.transform.position + Vector3.up, 2);
        Assert.True(el == null);
        Assert.True(play.arena.canvas1.gameObject.activeSelf);
    }

    [Fact]
    public void TheWeaponArmTurnsAtItsAlacrityBanksSlashesAndCyclesKeepTheDrawnState() {
        var play = new Play();
        var pal = play.Choose<Paladin>(1);
        play.Hold("AttackForward_1");
        play.Step();
        // After one held step the arm has turned from up by exactly swingAlacrity times that
        // step's deltaTime.
        Assert.Equal(pal.arm.swingAlacrity * Time.deltaTime, Vector3.Angle(Vector3.up, pal.arm.transform.up), 0);
        play.Step();
        // There is no slash after two held steps, one after three and two after five, so slashes
        // keep coming while the attack stays held.
        Assert.Equal(0, Count("WindSlash(Clone)"));
        play.Step();
        Assert.Equal(1, Count("WindSlash(Clone)"));
        play.Step(2);
        Assert.Equal(2, Count("WindSlash(Clone)"));
        // Cycling while drawn swaps to the mace and leaves exactly one WeaponController; after
        // Sheath, cycling leaves no weapon at all.
        pal.arm.CycleWeapon();
        Assert.IsType<PaladinMaceController>(pal.GetComponentsInChildren<WeaponController>().Single());
        pal.arm.Sheath();
        pal.arm.CycleWeapon();
        Assert.Empty(pal.GetComponentsInChildren<WeaponController>());
    }

    [Fact]
    public void APrayerLingersAfterReleaseAndConcludesOnce() {
        var play = new Play();
        var pal = play.Choose<Paladin>(1);
        Prayer prayer = pal.parm.yPrayer;
        play.Hold("y_button_1");
        play.Step();
        // continuousSince is stamped on the first held step and must not move during 30 more held
        // steps.
        float since = prayer.continuousSince;
        play.Step(30);
        Assert.Equal(since, prayer.continuousSince);
        play.Release("y_button_1");
        // Ten steps after release the prayer is still running and has not fired yet.
        play.Step(10);
        Assert.True(prayer.praying && prayer.gameObject.activeSelf);
        Assert.Equal(0, Count("PrayerFireball(Clone)"));
        // By twenty steps after release it has ended and spawned fireballs, and ten more steps add
        // none, so it concludes once.
        play.Step(10);
        Assert.False(prayer.praying || prayer.gameObject.activeSelf);
        int fireballs = Count("PrayerFireball(Clone)");
        Assert.True(fireballs > 0);
        play.Step(10);
        Assert.Equal(fireballs, Count("PrayerFireball(Clone)"));
    }

    [Fact]
    public void WandsFireOnReloadTimeAndIdleTimeBanksNoShots() {
        var play = new Play();
        var el = play.Choose<Elementalist>(0);
        // The a button selects a wand, and six steps pass before firing starts.
        play.Press("a_button_1");
        play.Step(6);
        play.Hold("AttackUp_1");
        // Fifty held steps must yield four or five fireballs.
        play.Step(50);
        play.Release("AttackUp_1");
        Assert.InRange(Count("Fireball(Clone)"), 4, 5);
        // After 110 idle steps all fireballs are gone; one held step then fires exactly one, so
        // the idle time banked no extra shots.
        play.Step(110);
        Assert.Equal(0, Count("Fireball(Clone)"));
        play.Hold("AttackUp_1");
        play.Step();
        Assert.Equal(1, Count("Fireball(Clone)"));
        play.Release("AttackUp_1");
        play.Step(6);
        // The x wand draws lines instead; one held step after 60 idle steps must create exactly
        // one LineRenderer that starts at the wand, within a distance of 0.001 (the bound is on
        // the squared length, 1e-6).
        play.Press("x_button_1");
        play.Step(60);
        play.Hold("AttackUp_1");
        play.Step();
        Vector3 wand = el.arm.xWand.transform.position;
        Assert.Single(Play.All<LineRenderer>(), line => (line.positions[0] - wand).sqrMagnitude < 1e-6f);
    }

    [Fact]
    public void AHeldStickMovesOneStepAndAPartialTiltNone() {
        var play = new Play();
        PlayerCanvasSystem canvas = play.arena.canvas1;
        // One step runs before any stick input.
        play.Step();
        // A half tilt held for five steps leaves the selection on SelectElementalist, so partial
        // tilts do not move it.
        play.Hold("Horizontal_1", 0.5f);
        play.Step(5);
        Assert.Equal("SelectElementalist", canvas.currentSelection.name);
        // A full tilt held for five steps moves exactly one entry, to SelectPaladin, not one entry
        // per step.
        play.Hold("Horizontal_1");
        play.Step(5);
        Assert.Equal("SelectPaladin", canvas.currentSelection.name);
        play.Release("Horizontal_1");
        // A full downward tilt (-1) then moves to SelectEmpath.
        play.Hold("Vertical_1", -1f);
        play.Step(5);
        Assert.Equal("SelectEmpath", canvas.currentSelection.name);
        // The canvas holds a single Reticle, and it is the one owned by the current selection.
        Assert.Single(canvas.GetComponentsInChildren<Transform>(), t => t.name == "Reticle");
        Assert.True(canvas.currentSelection.myReticle.activeSelf);
    }

    [Fact]
    public void DeadMinionsLeaveRoomForNewOnes() {
        var play = new Play();
        var em = play.Choose<Empath>(2);
        // Pressing a, b and x thirty steps apart fills the roster with three minions.
        foreach (string button in new[] { "a", "b", "x" }) {
            play.Press(button + "_button_1");
            play.Step(30);
        }
        Denizen fallen = Play.All<Denizen>().First(d => d.name.StartsWith("Minion"));
        // One minion is dropped to y -30 and given two steps to die there.
        fallen.transform.position = new Vector3(0, -30, 0);
        play.Step(2);
        // The y press must then succeed, adding MinionY and bringing the count back to three.
        play.Press("y_button_1");
        Assert.Equal(3, Play.All<Denizen>().Count(d => d.name.StartsWith("Minion")));
        Assert.Contains(Play.All<Denizen>(), d => d.name == "MinionY(Clone)");
    }

    [Fact]
    public void GripsScoreWhatTheyTouchAndListEachEntry() {
        var play = new Play();
        RollingOneController rolling = play.arena.rolling;
        // Fifty steps let the rolling character settle before its height is read.
        play.Step(50);
        var gripternate = rolling.GetComponent<GripternateController>();
        float height = rolling.transform.position.y;
        // Upward rays return the inverse of the gap between the body's underside and the ground:
        // for example, height 1.5 with radius 0.5 gives 1/1.0 = 1, checked to one decimal. The
        // collider hit is Ground, while downward rays return 0 with a null collider.
        Assert.Equal(1f / (height - gripternate.myRadius), gripternate.TractionByRays(Vector3.up, out Collider ground), 1);
        Assert.Equal("Ground", ground.name);
        Assert.Equal(0f, gripternate.TractionByRays(Vector3.down, out Collider none));
        Assert.Null(none);
        GripController grip = rolling.GetComponentsInChildren<GripController>().Last();
        // OnTriggerEnter and OnTriggerExit are non-public, so reflection invokes them directly.
        MethodInfo enter = typeof(GripController).GetMethod("OnTriggerEnter", BindingFlags.Instance | BindingFlags.NonPublic);
        MethodInfo exit = typeof(GripController).GetMethod("OnTriggerExit", BindingFlags.Instance | BindingFlags.NonPublic);
        Collider floor = ground, sphere = play.arena.hotSphere.GetComponent<Collider>();
        // Floor enters twice, sphere once, and floor leaves once; a count of 2 means one floor
        // entry survives beside the sphere, so each entry is listed separately.
        enter.Invoke(grip, new object[] { floor });
        enter.Invoke(grip, new object[] { floor });
        enter.Invoke(grip, new object[] { sphere });
        exit.Invoke(grip, new object[] { floor });
        Assert.Equal(2, grip.CountMyOthers());
        // Traction toward up picks the floor with a score of 1; toward the direction from the
        // sphere to the grip it picks the sphere.
        Assert.Equal(1f, grip.Traction(Vector3.up, out Collider best), 3);
        Assert.Same(floor, best);
        Vector3 away = (grip.transform.position - sphere.transform.position).normalized;
        Assert.Equal(1f, grip.Traction(away, out best), 3);
        Assert.Same(sphere, best);
    }
}
