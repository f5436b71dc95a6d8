// Tests of the rules under the creature jobs: steering, waypoints, diversions, damage, aging, the
// acquisition throttle, leashes, ice blocks and life bars.
using System.Linq;
using UnityEngine;
using Assets;
using Xunit;

/// <summary>
/// Each test calls the creature rules directly on the Arena's wolf and bear, or drives them with
/// steps, and checks the results. The rules covered are steering choice, waypoint order, diversion
/// replacement, HitMe clamping, aging, death below the floor, uprighting, the acquisition throttle,
/// leashes, ice blocks and life bar colours. Most tests run one step first so the scene has started
/// before fields are set by hand. Along compares steering directions to within one degree.
/// </summary>
public class CreatureRuleTests {
    /// <summary>
    /// True when the two directions are less than one degree apart; their lengths do not matter.
    /// </summary>
    static bool Along(Vector3 a, Vector3 b) {
        return Vector3.Angle(a, b) < 1f;
    }

    [Fact]
    public void SteeringPrefersALivePositiveDiversionThenTheTargetThenAnyDiversionThenTheWaypoint() {
        var play = new Play();
        play.Step();
        Denizen wolf = play.arena.wolf;
        Transform target = play.arena.bear.transform;
        wolf.currentTarget = target;
        // A live diversion with priority 1 beats the target: steering points right and attacking
        // is set.
        wolf.myDiversion = new Diversion(1f, Vector3.right, Time.time + 5f);
        Assert.True(wolf.SeekAcquisition());
        Assert.True(Along(wolf.acquisitionOut, Vector3.right) && wolf.attacking);
        // A priority-0 diversion loses to the target, and steering points at the bear.
        wolf.myDiversion = new Diversion(0f, -Vector3.right, Time.time + 5f);
        wolf.SeekAcquisition();
        Assert.True(Along(wolf.acquisitionOut, target.position - wolf.transform.position));
        // With no target, that same priority-0 diversion is used and still counts as attacking.
        wolf.currentTarget = null;
        wolf.SeekAcquisition();
        Assert.True(Along(wolf.acquisitionOut, -Vector3.right) && wolf.attacking);
        // An expired diversion is ignored even at priority 5; steering falls back to the first
        // waypoint and attacking is cleared.
        wolf.myDiversion = new Diversion(5f, -Vector3.right, Time.time - 1f);
        wolf.SeekAcquisition();
        Assert.True(Along(wolf.acquisitionOut, wolf.myWaypointArray[0].position - wolf.transform.position));
        Assert.False(wolf.attacking);
    }

    [Fact]
    public void WaypointsLoopWhenCyclicAndRunOutOtherwise() {
        var play = new Play();
        play.Step();
        Denizen wolf = play.arena.wolf;
        Transform[] route = wolf.myWaypointArray;
        // Left to patrol on its own, the wolf reaches its three waypoints in turn and the first again.
        int visited = 0;
        play.StepUntil(1500, () => {
            if ((wolf.transform.position - route[visited % 3].position).magnitude <= wolf.waypointRadius) visited++;
            return visited == 4;
        });
        Assert.Equal(4, visited);
        play.Step();
        // Teleports the wolf onto a waypoint and returns the steering chosen from there.
        Vector3 Next(int reached) {
            wolf.transform.position = route[reached].position;
            wolf.SeekAcquisition();
            return wolf.acquisitionOut;
        }
        // With looping off, the wolf passes waypoints 1, 2 and then 0, and from 0 it heads for 1;
        // at 1 or 2 nothing is left and SeekAcquisition returns false.
        wolf.cyclicWaypoings = false;
        Next(1);
        Next(2);
        Assert.True(Along(Next(0), route[1].position - route[0].position));
        wolf.transform.position = route[1].position;
        Assert.False(wolf.SeekAcquisition());
        wolf.transform.position = route[2].position;
        Assert.False(wolf.SeekAcquisition());
    }

    [Fact]
    public void ADiversionGivesWayOnlyWhenExpiredOrOutranked() {
        var play = new Play();
        play.Step();
        Denizen bear = play.arena.bear;
        // A priority-2 diversion is taken, a lower priority-1 one is refused and the first kept,
        // and an equal priority-2 one replaces it.
        var first = new Diversion(2f, Vector3.up, Time.time + 1f);
        Assert.True(bear.DivertMe(first));
        Assert.False(bear.DivertMe(new Diversion(1f, Vector3.down, Time.time + 1f)));
        Assert.Same(first, bear.myDiversion);
        var equal = new Diversion(2f, -Vector3.right, Time.time + 1f);
        Assert.True(bear.DivertMe(equal));
        Assert.Same(equal, bear.myDiversion);
        // Sixty steps are meant to outlast the one-second lifetime, so even a priority-0 diversion
        // is accepted afterwards.
        play.Step(60);
        var low = new Diversion(0f, Vector3.right, Time.time + 1f);
        Assert.True(bear.DivertMe(low));
        Assert.Same(low, bear.myDiversion);
    }

    [Fact]
    public void HitsClampHealthAndPainlessOnesSkipAggro() {
        var play = new Play();
        play.Step();
        Denizen bear = play.arena.bear;
        // Negative damage heals but stops at maxHP; a painless hit (true) leaves aggro at 0; 100
        // damage leaves currentHP at exactly 0, not below.
        bear.HitMe(-50f);
        Assert.Equal(bear.maxHP, bear.currentHP);
        bear.HitMe(10f, true);
        Assert.Equal(0f, bear.aggro);
        bear.HitMe(100f);
        Assert.Equal(0f, bear.currentHP);
    }

