// The scene, built in code as the engine would load it from a scene file: the arena, two player
// slots with their select screens, the three characters as templates, the creatures, the props and
// the rolling character. Layers: 9 the rolling character's parts, 10 ground and solid props, 11
// characters, 13 loose bodies and projectiles, 14 effects and held weapons, 15 creatures.
using System.Collections.Generic;
using UnityEngine;
using Assets;

/// <summary>
/// Its public fields hold the pieces Fill makes, so a caller can reach characters, creatures and
/// props after building; they stay null until Fill runs.
/// </summary>
public class Arena {
    public Team heroes, monsters;
    public PlayerOverscript slot1, slot2;
    public PlayerCanvasSystem canvas1, canvas2;
    public GameObject elementalist, paladin, empath;
    public DeploymentPlatform otherPlatform;
    public Slasher slasher;
    public Rammer rammer;
    public Bomber bomber;
    public Queen queen;
    public Spitter spitter;
    public Denizen wolf, bear;
    public Ambush ambush;
    public GameObject guerrillas;
    public Hedron hedron;
    public Rigidbody oscillator, rotator, hover;
    public TestBarrier barrier;
    public TestDamageSphereController hotSphere, holySphere;
    public RollingOneController rolling;

    /// <summary>
    /// One material instance shared by every life bar, the ice beam and the lightning and prayer
    /// arcs; it is static, so every Arena built shares it too.
    /// </summary>
    static Material plain = new Material();
    /// <summary>
    /// Given to both player slots, every character and every creature, so they all share one fall
    /// height.
    /// </summary>
    const float DeathFloor = -20f;
    /// <summary>
    /// Layer numbers used both in Make calls and in bit masks such as 1 &lt;&lt; Characters; layer
    /// 9 of the rolling character is written as a literal in Rolling.
    /// </summary>
    const int Ground = 10, Characters = 11, Loose = 13, Effects = 14, Beasts = 15;

    public static Arena Build() {
        // Reset runs before the new Arena is made, and Fill is passed to Engine.Load as a delegate
        // instead of being called here; the fields it sets land on this instance, which is the one
        // returned.
        Engine.Reset();
        var arena = new Arena();
        Engine.Load(arena.Fill);
        return arena;
    }

    /// <summary>
    /// Position, rotation and scale are set after parenting, so they are relative to the parent;
    /// with a null parent they are world values. Every object starts with identity rotation and
    /// unit scale, and on layer 0 unless one is given.
    /// </summary>
    static GameObject Make(string name, GameObject parent, Vector3 at, int layer = 0) {
        var g = new GameObject(name) { layer = layer };
        if (parent != null) g.transform.parent = parent.transform;
        g.transform.localPosition = at;
        g.transform.localRotation = Quaternion.identity;
        g.transform.localScale = Vector3.one;
        return g;
    }

    static SphereCollider Ball(GameObject g, float radius, bool trigger) {
        var c = g.AddComponent<SphereCollider>();
        c.radius = radius;
        c.isTrigger = trigger;
        return c;
    }

    /// <summary>
    /// Returns the collider so a caller can set its center afterwards, as the platform trigger and
    /// the greatsword do.
    /// </summary>
    static BoxCollider Box(GameObject g, Vector3 size, bool trigger) {
        var c = g.AddComponent<BoxCollider>();
        c.size = size;
        c.isTrigger = trigger;
        return c;
    }

    /// <summary>
    /// Returns the Rigidbody so callers can keep it: creatures store it in rb and the platforms in
    /// the arena's fields.
    /// </summary>
    static Rigidbody Body(GameObject g, float mass, float drag, float angularDrag) {
        var rb = g.AddComponent<Rigidbody>();
        rb.mass = mass;
        rb.drag = drag;
        rb.angularDrag = angularDrag;
        return rb;
    }

    // A projectile template: inactive, with a trigger and a BulletScript.
    static GameObject Bullet(string name, GameObject parent, Vector3 at, float radius, Vector3 expansion) {
        // Loose layer by default; the prayer fireball moves its template to Effects afterwards.
        var g = Make(name, parent, at, Loose);
        Ball(g, radius, true);
        g.AddComponent<BulletScript>().expansionTerm = expansion;
        // Deactivated last, after the trigger and BulletScript are attached and configured.
        g.SetActive(false);
        return g;
    }

    /// <summary>
    /// The life bar sits height units above the owner's origin, 1 for characters and 0.8 for
    /// creatures, scaled to a tenth in x and y; the skin holds exactly one bar.
    /// </summary>
    static SkinController Skin(GameObject owner, float height) {
        var skin = Make("Skin", owner, Vector3.zero).AddComponent<SkinController>();
        var bar = Make("LifeBar", skin.gameObject, new Vector3(0, height, 0));
        bar.transform.localScale = new Vector3(0.1f, 0.1f, 1f);
        bar.AddComponent<Renderer>().sharedMaterial = plain;
        skin.lifebars = new[] { bar.AddComponent<LifeBar>() };
        return skin;
    }

