// One test a creature or prop job, through the scene that Arena builds.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Assets;
using Xunit;

/// <summary>
/// Each test places a chosen character near one creature or prop from the Arena scene, runs steps,
/// and checks the job's visible effect. The damage tests use StepUntil to stop at the first HP loss
/// and then compare the exact amount, so a single hit of known size is expected. Other tests check
/// state left after fixed step counts, such as aggro, idealD, spawned drones, bullets, skins,
/// platform poses, console output and the rolling character's texts.
/// </summary>
public class CreatureJobTests {
    [Fact]
    public void ACreatureGoesForANearCharacterAndCalmsDownAtItsDecayRate() {
        var play = new Play();
        var el = play.Choose<Elementalist>(0);
        Denizen bear = play.arena.bear;
        // Seventy-five steps near the bear must leave it targeting the character with aggro above
        // 0.2.
        play.Put(el, Play.Near(bear, -6f), 75);
        Assert.Same(el.transform, bear.currentTarget);
        Assert.True(bear.aggro > 0.2f);
        // The character is sent far below and 40 steps are allowed to settle; the next 50 steps
        // must then lower aggro by exactly one aggroDecayRate.
        play.Put(el, new Vector3(0, -30, 0), 2);
        play.Step(40);
        float aggro = bear.aggro;
        play.Step(50);
        Assert.Equal(aggro - bear.aggroDecayRate, bear.aggro, 3);
    }

    [Fact]
    public void ACreaturesNatureScoresItsDamageOnItsLifeBarsAndItDiesAtZero() {
        var play = new Play();
        Denizen bear = play.arena.bear;
        // Three steps inside the hot sphere cost at least 15 HP, and the first life bar's z scale
        // equals currentHP / maxHP.
        bear.transform.position = play.arena.hotSphere.transform.position;
        play.Step(3);
        Assert.True(bear.currentHP <= bear.maxHP - 15f);
        Assert.Equal(bear.currentHP / bear.maxHP, bear.mySkin.lifebars[0].transform.localScale.z, 3);
        // The bear steps away and then back onto the sphere, and the second stay kills it.
        bear.transform.position = new Vector3(-8, 5, -20);
        play.Step(3);
        bear.transform.position = play.arena.hotSphere.transform.position;
        play.Step(3);
        Assert.True(bear == null);
    }

    [Fact]
    public void TeethHurtThroughTheirNature() {
        var play = new Play();
        var el = play.Choose<Elementalist>(0);
        Denizen wolf = play.arena.wolf;
        // Ahead and to the side that the wolf is already turning to, toward its first waypoint.
        play.Put(el, Play.Near(wolf, -3f) - new Vector3(3f, 0, 0), 1);
        // The loop stops at the first HP loss, so the 4-point check measures one bite.
        play.StepUntil(150, () => el.currentHP < el.maxHP);
        Assert.Equal(el.maxHP - 4f, el.currentHP);
    }

    [Fact]
    public void TheSlashersBladeShowsWithAggroAndHurts() {
        var play = new Play();
        var pal = play.Choose<Paladin>(1);
        Slasher slasher = play.arena.slasher;
        // The blade is hidden before the slasher has any aggro.
        Assert.False(slasher.GetComponentInChildren<DenizenSwordArm>().denizenBlade.gameObject.activeSelf);
        play.Put(pal, Play.Near(slasher, -3f), 1);
        // The loop stops at the first hit; by then the blade shows and the hit has cost exactly 5
        // HP.
        play.StepUntil(150, () => pal.currentHP < pal.maxHP);
        Assert.True(slasher.GetComponentInChildren<DenizenSwordArm>().denizenBlade.gameObject.activeSelf);
        Assert.Equal(pal.maxHP - 5f, pal.currentHP);
    }

    [Fact]
    public void TheRammerBacksOffAfterASmash() {
        var play = new Play();
        var el = play.Choose<Elementalist>(0);
        Rammer rammer = play.arena.rammer;
        play.Put(el, Play.Near(rammer, -4f), 1);
        play.StepUntil(150, () => el.currentHP < el.maxHP);
        Assert.True(el.currentHP < el.maxHP);
        // Two steps after the hit, idealD is infinite so the rammer keeps away; 80 steps later it
        // is back to 0.
        play.Step(2);
        Assert.Equal(float.PositiveInfinity, rammer.idealD);
        play.Step(80);
        Assert.Equal(0f, rammer.idealD);
    }

    [Fact]
    public void TheBomberExplodesNearItsTargetAndHurtsIt() {
        var play = new Play();
        var el = play.Choose<Elementalist>(0);
        Bomber bomber = play.arena.bomber;
        play.Put(el, Play.Near(bomber, -2.5f), 1);
        // The bomber must be destroyed within 150 steps, costing the character exactly 20 HP.
        play.StepUntil(150, () => bomber == null);
        Assert.True(bomber == null);
        Assert.Equal(el.maxHP - 20f, el.currentHP);
    }