    [Fact]
    public void CreaturesAgeOnceASecondAndDieBelowTheDeathFloor() {
        var play = new Play();
        Denizen bear = play.arena.bear;
        // Two warm-up steps run, then 50 * 3 steps are taken as three seconds, so exactly 3 *
        // aging HP must be lost and aggro stays 0.
        play.Step(2);
        play.Step(50 * 3);
        Assert.Equal(bear.maxHP - 3 * bear.aging, bear.currentHP, 3);
        Assert.Equal(0f, bear.aggro);
        // One unit below deathFloor, a single step destroys the bear.
        bear.transform.position = new Vector3(0, bear.deathFloor - 1f, 0);
        play.Step();
        Assert.True(bear == null);
    }

    [Fact]
    public void ATiltedCreatureRightsItselfWhileItSteers() {
        var play = new Play();
        play.Step();
        Denizen wolf = play.arena.wolf;
        // The wolf is rolled 60 degrees about its own forward axis and must be within
        // minUprightingAngle + 5 degrees of upright after 150 steps.
        wolf.transform.rotation = Quaternion.AngleAxis(60f, wolf.transform.forward) * wolf.transform.rotation;
        play.Step(150);
        Assert.True(Vector3.Angle(wolf.transform.up, Vector3.up) < wolf.minUprightingAngle + 5f);
    }

    [Fact]
    public void TheThrottleRefusesPastItsLimitUntilLateUpdateAndCreaturesTryAgain() {
        var play = new Play();
        var el = play.Choose<Elementalist>(0);
        Denizen bear = play.arena.bear;
        el.transform.position = bear.transform.position + new Vector3(0, 0.7f, -5f);
        // Every grant is drained before each of 40 steps, so the bear never gets one and stays
        // without a target.
        for (int i = 0; i < 40; i++) {
            while (AcquisitionThrottle.RequestAcquisition()) { }
            play.Step();
        }
        Assert.Null(bear.currentTarget);
        // A request succeeds again after the last step, so grants come back; two more steps let
        // the bear acquire the character.
        Assert.True(AcquisitionThrottle.RequestAcquisition());
        play.Step(2);
        Assert.Same(el.transform, bear.currentTarget);
    }

    [Fact]
    public void LeashesPullBackBeyondTheirSlackAndDestroyedOnesAreDropped() {
        var play = new Play();
        play.Step();
        Denizen bear = play.arena.bear;
        Leash post = bear.myLeashes.Single();
        // Within slack ReignIn returns false; 8 units out it returns true, and 100 steps must pull
        // the bear within 7.
        Assert.False(bear.ReignIn());
        bear.transform.position = post.transform.position + new Vector3(8, 0, 0);
        Assert.True(bear.ReignIn());
        play.Step(100);
        Assert.True((bear.transform.position - post.transform.position).magnitude < 7f);
        // Destroy takes effect only after the current step, so two steps pass before the destroyed
        // leash must be gone from myLeashes.
        Object.Destroy(post.gameObject);
        play.Step(2);
        Assert.Empty(bear.myLeashes);
    }

    [Fact]
    public void IceGrowsWithColdShrinksWithHeatAndVanishes() {
        var play = new Play();
        var el = play.Choose<Elementalist>(0);
        play.Hold("AttackDown_1");
        play.Step();
        play.Release("AttackDown_1");
        IceBlock block = Play.All<IceBlock>().Single();
        Rigidbody rb = block.GetComponent<Rigidbody>();
        float side = block.transform.localScale.x, mass = rb.mass;
        // The test expects 1.2 of cold damage to grow each face by 0.5 * 1.2 / (6 * side²); for
        // side 1 that is 0.1, giving side 1.2 and mass 1 + 0.6 = 1.6 times the old mass.
        block.gameObject.SendMessage("ApplyDamage", new Damage(1.2f, Damage.cold), SendMessageOptions.DontRequireReceiver);
        float grown = 0.5f * 1.2f / (6 * side * side);
        Assert.Equal(side + 2 * grown, block.transform.localScale.x, 4);
        Assert.Equal(mass * (1 + grown * 6 / side), rb.mass, 3);
        // Equal heat shrinks the block again, and 10 more heat followed by one step destroys it.
        block.gameObject.SendMessage("ApplyDamage", new Damage(1.2f, Damage.hot), SendMessageOptions.DontRequireReceiver);
        Assert.True(block.transform.localScale.x < side + 2 * grown);
        block.gameObject.SendMessage("ApplyDamage", new Damage(10f, Damage.hot), SendMessageOptions.DontRequireReceiver);
        play.Step();
        Assert.True(block == null);
    }

    [Fact]
    public void LifeBarsShrinkAndTurnFromCyanThroughYellowToRed() {
        var play = new Play();
        LifeBar bar = play.arena.bear.mySkin.lifebars[0];
        // Applies a fraction and returns the resulting material colour.
        Color At(float fraction) {
            bar.SetLifeBars(fraction);
            return bar.GetComponent<Renderer>().material.color;
        }
        // 1.5 clamps to full cyan with z scale 1; 0.75 gives (0.5, 1, 0); 0.5 gives (1, 0.25, 0);
        // -1 gives pure red with z scale 0.
        Assert.Equal(new Color(0, 1, 1, 1), At(1.5f));
        Assert.Equal(1f, bar.transform.localScale.z);
        Assert.Equal(new Color(0.5f, 1, 0, 1), At(0.75f));
        Assert.Equal(new Color(1, 0.25f, 0, 1), At(0.5f));
        Assert.Equal(new Color(1, 0, 0, 1), At(-1f));
        Assert.Equal(0f, bar.transform.localScale.z);
    }
}