    void Fill() {
        // Centred at y -0.5 with a box 1 high, so the ground's top surface is y 0, which the
        // 0.5-thick platforms centred at 0.25 rest on.
        var ground = Make("Ground", null, new Vector3(0, -0.5f, 0), Ground);
        ground.tag = "Planar";
        Box(ground, new Vector3(200, 1, 200), false);
        heroes = Make("Heroes", null, new Vector3(-100, 0, -100)).AddComponent<Team>();
        monsters = Make("Monsters", null, new Vector3(-100, 0, -100)).AddComponent<Team>();
        // Both teams get the same Increment and the same 50 by 50 lengths from the shared origin
        // (-100, 0, -100).
        foreach (Team t in new[] { heroes, monsters }) {
            t.Increment = 4;
            t.xLength = 50;
            t.zLength = 50;
        }
        Make("AcquisitionThrottle", null, Vector3.zero).AddComponent<AcquisitionThrottle>().setAcquisitionLimit = 4;

        // Order matters here: the three templates must exist before Slot, which copies
        // elementalist, paladin and empath into each select screen and each PlayerOverscript, and
        // the teams must exist before Empath, whose minions take heroes and monsters; Slot reads
        // both teams too.
        var templates = Make("Templates", null, new Vector3(0, 0, -60));
        elementalist = Elementalist(templates);
        paladin = Paladin(templates);
        empath = Empath(templates);
        // Slot 1 gets ViewX 0 and slot 2 gets 0.5; with the ViewW of 0.5 set in Slot they cover 0
        // to 0.5 and 0.5 to 1 of the width. Their platforms stand at x -6 and 6, both at z -40.
        slot1 = Slot("_1", new Vector3(-6, 0, -40), 0f, out canvas1);
        slot2 = Slot("_2", new Vector3(6, 0, -40), 0.5f, out canvas2);
        // A second pad 7 units in front of slot 1's platform, on the Ground layer, with its top at
        // y 0.5.
        var pad = Make("OtherPlatform", null, new Vector3(-6, 0.25f, -33), Ground);
        Box(pad, new Vector3(4, 0.5f, 4), false);
        // The trigger's origin sits 0.25 above the pad's centre, at the pad's top (world y 0.5); a
        // 3 by 4 by 3 box centred 2 higher spans world y 0.5 to 4.5.
        var padTrigger = Make("OtherPlatformTrigger", pad, new Vector3(0, 0.25f, 0), Effects);
        Box(padTrigger, new Vector3(3, 4, 3), true).center = new Vector3(0, 2, 0);
        otherPlatform = padTrigger.AddComponent<DeploymentPlatform>();
        // The team is given as the string "Heroes", the same tag Character puts on every
        // character.
        otherPlatform.myTeam = "Heroes";

        Creatures();
        Props();
        Rolling();
    }

    // One player's slot: the PlayerOverscript, its spawn platform and its select canvas.
    PlayerOverscript Slot(string suffix, Vector3 at, float viewX, out PlayerCanvasSystem canvas) {
        // The suffix "_1" or "_2" names the player, platform and canvas and is also given as
        // AxesSuffix, so each slot gets its own names.
        var po = Make("Player" + suffix, null, Vector3.zero).AddComponent<PlayerOverscript>();
        // Raised 0.25 so the 0.5-thick box rests on the ground's top at y 0.
        var platform = Make("Platform" + suffix, null, at + new Vector3(0, 0.25f, 0), Ground);
        Box(platform, new Vector3(4, 0.5f, 4), false);
        canvas = Make("Canvas" + suffix, null, Vector3.zero).AddComponent<PlayerCanvasSystem>();
        canvas.po = po;
        var choices = new List<SelectableCharacter>();
        foreach (GameObject prefab in new[] { elementalist, paladin, empath }) {
            // Each entry is placed under the canvas at x equal to its index, 0, 1 and 2, in
            // template order.
            var sc = Make("Select" + prefab.name, canvas.gameObject, new Vector3(choices.Count, 0, 0)).AddComponent<SelectableCharacter>();
            sc.myReticle = Make("Reticle", sc.gameObject, Vector3.zero);
            sc.pcPrefab = prefab;
            choices.Add(sc);
        }
        // East and west go round the row; north and south lead to the next row, which is the
        // same one.
        for (int i = 0; i < 3; i++) {
            // For i = 2, east and south are choices[0] and west and north are choices[1]; for i =
            // 0, west is choices[2], so every direction wraps.
            choices[i].east = choices[i].south = choices[(i + 1) % 3];
            choices[i].west = choices[i].north = choices[(i + 2) % 3];
        }
        po.myCanvas = canvas.gameObject;
        po.myCharacters = new[] { elementalist, paladin, empath };
        po.myPlatform = platform;
        po.myTeam = heroes;
        po.myAdversaries = monsters;
        po.bounce = 2f;
        po.AxesSuffix = suffix;
        po.ViewX = viewX;
        po.ViewW = 0.5f;
        po.ViewH = 1f;
        po.deathFloor = DeathFloor;
        return po;
    }

