// One test a player job, through the scene that Arena builds.
using System.Linq;
using UnityEngine;
using Assets;
using Xunit;

/// <summary>
/// Each test builds its own Play, and so its own Arena, and drives everything through the static
/// Engine and Input. Play.Press costs two frames: one held and one released.
/// </summary>
public class PlayerJobTests {
    [Fact]
    public void SubmitSpawnsTheChosenCharacterOnItsTeamWithItsView() {
        var play = new Play();
        // Choice 1 with suffix _2 drives the second player's reticle: one Horizontal_2 press moves
        // it east one step, then Submit_2 and 25 settling frames. That is why the Paladin is
        // looked up under slot2.
        var paladin = play.Choose<Paladin>(1, "_2");
        Assert.NotNull(paladin);
        Assert.False(play.arena.canvas2.gameObject.activeSelf);
        // Player two's camera covers the right half of the screen: x starts at 0.5 with width 0.5
        // and full height.
        Assert.Equal(new Rect(0.5f, 0, 0.5f, 1), paladin.GetComponentInChildren<Camera>().rect);
        Assert.Equal(11, paladin.gameObject.layer);
        // With a radius of 1, findNearest returns the paladin's own transform, which shows that
        // spawning registered it with the heroes team.
        Assert.Same(paladin.transform, play.arena.heroes.findNearest(paladin.transform, 1f));
        Assert.InRange(paladin.transform.position.x, 5f, 7f);
        Assert.InRange(paladin.transform.position.y, 1.2f, 2.5f);
    }

    [Fact]
    public void HoldingRunForwardMovesTheCharacterAndTurnsItsSkin() {
        var play = new Play();
        var el = play.Choose<Elementalist>(0);
        Vector3 start = el.transform.position;
        // Nothing releases RunForward_1, so the axis stays at 1 for all 50 frames.
        play.Hold("RunForward_1");
        play.Step(50);
        Vector3 moved = el.transform.position - start;
        Assert.True(moved.z > 1.5f, "moved " + moved);
        Assert.InRange(el.transform.position.y, 1f, 2.5f);
        // The skin, not the body, is what turns: it must face world forward within 10 degrees
        // after running along +z.
        Assert.True(Vector3.Angle(el.skin.transform.forward, Vector3.forward) < 10f);
    }

    [Fact]
    public void CameraPansZoomsAndPitchesWithinItsLimits() {
        var play = new Play();
        var el = play.Choose<Elementalist>(0);
        Transform eye = el.eye.transform;
        Vector3 offset = eye.position - el.transform.position;
        play.Hold("ZoomCam_1");
        play.Step();
        play.Release("ZoomCam_1");
        Vector3 zoomed = eye.position - el.transform.position;
        // One frame of zoom scales the camera distance by exp(-zoomSpeed·dt), checked to 2
        // decimals. For example, zoomSpeed 2 and a 0.02 s frame give exp(-0.04) ≈ 0.961.
        Assert.Equal(offset.magnitude * Mathf.Exp(-el.eye.zoomSpeed * Time.deltaTime), zoomed.magnitude, 2);
        Vector3 before = el.eye.myForward();
        play.Hold("PanCam_1");
        play.Step(10);
        play.Release("PanCam_1");
        // Ten frames of panning must turn the camera's forward by more than 10 degrees.
        Assert.True(Vector3.Angle(before, el.eye.myForward()) > 10f);
        // Pitched toward the top, the camera stops within one step of minCamPitch: a step out of
        // range is dropped.
        play.Hold("PitchCam_1");
        play.Step(100);
        float pitch = Vector3.Angle(Vector3.up, eye.position - el.transform.position);
        Assert.InRange(pitch, el.eye.minCamPitch, el.eye.minCamPitch + el.eye.pitchSpeed * Time.deltaTime * Mathf.Rad2Deg);
        // PitchCam_1 is still held here, so ten more frames leaving the angle within 1 degree show
        // the camera is pinned at the limit.
        play.Step(10);
        Assert.Equal(pitch, Vector3.Angle(Vector3.up, eye.position - el.transform.position), 1);
    }


