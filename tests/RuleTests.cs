// Tests of the rules that the jobs rest on, through src/ as the arena joins it.
using System.Linq;
using UnityEngine;
using Assets;
using Xunit;

/// <summary>
/// xUnit makes a new instance for each test, so every test gets a freshly built arena.
/// </summary>
public class DamageAndTeamRules {
    readonly Arena arena = Arena.Build();
    /// <summary>
    /// Sums the int values of the named static Damage fields into the type argument. A misspelled
    /// name makes GetField return null, and the test throws.
    /// </summary>
    static Damage DamageOf(float amount, params string[] types) {
        return new Damage(amount, types.Sum(n => (int)typeof(Damage).GetField(n).GetValue(null)));
    }

    [Fact]
    public void EachKindOfCreatureScoresTheTypesItRespondsTo() {
        Nature living = arena.bear.myNature, insect = arena.queen.myNature, plant = arena.bomber.myNature;
        Nature reptile = arena.slasher.myNature;
        Nature greenskin = arena.guerrillas.transform.GetChild(0).GetComponent<Nature>();
        // Holy damage of 5 scores -5 for the living nature, a negative result that heals.
        Assert.Equal(-5f, living.ProcessDamage(DamageOf(5, "holy")));
        Assert.Equal(10f, insect.ProcessDamage(DamageOf(5, "sharp", "cold", "holy", "loud")));
        Assert.Equal(6f, greenskin.ProcessDamage(DamageOf(2, "holy", "mental", "necrotic")));
        Assert.Equal(8f, plant.ProcessDamage(DamageOf(4, "hot")));
        Assert.Equal(3f, plant.ProcessDamage(DamageOf(1, "sharp", "hot", "poison")));
        Assert.Equal(3f, reptile.ProcessDamage(DamageOf(3, "hot", "sharp")));
        Assert.Equal(4f, reptile.ProcessDamage(DamageOf(2, "cold")));
    }

    [Fact]
    public void FindNearestSearchesTheRingsWithinTheRadius() {
        Team team = arena.heroes;
        Transform At(float x, float z) {
            var t = new GameObject("Member").transform;
            t.position = new Vector3(x, 0, z);
            return t;
        }
        // The corner lies about 8.34 from the seeker (5.9·√2), while straight lies 7.9 away. Far
        // is outside every radius used.
        Transform seeker = At(0, 0), corner = At(5.9f, 5.9f), straight = At(0, 7.9f), far = At(40, 0);
        int cx, cz, sx, sz, fx, fz;
        team.InitializePosition(corner, out cx, out cz);
        team.InitializePosition(straight, out sx, out sz);
        team.InitializePosition(far, out fx, out fz);
        // The corner is one ring out but farther than the member two rings out.
        Assert.Same(straight, team.findNearest(seeker, 10f));
        Assert.Same(corner, team.findNearest(At(6, 6), 3f));
        Assert.Null(team.findNearest(At(20, 0), 5f));
        far.position = new Vector3(22, 0, 0);
        // Moving a member needs UpdatePosition with its stored cell, fx and fz, before findNearest
        // sees it at x 22. RemovePosition then takes it out using that same cell.
        team.UpdatePosition(far, ref fx, ref fz);
        Assert.Same(far, team.findNearest(At(20, 0), 5f));
        team.RemovePosition(far, fx, fz);
        Assert.Null(team.findNearest(At(20, 0), 5f));
    }
}