    // What every character has: body, nature, grip rays, mobility, camera and skin.
    static T Character<T>(string name, GameObject parent) where T : PlayerScript {
        // Every character gets the Characters layer and the "Heroes" tag.
        var g = Make(name, parent, Vector3.zero, Characters);
        g.tag = "Heroes";
        // The collider radius of 0.5 equals ps.radius below; the two are set separately.
        Ball(g, 0.5f, false);
        Body(g, 1f, 0f, 5f);
        var ps = g.AddComponent<T>();
        ps.myNature = g.AddComponent<HumanNature>();
        ps.grip_rays = g.AddComponent<GripRays>();
        ps.grip_rays.myRayDensity = 1;
        ps.mySelf = g;
        ps.radius = 0.5f;
        ps.mobility = g.AddComponent<Mobility>();
        ps.mobility.myMe = ps;
        ps.mobility.run_strength = 10f;
        ps.mobility.jump_strength = 15f;
        ps.mobility.myDamping = 4f;
        ps.mobility.scanDistance = 2f;
        ps.mobility.minProx = 0.1f;
        // The camera object is a child placed 3 up and 6 back of the character, so it moves with
        // it.
        var eye = Make("Eye", g, new Vector3(0, 3, -6));
        eye.AddComponent<Camera>();
        ps.eye = eye.AddComponent<CameraController>();
        ps.eye.myMe = ps;
        ps.eye.player = g;
        ps.eye.spinSpeed = 2f;
        ps.eye.zoomSpeed = 1f;
        ps.eye.pitchSpeed = 1f;
        ps.eye.minCamPitch = 20f;
        ps.eye.maxCamPitch = 160f;
        ps.skin = Skin(g, 1f);
        ps.maxHP = 100f;
        ps.swingBlocksSpellFor = 0.1f;
        ps.spellBlocksSwingFor = 0.1f;
        ps.deathFloor = DeathFloor;
        // Deactivated once every field is set, as with the other templates.
        g.SetActive(false);
        return ps;
    }

    GameObject Elementalist(GameObject parent) {
        var el = Character<Elementalist>("Elementalist", parent);
        el.WandSwapDownTime = 0.2f;
        // The wand arm and every wand are on the Effects layer; each wand is a child of the arm,
        // and the arm's a, b, x and y slots are filled at the end.
        el.arm = Make("WandArm", el.gameObject, Vector3.zero, Effects).AddComponent<WandArmScript>();
        el.arm.myMe = el;

        var fire = Make("FireWand", el.arm.gameObject, Vector3.zero, Effects).AddComponent<FireWand>();
        fire.dps = 20f;
        // The fireball template is a child of the fire wand, 1.2 above it, with zero expansion.
        fire.myBullet = Bullet("Fireball", fire.gameObject, new Vector3(0, 1.2f, 0), 0.25f, Vector3.zero);
        fire.myVelocity = 15f;
        fire.mySpin = 5f;
        fire.myMass = 0.1f;
        fire.flameLife = 2f;
        fire.reloadTime = 0.25f;
        fire.wielder = el;

        var ice = Make("IceWand", el.arm.gameObject, Vector3.zero, Effects).AddComponent<IceWand>();
        ice.dps = 10f;
        ice.beamLinger = 0.2f;
        ice.beamWidth = 0.1f;
        ice.iceMaterial = plain;
        ice.beamRange = 20f;
        ice.volume_o = 1f;
        // The ice block template is a solid box on the Ground layer with its own Rigidbody, kept
        // inactive under the ice wand.
        ice.iceBlock = Make("IceBlock", ice.gameObject, Vector3.zero, Ground);
        Box(ice.iceBlock, Vector3.one, false);
        Body(ice.iceBlock, 1f, 0.5f, 0.5f);
        var block = ice.iceBlock.AddComponent<IceBlock>();
        block.dVolume_dTime_SA = -0.01f;
        block.vanishingVolume = 0.1f;
        block.dVolume_dQ = -0.5f;
        ice.iceBlock.SetActive(false);

        var lightning = Make("LightningWand", el.arm.gameObject, Vector3.zero, Effects).AddComponent<LightningWand>();
        lightning.dps = 30f;
        lightning.minArc = 1f;
        lightning.maxArc = 2f;
        lightning.maxSegments = 10;
        lightning.splitProb = 0.3f;
        lightning.splitAngle = 30f;
        lightning.arcLinger = 0.1f;
        lightning.reloadTime = 0.1f;
        lightning.arcWidth = 0.05f;
        lightning.arcMaterial = plain;
        lightning.strikeProportion = 0.5f;

        var wind = Make("WindWand", el.arm.gameObject, Vector3.zero, Effects).AddComponent<WindWand>();
        wind.rawWindForce = 5f;
        wind.windForcePerMass = 10f;
        wind.windLinger = 0.5f;
        // The wind wand gets the Elementalist's own sphere collider, the one Character added.
        wind.wielder = el.GetComponent<Collider>();
        // The wind sphere sits 3 above the wand with a 2.5 trigger radius; myWW points back to the
        // wand that owns it.
        wind.windSphere = Make("WindSphere", wind.gameObject, new Vector3(0, 3, 0), Effects).AddComponent<WindSphere>();
        Ball(wind.windSphere.gameObject, 2.5f, true);
        wind.windSphere.myWW = wind;

        // Buttons to wands: a fire, b ice, x lightning, y wind.
        el.arm.aWand = fire;
        el.arm.bWand = ice;
        el.arm.xWand = lightning;
        el.arm.yWand = wind;
        return el.gameObject;
    }