    [Fact]
    public void HeatHurtsHolinessHealsAndAFallBringsTheCanvasBack() {
        var play = new Play();
        var el = play.Choose<Elementalist>(0);
        LifeBar bar = el.skin.lifebars[0];
        // Five frames just above the hot sphere take HP to 85, and the life bar's z scale follows
        // as 0.85 to 3 decimals.
        play.Put(el, play.arena.hotSphere.transform.position + Vector3.up, 5);
        Assert.Equal(85f, el.currentHP);
        Assert.Equal(0.85f, bar.transform.localScale.z, 3);
        // The holy sphere brings HP back up to 100 in the same five frames.
        play.Put(el, play.arena.holySphere.transform.position + Vector3.up, 5);
        Assert.Equal(100f, el.currentHP);
        // A fall to y -30 destroys the character, so Unity's overloaded == reports it as null.
        // Canvas1 comes back, which lets Choose pick again, here the third character with two east
        // presses.
        play.Put(el, new Vector3(0, -30, -40), 2);
        Assert.True(el == null);
        Assert.True(play.arena.canvas1.gameObject.activeSelf);
        Assert.NotNull(play.Choose<Empath>(2));
    }

    [Fact]
    public void FaceButtonsSwapWandsAndTheAttackAxesAimTheArm() {
        var play = new Play();
        var el = play.Choose<Elementalist>(0);
        // The b wand is the one active at spawn.
        Assert.True(el.arm.bWand.gameObject.activeSelf);
        play.Press("x_button_1");
        play.Step();
        Assert.True(el.arm.xWand.gameObject.activeSelf);
        // After the x swap, the x wand is the only one of the four that is active.
        Assert.False(el.arm.bWand.gameObject.activeSelf || el.arm.aWand.gameObject.activeSelf || el.arm.yWand.gameObject.activeSelf);
        // The arm stays still for WandSwapDownTime after the swap, then aims.
        play.Hold("AttackRight_1");
        play.Step(7);
        // Seven frames into AttackRight_1 the arm is still more than 45 degrees off +x. Ten frames
        // later it aims within 5 degrees.
        Assert.True(Vector3.Angle(el.arm.transform.up, Vector3.right) > 45f);
        play.Step(10);
        Assert.True(Vector3.Angle(el.arm.transform.up, Vector3.right) < 5f);
    }

    [Fact]
    public void FireballsFlyPushTheWielderBackAndHurtWhatTheyHit() {
        var play = new Play();
        var el = play.Choose<Elementalist>(0);
        Denizen bear = play.arena.bear;
        // Pressing a selects the a wand before the character is placed 5 units behind the bear
        // along z.
        play.Press("a_button_1");
        play.Put(el, Play.Near(bear, -5f), 10);
        play.Hold("AttackForward_1");
        play.Step();
        // A single frame of AttackForward_1 fires and pushes the wielder back along -z faster than
        // 1 unit per second.
        Assert.True(el.GetComponent<Rigidbody>().velocity.z < -1f);
        play.Release("AttackForward_1");
        // Exactly one fireball exists after that frame. After 25 more frames the bear has lost at
        // least 5 HP and no fireball remains.
        Assert.Single(Play.All<BulletScript>(), b => b.name == "Fireball(Clone)");
        play.Step(25);
        Assert.True(bear.currentHP <= bear.maxHP - 5f, "bear HP " + bear.currentHP);
        Assert.DoesNotContain(Play.All<BulletScript>(), b => b.name == "Fireball(Clone)");
    }

    [Fact]
    public void TheIceBeamHurtsWithColdAndLeavesABlockThatMelts() {
        var play = new Play();
        var el = play.Choose<Elementalist>(0);
        Denizen bear = play.arena.bear;
        play.Put(el, Play.Near(bear, -4f), 2);
        play.Hold("AttackForward_1");
        // This uses the default b wand: ten frames of its beam from 4 units away must cost the
        // bear more than 1.5 HP.
        play.Step(10);
        play.Release("AttackForward_1");
        Assert.True(bear.currentHP < bear.maxHP - 1.5f, "bear HP " + bear.currentHP);
        // The character moves to an open spot far from the bear so that the downward shot leaves
        // exactly one IceBlock, which Single would reject otherwise.
        play.Put(el, new Vector3(-20, 1.5f, -40), 5);
        play.Hold("AttackDown_1");
        play.Step();
        play.Release("AttackDown_1");
        IceBlock block = Play.All<IceBlock>().Single();
        Assert.InRange(block.transform.position.y, 0.3f, 0.7f);
        float side = block.transform.localScale.x;
        // Fifty frames later the block's x scale has shrunk, which is the melting.
        play.Step(50);
        Assert.True(block.transform.localScale.x < side);
    }