    [Fact]
    public void TheQueenBirthsNoMoreThanMaxDrones() {
        var play = new Play();
        var el = play.Choose<Elementalist>(0);
        Queen queen = play.arena.queen;
        // After 300 steps near the queen the drone count must equal maxDrones exactly, and every
        // drone belongs to the monsters team.
        play.Put(el, Play.Near(queen, -6f), 300);
        var drones = Play.All<Denizen>().Where(d => d.name == "Drone(Clone)").ToArray();
        Assert.Equal(queen.maxDrones, drones.Length);
        Assert.All(drones, d => Assert.Same(play.arena.monsters, d.team));
    }

    [Fact]
    public void TheSpittersShotHurtsItsTarget() {
        var play = new Play();
        var el = play.Choose<Elementalist>(0);
        Spitter spitter = play.arena.spitter;
        play.Put(el, Play.Near(spitter, -5f), 1);
        // The spitter gets a longer budget of 250 steps; one shot costs exactly 3 HP.
        play.StepUntil(250, () => el.currentHP < el.maxHP);
        Assert.Equal(el.maxHP - 3f, el.currentHP);
    }

    [Fact]
    public void TheAmbushWakesItsGuerrillasWhenACharacterEnters() {
        var play = new Play();
        var el = play.Choose<Elementalist>(0);
        Assert.False(play.arena.guerrillas.activeSelf);
        // Entering the ambush activates the guerrillas and deactivates the ambush trigger; after
        // 60 steps each guerrilla targets the character.
        play.Put(el, play.arena.ambush.transform.position + Vector3.up, 2);
        Assert.True(play.arena.guerrillas.activeSelf);
        Assert.False(play.arena.ambush.gameObject.activeSelf);
        play.Step(60);
        Assert.All(play.arena.guerrillas.GetComponentsInChildren<Denizen>(), d => Assert.Same(el.transform, d.currentTarget));
    }

    [Fact]
    public void TheHedronSpinsAndExplodesItsSkinAtATouch() {
        var play = new Play();
        var el = play.Choose<Elementalist>(0);
        Hedron hedron = play.arena.hedron;
        // Ten steps must turn the hedron more than 10 degrees from identity, and a touch swaps the
        // regular skin for the exploded one.
        play.Step(10);
        Assert.True(Quaternion.Angle(Quaternion.identity, hedron.transform.rotation) > 10f);
        play.Put(el, hedron.transform.position, 2);
        Assert.False(hedron.regularSkin.activeSelf);
        Assert.True(hedron.explodedSkin.activeSelf);
    }

    [Fact]
    public void TheTurretShootsEveryReloadTime() {
        var play = new Play();
        // Sixty steps in, exactly one turret bullet exists, moving along +z faster than 5.
        play.Step(60);
        BulletScript first = Play.All<BulletScript>().Single(b => b.name == "TurretBullet(Clone)");
        Assert.True(first.GetComponent<Rigidbody>().velocity.z > 5f);
        // Fifty steps later that bullet is gone and a single new one has replaced it.
        play.Step(50);
        Assert.True(first == null);
        Assert.Single(Play.All<BulletScript>(), b => b.name == "TurretBullet(Clone)");
    }

    [Fact]
    public void PlatformsOscillateAndTurnAndTheHoverBodyStaysUp() {
        var play = new Play();
        play.Step(100);
        // After 100 steps the oscillator's x lies 2.5 to 4.1 units past -20, the rotator has
        // turned 55 to 62 degrees, and the hover body sits between heights 1.2 and 1.8.
        Assert.InRange(play.arena.oscillator.position.x, -20f + 2.5f, -20f + 4.1f);
        Assert.InRange(Quaternion.Angle(Quaternion.identity, play.arena.rotator.rotation), 55f, 62f);
        Assert.InRange(play.arena.hover.position.y, 1.2f, 1.8f);
    }

    [Fact]
    public void TheTestBarrierLogsWhoEnters() {
        var play = new Play();
        var el = play.Choose<Elementalist>(0);
        // Console output is redirected into a StringWriter and restored in finally, so a throwing
        // Put cannot leave later tests writing into this log.
        var log = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(log);
        try {
            play.Put(el, play.arena.barrier.transform.position + Vector3.up, 2);
        } finally { Console.SetOut(console); }
        Assert.Contains("Test barrier triggered by Elementalist(Clone)", log.ToString());
    }

    [Fact]
    public void TheRollingCharacterRollsSwingsAndTalliesItsDeath() {
        var play = new Play();
        RollingOneController rolling = play.arena.rolling;
        // Input names without a player suffix drive the rolling character; five held steps bring
        // its greatsword to point forward.
        play.Hold("AttackForward");
        play.Step(5);
        Assert.True(Vector3.Angle(rolling.greatsword.transform.up, Vector3.forward) < 5f);
        play.Release("AttackForward");
        play.Hold("RunForward");
        play.Step(100);
        // After 100 steps of running it must be past z -28, show "15/15" and report its death.
        Assert.True(rolling.transform.position.z > -28f);
        Assert.Equal("15/15", rolling.myText.text);
        Assert.Equal("You've died.", rolling.myOtherText.text);
    }
}