    GameObject Paladin(GameObject parent) {
        var pal = Character<Paladin>("Paladin", parent);
        pal.WeaponSwapDownTime = 0.2f;
        pal.arm = Make("WeaponArm", pal.gameObject, Vector3.zero, Effects).AddComponent<WeaponArmScript>();
        pal.arm.myMe = pal;
        pal.arm.minSwing = 1f;
        pal.arm.swingAlacrity = 720f;
        pal.arm.minSlash = 30f;

        var sword = Weapon<PaladinSwordController>("Sword", pal.arm, new Vector3(0.2f, 1.3f, 0.2f));
        // The WindSlash template sits 0.9 above the sword, with expansion 0.5 on every axis,
        // unlike the fireballs' zero.
        sword.myWindSlash = Bullet("WindSlash", sword.gameObject, new Vector3(0, 0.9f, 0), 0.3f, new Vector3(0.5f, 0.5f, 0.5f));
        sword.slashVelocity = 10f;
        sword.myMass = 0.1f;
        sword.myDrag = 0.5f;
        sword.myAngularDrag = 0.5f;
        sword.SlashLife = 1f;

        var mace = Weapon<PaladinMaceController>("Mace", pal.arm, new Vector3(0.3f, 1.6f, 0.3f));
        mace.thunderclapCooldown = 1f;
        // The thunderclap template sits 0.8 above the mace as a 0.5 trigger sphere and is kept
        // inactive.
        mace.thunderclap = Make("Thunderclap", mace.gameObject, new Vector3(0, 0.8f, 0), Effects);
        Ball(mace.thunderclap, 0.5f, true);
        var clap = mace.thunderclap.AddComponent<Thunderclap>();
        clap.duration = 1.5f;
        clap.expansionRate = 5f;
        clap.dps = 20f;
        mace.thunderclap.SetActive(false);

        Weapon<PaladinShieldController>("Shield", pal.arm, new Vector3(1f, 1.2f, 0.2f));

        pal.parm = Make("PrayerArm", pal.gameObject, Vector3.zero, Effects).AddComponent<PrayerArm>();
        pal.parm.myMe = pal;
        pal.parm.linger = 0.3f;
        // Prayer places each prayer under the prayer arm with its aura; the returned component
        // then gets its own settings.
        var luminous = Prayer<LuminousPrayer>("LuminousPrayer", pal);
        luminous.healingFactor = 10f;
        var stoic = Prayer<StoicPrayer>("StoicPrayer", pal);
        stoic.dragFactor = 2f;
        var inter = Prayer<IntercessoryPrayer>("IntercessoryPrayer", pal);
        // Moved 2 up after Prayer placed it at zero, so the lamp and its fireballs start above the
        // paladin's origin.
        inter.transform.localPosition = new Vector3(0, 2, 0);
        inter.wrathPerArc = 5f;
        inter.maxArcs = 10f;
        inter.arcLength = 3f;
        inter.wrathPerFireball = 5f;
        inter.maxFireballs = 6f;
        inter.sprayRadiusAngle = 20f;
        inter.thetaRate = 90f;
        inter.radialRate = 1f;
        inter.oneWhoPrays = pal.gameObject;
        inter.spiralCW = true;
        inter.myLamp = Make("Lamp", inter.gameObject, Vector3.zero, Effects);
        // A spray of fireballs starts in one place, so they are effects that pass through each other.
        inter.fireball = Bullet("PrayerFireball", inter.myLamp, Vector3.zero, 0.25f, Vector3.zero);
        inter.fireball.layer = Effects;
        inter.arcWidth = 0.05f;
        inter.arcMaterial = plain;
        inter.arcLinger = 0.2f;
        inter.flameLife = 2f;
        inter.fireballV = 10f;
        inter.fireballMass = 0.1f;
        // Prayers by button: a luminous, b stoic, y intercessory.
        pal.parm.aPrayer = luminous;
        pal.parm.bPrayer = stoic;
        pal.parm.yPrayer = inter;
        return pal.gameObject;
    }