    [Fact]
    public void ForkedLightningHurtsWhatItReaches() {
        var play = new Play();
        var el = play.Choose<Elementalist>(0);
        Denizen bear = play.arena.bear;
        play.Press("x_button_1");
        play.Put(el, Play.Near(bear, -2.5f), 6);
        play.Hold("AttackForward_1");
        // AttackDown_1 at 0.3 angles the aim slightly down while the forward axis is full.
        play.Hold("AttackDown_1", 0.3f);
        play.Step(10);
        Assert.True(bear.currentHP < bear.maxHP - 1f, "bear HP " + bear.currentHP);
        // Any LineRenderer left in the scene counts as the drawn lightning.
        Assert.NotEmpty(Play.All<LineRenderer>());
    }

    [Fact]
    public void TheWindPushesTheWielderAndWhatIsInItsSphere() {
        var play = new Play();
        var el = play.Choose<Elementalist>(0);
        Rigidbody hover = play.arena.hover;
        play.Press("y_button_1");
        // The character is placed 3 units behind the hover body along z, so the wind sphere
        // reaches it when fired forward.
        play.Put(el, hover.position + new Vector3(0, 0, -3), 6);
        play.Hold("AttackForward_1");
        play.Step(10);
        Assert.True(el.arm.yWand.GetComponent<WindWand>().windSphere.gameObject.activeSelf);
        Assert.True(hover.velocity.z > 0.5f, "hover " + hover.velocity);
        // Unlike the fireball's recoil, the wind pushes its wielder forward along +z, as it does
        // the hovering body.
        Assert.True(el.GetComponent<Rigidbody>().velocity.z > 0.3f);
    }

    [Fact]
    public void PaladinCyclesWeaponsPrayerSheathesAndTheNextSwingDraws() {
        var play = new Play();
        var pal = play.Choose<Paladin>(1);
        var weapons = pal.GetComponentsInChildren<WeaponController>();
        Assert.Single(weapons);
        // The paladin starts with exactly one weapon controller, the sword.
        Assert.IsType<PaladinSwordController>(weapons[0]);
        play.Press("x_button_1");
        // The six extra frames after the x press let the sword give way to the mace.
        play.Step(6);
        Assert.IsType<PaladinMaceController>(pal.GetComponentsInChildren<WeaponController>().Single());
        play.Hold("a_button_1");
        play.Step(3);
        // After three frames of a, no weapon controller remains and the a prayer is showing.
        Assert.Empty(pal.GetComponentsInChildren<WeaponController>());
        Assert.True(pal.parm.aPrayer.gameObject.activeSelf);
        play.Release("a_button_1");
        play.Hold("AttackForward_1");
        play.Step(20);
        // Attacking again draws the mace, the last weapon chosen, not the sword, and the arm ends
        // within 5 degrees of forward.
        Assert.IsType<PaladinMaceController>(pal.GetComponentsInChildren<WeaponController>().Single());
        Assert.True(Vector3.Angle(pal.arm.transform.up, Vector3.forward) < 5f);
    }