    // A held weapon in its container on the arm, its blade along the arm's up.
    static T Weapon<T>(string name, WeaponArmScript arm, Vector3 size) where T : WeaponController {
        var container = Make(name + "Container", arm.gameObject, Vector3.zero, Effects);
        // The weapon sits 0.5 + size.y / 2 up its container, so its box starts 0.5 above the
        // container: the sword (1.3 high) is at 1.15 and spans 0.5 to 1.8, and the mace (1.6 high)
        // is at 1.3 and spans 0.5 to 2.1.
        var w = Make(name, container, new Vector3(0, 0.5f + size.y / 2, 0), Effects).AddComponent<T>();
        Box(w.gameObject, size, true);
        w.arm = arm;
        // Every held weapon gets repulsion 2.
        w.repulsion = 2f;
        w.myContainer = container;
        return w;
    }

    // A prayer with its aura, a trigger that forwards what it touches.
    static T Prayer<T>(string name, Paladin pal) where T : Prayer {
        var p = Make(name, pal.parm.gameObject, Vector3.zero, Effects).AddComponent<T>();
        // mySelf is the paladin's own collider, the sphere added in Character.
        p.mySelf = pal.GetComponent<Collider>();
        p.rampUp = 1f;
        p.period = 0.2f;
        var aura = Make("Aura", p.gameObject, Vector3.zero, Effects);
        // The aura is a separate child object holding the radius 4 trigger; myAura points to that
        // collider, and the forwarding component on the same child names the prayer p as its
        // target.
        p.myAura = Ball(aura, 4f, true);
        aura.AddComponent<CollisionForwarding>().forwardingAddress = p;
        return p;
    }

    GameObject Empath(GameObject parent) {
        var em = Character<Empath>("Empath", parent);
        // This one leash is added to all four minions.
        var leash = Make("Leash", em.gameObject, Vector3.zero, Effects).AddComponent<Leash>();
        leash.slack = 8f;
        leash.hooksConstant = 2f;
        var minions = new List<GameObject>();
        for (int i = 0; i < 4; i++) {
            // "ABXY"[i] names them MinionA, MinionB, MinionX and MinionY; each is a Denizen on the
            // heroes' team against the monsters, 2.5 in front of the Empath and 0.5 up.
            var m = Creature<Denizen>("Minion" + "ABXY"[i], em.gameObject, new Vector3(0, 0.5f, 2.5f), heroes, monsters);
            // Wolf, wasp, bear and orc by index; the cast to Nature on the bear gives the nested
            // conditionals one common type.
            Nature n = i == 0 ? m.gameObject.AddComponent<NatureOfWolf>() : i == 1 ? m.gameObject.AddComponent<NatureOfWasp>()
                : i == 2 ? (Nature)m.gameObject.AddComponent<NatureOfBear>() : m.gameObject.AddComponent<NatureOfOrc>();
            // Damage per hit by index is 4, 2, 6 and 4; it is set before Teeth, which copies
            // nature.dph.
            n.dph = new[] { 4f, 2f, 6f, 4f }[i];
            m.myNature = n;
            // The minions' teeth mask is 1 << Beasts, the creatures' layer, where the monsters'
            // teeth use 1 << Characters.
            Teeth(m, n, 1 << Beasts);
            m.myLeashes.Add(leash);
            // Kept inactive; the list order matches the a, b, x and y assignments below.
            m.gameObject.SetActive(false);
            minions.Add(m.gameObject);
        }
        em.aMinion = minions[0];
        em.bMinion = minions[1];
        em.xMinion = minions[2];
        em.yMinion = minions[3];
        em.aCooldown = em.bCooldown = em.xCooldown = em.yCooldown = 0.5f;
        em.diversionLinger = 3f;
        em.diversionPriority = 1f;
        em.diversionDistance = 8f;
        em.maxMinions = 3;
        em.chuckVelocity = new Vector3(0, 2, 5);
        return em.gameObject;
    }

    // A creature: body, skin and the Denizen settings that make it hunt within a few units.
    static T Creature<T>(string name, GameObject parent, Vector3 at, Team team, Team enemy) where T : Denizen {
        // On the creatures' layer; parent may be null for a top-level creature.
        var g = Make(name, parent, at, Beasts);
        Ball(g, 0.8f, false);
        var d = g.AddComponent<T>();
        d.rb = Body(g, 1f, 1f, 4f);
        d.mySkin = Skin(g, 0.8f);
        d.maxHP = 30f;
        d.aging = 0.1f;
        d.team = team;
        d.enemy = enemy;
        // A new list for each creature, so leashes added later go to that creature only.
        d.myLeashes = new List<Leash>();
        // An empty waypoint array unless the caller replaces it, as the wolf does.
        d.myWaypointArray = new Transform[0];
        d.waypointRadius = 1.5f;
        d.idleAcquisitionPeriod = 0.5f;
        d.aggroedAcquisitionPeriod = 0.25f;
        d.aggroZeroRadius = 8f;
        d.aggroOneRadius = 14f;
        d.aggroDecayRate = 0.1f;
        d.aggroGrowthRate = 0.5f;
        d.aggroPerHP = 0.05f;
        d.seekTorque = 1f;
        d.seekThrust = 6f;
        d.patrolThrust = 3f;
        d.uprightingTorque = 1f;
        d.minSeekAngle = 5f;
        d.minUprightingAngle = 10f;
        d.maxUprightingAngle = 120f;
        d.deathFloor = DeathFloor;
        return d;
    }

    // A creature of the monsters' team, facing the heroes' side of the arena.
    T Monster<T>(string name, Vector3 at) where T : Denizen {
        T d = Creature<T>(name, null, at, monsters, heroes);
        // A 180 degree turn about up makes local forward (+z) point to -z, toward the slots at z
        // -40 from the monsters at z 0 and 25.
        d.transform.localRotation = Quaternion.AngleAxis(180f, Vector3.up);
        return d;
    }

    // A weapon on a StiffArm in front of the creature.
    static void Teeth(Denizen d, Nature nature, int lm) {
        // The jaw is a StiffArm child at the creature's origin; the teeth, a 0.6 trigger cube, sit
        // 1 forward and 0.4 up on it.
        var arm = Make("Jaw", d.gameObject, Vector3.zero, Effects).AddComponent<StiffArm>();
        arm.myMe = d;
        var teeth = Make("Teeth", arm.gameObject, new Vector3(0, 0.4f, 1f), Effects).AddComponent<Teeth>();
        Box(teeth.gameObject, new Vector3(0.6f, 0.6f, 0.6f), true);
        teeth.myNature = nature;
        teeth.arm = arm;
        // dph is copied from the nature at this call, so the nature's dph must already be set, as
        // every caller does before calling Teeth.
        teeth.dph = nature.dph;
        teeth.repulsion = 2f;
        // lm is the layer bit mask the teeth are given.
        teeth.lm = lm;
    }

    void Creatures() {
        // The five monsters stand in a row along z 0 at x -30, -15, 0, 15 and 30.
        slasher = Monster<Slasher>("Slasher", new Vector3(-30, 0.8f, 0));
        slasher.myNature = slasher.gameObject.AddComponent<NatureOfDraconian>();
        var swordArm = Make("SwordArm", slasher.gameObject, Vector3.zero, Effects).AddComponent<DenizenSwordArm>();
        swordArm.myMe = slasher;
        swordArm.swingOmega = 360f;
        swordArm.processionOmega = 90f;
        swordArm.phi = 30f;
        var bladeContainer = Make("BladeContainer", swordArm.gameObject, Vector3.zero, Effects);
        // The blade is a long 0.2 by 0.2 by 1.2 box 1.4 forward in its container; it has its own
        // claw nature with the same dph of 5 as the blade.
        var blade = Make("Blade", bladeContainer, new Vector3(0, 0, 1.4f), Effects).AddComponent<DenizenBlade>();
        Box(blade.gameObject, new Vector3(0.2f, 0.2f, 1.2f), true);
        blade.myNature = blade.gameObject.AddComponent<NatureOfDraconianClaw>();
        blade.myNature.dph = 5f;
        blade.arm = swordArm;
        blade.dph = 5f;
        blade.repulsion = 3f;
        blade.lm = 1 << Characters;
        blade.myContainer = bladeContainer;
        swordArm.denizenBlade = blade;

        rammer = Monster<Rammer>("Rammer", new Vector3(-15, 0.8f, 0));
        rammer.myNature = rammer.gameObject.AddComponent<NatureOfRam>();
        rammer.myNature.dph = 5f;
        rammer.backoffTime = 1.5f;
        var horns = Make("Horns", rammer.gameObject, Vector3.zero, Effects).AddComponent<StiffArm>();
        horns.myMe = rammer;
        // The forehead shares the rammer's nature instead of getting its own.
        var forehead = Make("Forehead", horns.gameObject, new Vector3(0, 0.4f, 1f), Effects).AddComponent<Forehead>();
        Box(forehead.gameObject, new Vector3(0.8f, 0.6f, 0.6f), true);
        forehead.myNature = rammer.myNature;
        forehead.arm = horns;
        forehead.dph = 5f;
        forehead.repulsion = 4f;
        forehead.lm = 1 << Characters;

        bomber = Monster<Bomber>("Bomber", new Vector3(0, 0.8f, 0));
        bomber.myNature = bomber.gameObject.AddComponent<NatureOfPoisonFlower>();
        bomber.myNature.dph = 20f;
        bomber.maxHP = 10f;
        bomber.fuseRadius = 3f;
        bomber.fuseRate = 20f;
        bomber.explosionRadius = 5f;
        // Bits 11, 13 and 15: 2048 + 8192 + 32768 = 43008, so characters, loose bodies and
        // creatures, but not ground or effects.
        bomber.explodeAgainst = (1 << Characters) | (1 << Loose) | (1 << Beasts);
        bomber.explosionForce = 5f;

        queen = Monster<Queen>("Queen", new Vector3(15, 0.8f, 0));
        queen.myNature = queen.gameObject.AddComponent<NatureOfWasp>();
        queen.maxDrones = 2;
        queen.birthingPeriod = 1f;
        queen.droneVelocity = new Vector3(0, 2, 2);
        // The drone template is a child of the queen, 1.6 above it and scaled to 0.6, on the
        // monsters' team; it is kept inactive and stored as myDrone.
        var drone = Creature<Denizen>("Drone", queen.gameObject, new Vector3(0, 1.6f, 0), monsters, heroes);
        drone.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
        drone.myNature = drone.gameObject.AddComponent<NatureOfWasp>();
        drone.myNature.dph = 2f;
        drone.maxHP = 5f;
        Teeth(drone, drone.myNature, 1 << Characters);
        drone.gameObject.SetActive(false);
        queen.myDrone = drone.gameObject;

        spitter = Monster<Spitter>("Spitter", new Vector3(30, 0.8f, 0));
        spitter.myNature = spitter.gameObject.AddComponent<NatureOfSpitter>();
        spitter.myNature.dph = 3f;
        // The spit template sits 1.2 in front of the spitter.
        spitter.myBullet = Bullet("Spit", spitter.gameObject, new Vector3(0, 0, 1.2f), 0.3f, Vector3.zero);
        spitter.dph = 3f;
        spitter.myBulletMass = 0.1f;
        spitter.myBulletVelocity = 12f;
        spitter.myBulletSpin = 10f;
        spitter.myBulletLife = 2f;
        spitter.myBulletPeriod = 1f;

        wolf = Monster<Denizen>("Wolf", new Vector3(-30, 0.8f, 25));
        wolf.myNature = wolf.gameObject.AddComponent<NatureOfWolf>();
        wolf.myNature.dph = 4f;
        Teeth(wolf, wolf.myNature, 1 << Characters);
        wolf.cyclicWaypoings = true;
        // Three world points around the wolf's start; Make with a null parent puts each Waypoint
        // at that world position, and ConvertAll collects their transforms into the array.
        var route = new[] { new Vector3(-36, 0.8f, 25), new Vector3(-24, 0.8f, 25), new Vector3(-30, 0.8f, 33) };
        wolf.myWaypointArray = System.Array.ConvertAll(route, p => Make("Waypoint", null, p).transform);

        bear = Monster<Denizen>("Bear", new Vector3(-10, 0.8f, 25));
        bear.myNature = bear.gameObject.AddComponent<NatureOfBear>();
        bear.myNature.dph = 6f;
        // The post is a top-level object where the bear starts; the bear's list holds only this
        // leash.
        var post = Make("LeashPost", null, new Vector3(-10, 0.8f, 25)).AddComponent<Leash>();
        post.slack = 4f;
        post.hooksConstant = 3f;
        bear.myLeashes.Add(post);
    }