    [Fact]
    public void TheSwordHurtsLoudlyAndLaunchesWindSlashes() {
        var play = new Play();
        var pal = play.Choose<Paladin>(1);
        Denizen bear = play.arena.bear;
        play.Put(pal, Play.Near(bear, -2.2f), 2);
        play.Hold("AttackForward_1");
        play.Hold("AttackDown_1", 0.3f);
        play.Step(6);
        // Within six frames of a downward-angled forward swing, at least one WindSlash has been
        // launched.
        Assert.Contains(Play.All<BulletScript>(), b => b.name == "WindSlash(Clone)");
        play.Step(10);
        Assert.True(bear.currentHP <= bear.maxHP - 15f, "bear HP " + bear.currentHP);
        // With minSlash under one frame's turn, the arm still turns just that frame's turn, with
        // a slash for each whole minSlash of it and one more if the banked angle fills.
        pal.arm.minSlash = 4f;
        Vector3 aim = pal.arm.transform.up;
        BulletScript[] earlier = Play.All<BulletScript>();
        play.Release("AttackForward_1");
        play.Hold("AttackRight_1");
        play.Step();
        // The one-frame turn equals swingAlacrity·dt to 1 decimal, so a small minSlash neither
        // caps nor splits the arm's turn.
        Assert.Equal(pal.arm.swingAlacrity * Time.deltaTime, Vector3.Angle(aim, pal.arm.transform.up), 1);
        // Except(earlier) counts only this frame's new slashes. For example, a 13-degree turn
        // holds three whole 4-degree slashes, and a fourth appears only if banked angle completes
        // one.
        Assert.InRange(Play.All<BulletScript>().Except(earlier).Count(b => b.name == "WindSlash(Clone)"), 3, 4);
    }

    [Fact]
    public void TheMaceOnTheGroundMakesAThunderclapThatGrowsHurtsAndEnds() {
        var play = new Play();
        var pal = play.Choose<Paladin>(1);
        play.Press("x_button_1");
        play.Hold("AttackDown_1");
        // One x press selects the mace, and twenty frames of AttackDown_1 strike the ground to
        // make exactly one Thunderclap.
        play.Step(20);
        play.Release("AttackDown_1");
        Thunderclap clap = Play.All<Thunderclap>().Single();
        float scale = clap.transform.localScale.x;
        play.Step(45);
        Assert.True(clap.transform.localScale.x > scale);
        // The clap also hurts the paladin that made it.
        Assert.True(pal.currentHP < pal.maxHP);
        play.Step(40);
        // About 85 frames after it appears, the clap has been destroyed.
        Assert.True(clap == null);
    }

    [Fact]
    public void TheShieldStrikesForOneAndPassesOverTheGround() {
        var play = new Play();
        var pal = play.Choose<Paladin>(1);
        Denizen bear = play.arena.bear;
        play.Press("x_button_1");
        // Two x presses cycle from sword to mace to shield.
        play.Press("x_button_1");
        play.Hold("AttackDown_1");
        play.Step(20);
        Assert.IsType<PaladinShieldController>(pal.GetComponentsInChildren<WeaponController>().Single());
        Assert.Empty(Play.All<Thunderclap>());
        // With the shield, pressing down makes no clap and leaves the body nearly still, under 0.5
        // in speed.
        Assert.True(pal.GetComponent<Rigidbody>().velocity.magnitude < 0.5f);
        play.Release("AttackDown_1");
        play.Put(pal, Play.Near(bear, -2f), 20);
        float hp = bear.currentHP;
        play.Hold("AttackForward_1");
        play.Step(20);
        // Twenty frames of forward strikes against the bear cost it 1 HP in total, to 1 decimal,
        // so the shield hits once and not once per frame.
        Assert.Equal(hp - 1f, bear.currentHP, 1);
    }

    [Fact]
    public void TheLuminousAuraHealsThePrayingCharacter() {
        var play = new Play();
        var pal = play.Choose<Paladin>(1);
        play.Put(pal, play.arena.hotSphere.transform.position + Vector3.up, 5);
        // The paladin is moved away from the heat before reading HP, so the aura's healing is
        // measured from a fixed 85.
        play.Put(pal, new Vector3(-6, 1.5f, -40), 5);
        Assert.Equal(85f, pal.currentHP);
        play.Hold("a_button_1");
        play.Step(100);
        Assert.True(pal.currentHP > 90f, "HP " + pal.currentHP);
    }

    [Fact]
    public void TheStoicAuraSlowsBodiesInIt() {
        // This run sets the baseline speed: running alone for 60 frames.
        var free = new Play();
        var runner = free.Choose<Paladin>(1);
        free.Hold("RunForward_1");
        free.Step(60);
        var slowed = new Play();
        var stoic = slowed.Choose<Paladin>(1);
        slowed.Hold("RunForward_1");
        slowed.Hold("b_button_1");
        slowed.Step(60);
        // Holding b_button_1 as well must leave the z speed below 80% of the baseline run.
        Assert.True(stoic.GetComponent<Rigidbody>().velocity.z < runner.GetComponent<Rigidbody>().velocity.z * 0.8f);
    }

    [Fact]
    public void TheIntercessoryPrayerSpiralsAndOnReleaseThrowsArcsAndFireballs() {
        var play = new Play();
        var pal = play.Choose<Paladin>(1);
        Transform prayer = pal.parm.yPrayer.transform;
        play.Hold("y_button_1");
        play.Step(50);
        // After 50 held frames, the y prayer's horizontal offset from its parent lies between 0.8
        // and 1.2, and no arcs have been drawn yet.
        Assert.InRange(new Vector3(prayer.localPosition.x, 0, prayer.localPosition.z).magnitude, 0.8f, 1.2f);
        Assert.Empty(Play.All<LineRenderer>());
        play.Release("y_button_1");
        play.Step(20);
        Assert.NotEmpty(Play.All<LineRenderer>());
        // Releasing it throws arcs, seen as LineRenderers, and PrayerFireball bullets within 20
        // frames.
        Assert.Contains(Play.All<BulletScript>(), b => b.name == "PrayerFireball(Clone)");
    }

    [Fact]
    public void EmpathSummonsUpToMaxMinionsAndSendsThemADiversion() {
        var play = new Play();
        var em = play.Choose<Empath>(2);
        // Summoned in front of a monster, the minions bite it for more than its ageing.
        Rammer rammer = play.arena.rammer;
        play.Put(em, Play.Near(rammer, -10f), 1);
        // A press within the last summon's cooldown summons nothing.
        play.Press("a_button_1");
        play.Press("b_button_1");
        // The a press summoned a minion, and the b press in its cooldown did not, so exactly one
        // exists.
        Assert.Single(Play.All<Denizen>(), d => d.name.StartsWith("Minion"));
        // These frames let the cooldown pass before the next presses.
        play.Step(28);
        foreach (string button in new[] { "b", "x", "y" }) {
            play.Press(button + "_button_1");
            play.Step(30);
        }
        // Ageing alone would cost aging·(Time.time + 1), which allows one extra second. The
        // minions must have done more damage than that.
        Assert.True(rammer.currentHP < rammer.maxHP - rammer.aging * (Time.time + 1f), "rammer HP " + rammer.currentHP);
        Denizen[] minions = Play.All<Denizen>().Where(d => d.name.StartsWith("Minion")).ToArray();
        // After one summon and three more presses, only three minions exist, so at least one press
        // summoned nothing.
        Assert.Equal(3, minions.Length);
        Assert.All(minions, m => Assert.Same(play.arena.heroes, m.team));
        Assert.All(minions, m => Assert.Same(play.arena.monsters, m.enemy));
        play.Hold("AttackForward_1");
        play.Step(3);
        // Three frames of AttackForward_1 set every minion's diversion to z 8, to 1 decimal.
        Assert.All(minions, m => Assert.Equal(8f, m.myDiversion.position.z, 1));
        float z = minions.Average(m => m.transform.position.z);
        play.Step(100);
        // In the next 100 frames the minions' average z must rise by more than 2 as they head for
        // it.
        Assert.True(minions.Average(m => m.transform.position.z) > z + 2f);
    }

    [Fact]
    public void SteppingOnTheOtherPlatformMakesItTheSpawnPlatform() {
        var play = new Play();
        var el = play.Choose<Elementalist>(0);
        play.Hold("RunForward_1");
        play.Step(200);
        // Running 200 frames reaches the other platform, which becomes slot1's platform.
        Assert.Same(play.arena.otherPlatform.gameObject, play.arena.slot1.myPlatform);
        play.Put(el, new Vector3(0, -30, 0), 2);
        var next = play.Choose<Elementalist>(0);
        // After the fall, the next character spawns with z between -35 and -31, that is, on the
        // new platform.
        Assert.InRange(next.transform.position.z, -35f, -31f);
    }
}