    void Props() {
        // The ambush is a 6 by 4 by 6 trigger box centred at y 1.
        ambush = Make("Ambush", null, new Vector3(10, 1, 25)).AddComponent<Ambush>();
        Box(ambush.gameObject, new Vector3(6, 4, 6), true);
        guerrillas = Make("Guerrillas", null, new Vector3(10, 0, 31));
        // i * 3 - 1.5 places the two orcs at x -1.5 and 1.5 within the group.
        for (int i = 0; i < 2; i++) {
            var orc = Creature<Slasher>("Orc", guerrillas, new Vector3(i * 3 - 1.5f, 0.8f, 0), monsters, heroes);
            orc.myNature = orc.gameObject.AddComponent<NatureOfOrc>();
            orc.myNature.dph = 4f;
            Teeth(orc, orc.myNature, 1 << Characters);
        }
        // The whole group is deactivated after its orcs are made; the ambush keeps a reference to
        // it.
        guerrillas.SetActive(false);
        ambush.guerrillas = guerrillas;

        hedron = Make("Hedron", null, new Vector3(-20, 2, -20)).AddComponent<Hedron>();
        Ball(hedron.gameObject, 1.5f, true);
        hedron.spinRate = 90f;
        hedron.processionRate = 30f;
        // Both skins are children of the hedron; only the regular one starts active.
        hedron.regularSkin = Make("RegularSkin", hedron.gameObject, Vector3.zero);
        hedron.explodedSkin = Make("ExplodedSkin", hedron.gameObject, Vector3.zero);
        hedron.explodedSkin.SetActive(false);

        var turret = Make("Turret", null, new Vector3(20, 1, -20), Ground).AddComponent<ShooterScript>();
        Box(turret.gameObject, Vector3.one, false);
        turret.reloadTime = 1f;
        turret.shotVelocity = 10f;
        // The template's world position is the muzzle's offset in the turret's frame.
        turret.myBullet = Bullet("TurretBullet", null, new Vector3(0, 0, 1f), 0.2f, Vector3.zero);
        // Unlike the other bullet templates, this one gets its own Rigidbody, with mass 0.1.
        Body(turret.myBullet, 0.1f, 0f, 0.05f);

        // Body wraps Make here, so the Rigidbody goes straight into the field.
        oscillator = Body(Make("OscillatingPlatform", null, new Vector3(-20, 1, -30), Ground), 10f, 0f, 0.05f);
        Box(oscillator.gameObject, new Vector3(3, 0.5f, 3), false);
        var linear = oscillator.gameObject.AddComponent<LinearOscillator>();
        // The midline equals the platform's start position, and the amplitude moves it along x
        // only.
        linear.midline = new Vector3(-20, 1, -30);
        linear.amp = new Vector3(4, 0, 0);
        linear.omega = 45f;
        rotator = Body(Make("RotatingPlatform", null, new Vector3(20, 1, -30), Ground), 10f, 0f, 0.05f);
        Box(rotator.gameObject, new Vector3(3, 0.5f, 3), false);
        var turning = rotator.gameObject.AddComponent<Rotator>();
        turning.omega = 30f;
        turning.myAxis = Vector3.up;
        // The hover body is on the Loose layer, with drag 2.
        hover = Body(Make("HoverBody", null, new Vector3(0, 2, -25), Loose), 1f, 2f, 1f);
        Ball(hover.gameObject, 0.5f, false);
        var spring = hover.gameObject.AddComponent<HoverSpring>();
        spring.rb = hover;
        spring.springDirection = new Vector3(0, -1, 0);
        spring.springLength = 2f;
        spring.springK = 20f;
        // 1 << 10 = 1024, the Ground layer only.
        spring.springOffOf = 1 << Ground;

        barrier = Make("TestBarrier", null, new Vector3(-12, 1, -30)).AddComponent<TestBarrier>();
        Box(barrier.gameObject, new Vector3(2, 2, 2), true);
        hotSphere = Make("HotSphere", null, new Vector3(-8, 1, -25)).AddComponent<TestDamageSphereController>();
        Ball(hotSphere.gameObject, 1f, true);
        holySphere = Make("HolySphere", null, new Vector3(8, 1, -25)).AddComponent<TestDamageSphereController>();
        Ball(holySphere.gameObject, 1f, true);
        // Only the second sphere is marked holy; otherwise the two are built alike.
        holySphere.ImHoly = true;
    }

    // The rolling character, read from the axes without suffix; its parts are on layer 9, which
    // its grip rays skip.
    void Rolling() {
        // Layer 9 is written as a number here, with no named constant.
        var g = Make("RollingOne", null, new Vector3(40, 1.5f, -30), 9);
        Ball(g, 0.5f, false);
        Body(g, 1f, 0f, 5f);
        rolling = g.AddComponent<RollingOneController>();
        var grip = g.AddComponent<GripternateController>();
        grip.myRadius = 0.5f;
        grip.myScanDistance = 2f;
        grip.minProx = 0.1f;
        grip.myRayDensity = 1;
        // Two grip rings, trigger spheres of radius 0.7 and 1.2, each with myRadius equal to its
        // collider's radius.
        foreach (float r in new[] { 0.7f, 1.2f }) {
            var ring = Make("Grip", g, Vector3.zero, 9).AddComponent<GripController>();
            Ball(ring.gameObject, r, true);
            ring.myRadius = r;
        }
        rolling.greatsword = Make("Greatsword", g, Vector3.zero, 9);
        // The 1.5-long box is centred 1.3 up, so it spans 0.55 to 2.05 above the body's origin.
        Box(rolling.greatsword, new Vector3(0.2f, 1.5f, 0.2f), true).center = new Vector3(0, 1.3f, 0);
        var gs = rolling.greatsword.AddComponent<GreatSwordController>();
        gs.slashStrength = 2f;
        gs.myWielder = rolling;
        gs.minSlashAngle = 5f;
        gs.myDamage = 10f;
        rolling.armor = Make("Armor", g, Vector3.zero, 9);
        // A top-level object 8 behind and 2.5 above the body's start at (40, 1.5, -30), so it is
        // not moved with the body through the hierarchy.
        rolling.myCamera = Make("RollingCamera", null, new Vector3(40, 4, -38));
        var hud = Make("RollingHUD", null, Vector3.zero);
        // The damage and death texts are separate children of one HUD object.
        rolling.myText = Make("DamageText", hud, Vector3.zero).AddComponent<UnityEngine.UI.Text>();
        rolling.myOtherText = Make("DeathText", hud, Vector3.zero).AddComponent<UnityEngine.UI.Text>();
        rolling.run_strength = 10f;
        rolling.jump_strength = 15f;
        rolling.myDamping = 4f;
        rolling.myHP = 15f;
        rolling.minSwingAngle = 5f;
        // A test damage sphere 4 units in +z from the rolling character's start.
        var fire = Make("RollingHotSphere", null, new Vector3(40, 1, -26)).AddComponent<TestDamageSphereController>();
        Ball(fire.gameObject, 1f, true);
    }
}
