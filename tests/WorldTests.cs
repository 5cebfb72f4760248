/*
 * Exercises the world around the player: the Bigfoot AIController's chase, bite, hit reaction,
 * death, speed limits and trapping. It also covers hearing, the AmmorRegenration zone's spawning
 * and restocking, the atlas camera viewer, the ad bridge, both mesh combiners, ObjectDamage and
 * the screenshot pause. Each scene is built fresh by helpers such as Bigfoot, Player, Prey, Zone
 * and Atlas, run forward with Frames and checked through public fields. Tests that loop over cases
 * call Host.Reset before building each case.
 */
using System.Collections.Generic;
using System.Linq;
using AudienceNetwork.Utility;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class WorldTests : Fixture
{
    /// <summary>
    /// Counts ActivateRagdoll calls on the Bigfoot, which the death test reads to tell whether a
    /// mode ragdolled it. The method is private, so calls reach it by name.
    /// </summary>
    class Ragdoll : MonoBehaviour
    {
        public int calls;
        void ActivateRagdoll() { calls++; }
    }

    static GameObject Prefab(string name, params System.Type[] parts)
    {
        return Host.Asset(new GameObject(name, parts));
    }

    /// <summary>
    /// Builds the Bigfoot inactive so every component and animator transition exists before
    /// AIController's Awake runs on activation. Layer 1 is FullBody: Attack leads to Attack0 to
    /// Attack3 by Atk_Id, HitReaction to Damage, and Dead to Dead. The hit and death tests read
    /// these states on layer 1. A prefab keeps its agent disabled and goes through Host.Asset
    /// before activation. Every attack deals 10.
    /// </summary>
    static AIController Bigfoot(Vector3 at, bool prefab = false)
    {
        var go = new GameObject("Bigfoot");
        go.SetActive(false);
        go.tag = "Enemy";
        go.transform.position = at;
        go.AddComponent<NavMeshAgent>().enabled = !prefab;
        go.AddComponent<Rigidbody>();
        go.AddComponent<SphereCollider>();
        go.AddComponent<Ragdoll>();
        Animator a = go.AddComponent<Animator>();
        a.layers = new List<string> { "Base Layer", "FullBody" };
        for (int i = 0; i < 4; i++)
            a.AddTransition("Attack", "FullBody", "Attack" + i, 1, "Atk_Id", i);
        a.AddTransition("HitReaction", "FullBody", "Damage", 1);
        a.AddTransition("Dead", "FullBody", "Dead", 2);
        AIController b = go.AddComponent<AIController>();
        b.attacks.ForEach(k => k.Damage = 10);
        if (prefab)
            Host.Asset(go);
        go.SetActive(true);
        return b;
    }

    /// <summary>
    /// Places a Player-tagged player at the given position, with its own MainCamera child and a
    /// one-gun weapon list.
    /// </summary>
    static FPSPlayer Player(Vector3 at)
    {
        return Make<FPSPlayer>("Player", p =>
        {
            p.tag = "Player";
            p.transform.position = at;
            p.gameObject.AddComponent<FPSRigidBodyWalker>();
            p.gameObject.AddComponent<Ironsights>();
            p.gameObject.AddComponent<AudioSource>();
            Make<Camera>("View", c => c.tag = "MainCamera", p.transform);
            p.levelLoadFadeObj = Prefab("Fade", typeof(LevelLoadFade));
            p.painFadeObj = Prefab("Pain", typeof(PainFade));
            p.CrosshairGuiObj = Prefab("Crosshair", typeof(GUITexture));
            p.healthbar = Make<Image>("Bar");
            p.RecoverHealthImage = Make<Image>("Hint");
            p.weaponObj = new GameObject("Weapons", typeof(PlayerWeapons));
            p.weaponObj.GetComponent<PlayerWeapons>().weaponOrder = new[] { new GameObject("Gun", typeof(WeaponBehavior)) };
        });
    }

    /// <summary>
    /// Builds a Damage of the given value; every other argument is the same for each hit.
    /// </summary>
    static Damage Hit(float value)
    {
        return new Damage(value, false, null, 0, Vector3.zero, Vector3.zero, Vector3.up, true, "test");
    }

    static Character Prey(Vector3 at, string tag = "Untagged")
    {
        return Make<Character>("Prey", c =>
        {
            c.tag = tag;
            c.transform.position = at;
        });
    }

    [Fact] // J1
    public void BigfootChasesThePlayerAndEachSwingHurtsItOnce()
    {
        // Starting 10 away, the Bigfoot is chasing within 50 frames and has closed to below x 7.
        // By 100 more frames it is attacking, and each swing takes exactly 10: 100 to 90, then 80.
        FPSPlayer player = Player(Vector3.zero);
        AIController bigfoot = Bigfoot(new Vector3(10, 0, 0));
        Frames(50);
        Assert.Equal(player.transform, bigfoot.target);
        Assert.Equal(AIMotor.AIStates.Chase, bigfoot.currentState);
        Assert.True(bigfoot.transform.position.x < 7);
        Frames(100);
        Assert.Equal(AIMotor.AIStates.Attack, bigfoot.currentState);
        Assert.Equal(90, player.Health);
        Frames(50);
        Assert.Equal(80, player.Health);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void TheAttackClipBitesACharacterAndItsMeatUntilUseless()
    {
        // The carcass at x 2 is set as the target directly. Each bite takes 10 from both the
        // carcass's health and the meat, so two bites give 80 and 5. The next bite uses up the
        // meat and marks it useless.
        Character carcass = Prey(new Vector3(2, 0, 0));
        Flesh meat = carcass.gameObject.AddComponent<Flesh>();
        meat.MeatLeft = 25;
        AIController b = Bigfoot(Vector3.zero);
        b.target = carcass.transform;
        Frames(100);
        Assert.Equal(new[] { 80f, 5 }, new[] { carcass.health, meat.MeatLeft });
        Frames(50);
        Assert.True(meat.Useless);
    }

    [Fact]
    public void NoHitReactionWhileAttackOneOrThreeIsChosenOrPlaying()
    {
        // Each row gives Attack_Id, the state forced onto layer 1, and whether a 5-point hit
        // should play Damage. Only id 0 with Idle playing reacts. gotHit is expected to be cleared
        // within two frames either way.
        foreach (var (id, playing, reacts) in new[] { (0, "Idle", true), (1, "Idle", false), (3, "Idle", false), (0, "Attack1", false), (2, "Attack3", false) })
        {
            Host.Reset();
            AIController b = Bigfoot(Vector3.zero);
            Frames(1);
            b.Attack_Id = id;
            b.animator.Play(playing, 1, 0);
            b.TakeDamage(Hit(5));
            Frames(2);
            Assert.Equal(reacts, b.animator.GetCurrentAnimatorStateInfo(1).IsName("Damage"));
            Assert.Equal(reacts, b.HitReaction);
            Assert.False(b.gotHit);
        }
    }

    [Fact]
    public void EachDeathModeStopsTheBigfootAndAnimatesOrRagdollsIt()
    {
        // A 100-point hit kills. In every mode the Bigfoot must then stay put with zero velocity,
        // even though velocity was set just before. Animation modes set the Dead bool and enter
        // Dead on layer 1, and ragdoll modes reach the Ragdoll counter.
        foreach (var (mode, animated, ragdoll) in new[] { (Character.DeathBy.Animation, true, false), (Character.DeathBy.AnimationWithRagdoll, true, true), (Character.DeathBy.Ragdoll, false, true) })
        {
            Host.Reset();
            AIController b = Bigfoot(Vector3.zero);
            b.deathBy = mode;
            b.target = Prey(new Vector3(20, 0, 0)).transform;
            Frames(5);
            b._rigidbody.velocity = Vector3.one;
            b.TakeDamage(Hit(100));
            Frames(5);
            Vector3 at = b.transform.position;
            Frames(5);
            Assert.Equal(at, b.transform.position);
            Assert.Equal(Vector3.zero, b._rigidbody.velocity);
            Assert.Equal(animated, b.animator.GetBool("Dead"));
            Assert.Equal(animated, b.animator.GetCurrentAnimatorStateInfo(1).IsName("Dead"));
            Assert.Equal(ragdoll, b.GetComponent<Ragdoll>().calls > 0);
        }
    }

    [Fact]
    public void LocomotionSpeedIsClampedToEachStatesLimitBothWays()
    {
        // limits[s] is the expected clamp for state s, applied to both +3 and -3. Patrol,
        // attacking and injured speeds of 0.2, 0.3 and 0.4 show up at indices 1, 3, 4 and 5. A
        // Chase input of 1, under its limit, passes through unchanged.
        AIController b = Bigfoot(Vector3.zero);
        b.patrolSpeed = 0.2f;
        b.AttackingMoveSpeed = 0.3f;
        b.InjuredMoveSpeed = 0.4f;
        Frames(1, 0.25f);
        float[] limits = { 0.1f, 0.2f, 1.5f, 0.3f, 0.4f, 0.4f };
        for (int s = 0; s < limits.Length; s++)
        {
            b.currentState = (AIMotor.AIStates)s;
            b.UpdateAnimator(3, 0);
            Assert.Equal(limits[s], b.animator.GetFloat("Speed"), 5);
            b.UpdateAnimator(-3, 0);
            Assert.Equal(-limits[s], b.animator.GetFloat("Speed"), 5);
        }
        b.currentState = AIMotor.AIStates.Chase;
        b.UpdateAnimator(1, 0);
        Assert.Equal(1, b.animator.GetFloat("Speed"), 5);
    }

    [Fact]
    public void ATrapHoldsTheBigfootForItsTrappedDurationThenItGoesOn()
    {
        AIController b = Bigfoot(Vector3.zero);
        // The trap at x 3 lies between the Bigfoot and its target at 30 and detects the Enemy tag
        // the Bigfoot carries. Within 50 frames the Bigfoot is trapped and has lost 15. Its x
        // holds for the next 50 frames, and by 50 more it is free and has moved past x + 0.5.
        b.target = Prey(new Vector3(30, 0, 0)).transform;
        Make<Trap>("Trap", t =>
        {
            t.transform.position = new Vector3(3, 0, 0);
            t.Mystate = Trap.TrapState.Open;
            t.TagsToDetect.Add("Enemy");
            t.TrapRadius = 0.5f;
            t.TrappedDuration = 2;
            t.gameObject.AddComponent<SphereCollider>().isTrigger = true;
            t.gameObject.AddComponent<Animator>();
        });
        Frames(50);
        float x = b.transform.position.x;
        Assert.True(b.Trapped);
        Assert.Equal(85, b.health);
        Frames(50);
        Assert.Equal(x, b.transform.position.x);
        Frames(50);
        Assert.False(b.Trapped);
        Assert.True(b.transform.position.x > x + 0.5f);
    }

    [Fact]
    public void ASoundTurnsOnlyTheBigfootsInEarshotAfterItsLatency()
    {
        Character shooter = Prey(Vector3.zero);
        AIController near = Bigfoot(new Vector3(50, 0, 0)), far = Bigfoot(new Vector3(250, 0, 0));
        // The sound reaches 200 around the shooter, so the Bigfoot at 50 hears it and the one at
        // 250 does not. Hearing is delayed: the target is still null after 5 frames and set by 10,
        // and the Bigfoot then chases toward the shooter, below x 50.
        shooter.StartCoroutine(HearingDispatcher.Ispoke(new HearableSound { HearablesounArea = 200, SoundLatencyFactor = 0.15f, Source = shooter.transform }));
        Frames(5);
        Assert.Null(near.target);
        Frames(5);
        Assert.Equal(shooter.transform, near.target);
        Assert.Null(far.target);
        Frames(10);
        Assert.Equal(AIMotor.AIStates.Chase, near.currentState);
        Assert.True(near.transform.position.x < 50);
    }

    /// <summary>
    /// Adds a walkable rectangle to the NavMesh, spanning x0 to x1 and -z to z, as two triangles.
    /// </summary>
    static void Ground(float x0, float x1, float z)
    {
        NavMesh.AddTriangles(new[] { new Vector3(x0, 0, -z), new Vector3(x1, 0, -z), new Vector3(x1, 0, z), new Vector3(x0, 0, z) }, new[] { 0, 1, 2, 0, 2, 3 });
    }

    /// <summary>
    /// Gives every public List&lt;Transform&gt; field an empty list through reflection before setup
    /// runs, so no test has to name them.
    /// </summary>
    static AmmorRegenration Zone(Vector3 at, System.Action<AmmorRegenration> setup)
    {
        return Make<AmmorRegenration>("Zone", r =>
        {
            r.transform.position = at;
            foreach (var f in typeof(AmmorRegenration).GetFields().Where(f => f.FieldType == typeof(List<Transform>)))
                f.SetValue(r, new List<Transform>());
            r.gameObject.AddComponent<NavMeshAgent>();
            setup(r);
        });
    }

    [Fact] // J2
    public void TheZoneKeepsItsAnimalsAndSendsANewBigfootOnceAfterEachDeath()
    {
        // A 300 by 300 navmesh holds the zone at (50, 50). After 400 frames the zone keeps three
        // animals with enabled agents, and its Bigfoot, built from the prefab with sight 500,
        // targets the player. Killing it posts a message starting with Great. 300 frames later one
        // more AIController exists, and another 300 add none, so each death sends one.
        Ground(-150, 150, 150);
        FPSPlayer player = Player(Vector3.zero);
        OnScreenWarning slate = Make<OnScreenWarning>("Slate", s => Make<Text>("Page", null, s.transform));
        AIController prefab = Bigfoot(Vector3.zero, true);
        prefab.sightRange = 500;
        AmmorRegenration zone = Zone(new Vector3(50, 0, 50), r =>
        {
            r.Bigfoot = prefab.gameObject;
            r.player = player.transform;
            r.TotalNumberOfAnimals = 3;
            r.Animals = new List<GameObject> { Prefab("Deer", typeof(NavMeshAgent)) };
        });
        Frames(400);
        Assert.Equal(3, zone.CurrentAnimals.Count);
        Assert.True(zone.CurrentAnimals.All(a => a.GetComponent<NavMeshAgent>().enabled));
        AIController bigfoot = Object.FindObjectOfType<AIController>();
        Assert.True(bigfoot.GetComponent<NavMeshAgent>().enabled);
        Assert.Equal(player.transform, bigfoot.target);
        bigfoot.TakeDamage(Hit(1000));
        Frames(2);
        Assert.StartsWith("Great", slate.page.text);
        Frames(300);
        Assert.Equal(2, Object.FindObjectsOfType<AIController>().Length);
        Frames(300);
        Assert.Equal(2, Object.FindObjectsOfType<AIController>().Length);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void ASpawnPointTheZoneCannotReachIsRetried()
    {
        // Two separate navmesh islands, 0 to 10 and 20 to 100. With the zone at x 5 on the first,
        // a spawn point on the second cannot be reached, and it is expected to be retried until
        // the Bigfoot lands on the first.
        Ground(0, 10, 5);
        Ground(20, 100, 5);
        AIController prefab = Bigfoot(Vector3.zero, true);
        Zone(new Vector3(5, 0, 0), r => r.Bigfoot = prefab.gameObject);
        Frames(600);
        Assert.True(Object.FindObjectOfType<AIController>().transform.position.x <= 10);
    }

    [Fact]
    public void EachEntryRestocksAtMostOneOfEachShortPickupThenHidesThemOutOfView()
    {
        GameObject pickup = Prefab("Pickup"), parent = new GameObject("Pickables");
        // Every pickup kind shares one prefab and spawn point. The counts are 2 for health,
        // shotgun, camera and meat, 1 for flare, and 0 for trap.
        AmmorRegenration zone = Zone(Vector3.zero, r =>
        {
            r.ParentPickables = parent;
            r.RefrenceToHidePickAblesObjects = parent.AddComponent<MeshRenderer>();
            r.healthPickupPrefab = r.ShotGunAmo = r.FlateGunAmmo = r.camPickup = r.meatpickup = r.trappickup = pickup;
            r.heathPickupRegenrationPosition = r.FlareGunPosition = r.ShotGunammoposition = r.camposition = r.meatposition = r.trapposition = r.transform;
            r.HealthpickupCount = r.ShotGunAmmoCount = r.camcount = r.meatcount = 2;
            r.flateGunAmmoCount = 1;
        });
        var player = new GameObject("Player").AddComponent<SphereCollider>();
        player.tag = "Player";
        var lists = new[] { zone.ActivehealthPickup, zone.ActiveShotGunAmmo, zone.ActiveflareGunAmo, zone.ActiveCamPickup, zone.ActivemeatPickup, zone.ActiveTrapPickup };
        // Entry is simulated by sending OnTriggerEnter with a Player-tagged collider. The first
        // entry adds one of each kind that has room, giving 1, 1, 1, 1, 1, 0, and the parent hides
        // a frame later. After one health pickup is destroyed, two more entries bring each list to
        // its count: 2, 2, 1, 2, 2, 0.
        zone.SendMessage("OnTriggerEnter", player);
        Assert.Equal(new[] { 1, 1, 1, 1, 1, 0 }, lists.Select(l => l.Count));
        Assert.True(parent.activeSelf);
        Frames(1);
        Assert.False(parent.activeSelf);
        Object.Destroy(zone.ActivehealthPickup[0].gameObject);
        Frames(1);
        zone.SendMessage("OnTriggerEnter", player);
        zone.SendMessage("OnTriggerEnter", player);
        Assert.Equal(new[] { 2, 2, 1, 2, 2, 0 }, lists.Select(l => l.Count));
    }

    [Fact]
    public void EverySecondAnimalDeathLowersTheTargetDownToOne()
    {
        // Starting from 3, every second death lowers the target by one, and it never drops below
        // 1. Deaths 1 to 6 give 3, 2, 2, 1, 1, 1.
        AmmorRegenration zone = Zone(Vector3.zero, r => r.TotalNumberOfAnimals = 3);
        var seen = new List<float>();
        for (int i = 0; i < 6; i++)
        {
            zone.animalDied();
            seen.Add(zone.TotalNumberOfAnimals);
        }
        Assert.Equal(new float[] { 3, 2, 2, 1, 1, 1 }, seen);
    }

    [Fact] // J3
    public void TheApiLevelIsTheDevicesSdkInt()
    {
        // SDK_INT is set to 29 on the Build.VERSION class, and the checker is expected to copy it
        // into apilevel within a frame.
        new AndroidJavaClass("android.os.Build$VERSION").SetStatic("SDK_INT", 29);
        AndroidApiLevelChecker checker = Make<AndroidApiLevelChecker>("Checker");
        Frames(1);
        Assert.Equal(29, checker.apilevel);
    }

    static void Press(string button)
    {
        CrossPlatformInputManager.SetButtonDown(button);
        Frames(1);
    }

    /// <summary>
    /// Returns the disabled child camera that Atlas gives each AtlasCam.
    /// </summary>
    static Camera Lens(AtlasCam cam)
    {
        return cam.GetComponentInChildren<Camera>();
    }

    /// <summary>
    /// Adds a DayNightController and an AtlasMovement alongside the viewer. The viewer gets a
    /// hidden atlas root, a button template, a container for buttons, the main camera, and one
    /// AtlasCam per colour, each with a disabled Lens camera.
    /// </summary>
    AtlasViewer Atlas(Camera main, params Color[] lights)
    {
        Make<DayNightController>("DayNight");
        Make<AtlasMovement>("Mover");
        return Make<AtlasViewer>("Viewer", v =>
        {
            v.Atlas = new GameObject("Atlas");
            v.Atlas.SetActive(false);
            v.buttonCam = Prefab("Button", typeof(ButtonHandler));
            v.ParentContainer = new GameObject("Buttons").transform;
            v.maincam = main;
            foreach (Color light in lights)
                v.CurrentAtlasCams.Add(Make<AtlasCam>("Tower", c =>
                {
                    c.CameralightColor = light;
                    Make<Camera>("Lens", l => l.enabled = false, c.transform);
                }));
        });
    }

    [Fact] // J4
    public void TheAtlasShowsItsFirstCameraSwitchesByButtonTurnsAndRestoresOnClose()
    {
        // Opening the atlas sets the main culling mask to 0, shows the root and enables the first
        // lens. It also takes that camera's light colour as ambient and adds one button per
        // camera, named Tower plus its index. Tower1 switches lens and colour. A positive Mouse XX
        // axis turns the current camera 3 degrees in one frame. Closing restores the mask of 5 and
        // removes the buttons.
        Camera main = Make<Camera>("Main", c => c.cullingMask = 5);
        AtlasViewer viewer = Atlas(main, Color.red, Color.green);
        AtlasCam first = viewer.CurrentAtlasCams[0], second = viewer.CurrentAtlasCams[1];
        Press("AtlasViewer");
        Assert.Equal(0, main.cullingMask);
        Assert.True(viewer.Atlas.activeSelf && Lens(first).enabled);
        Assert.Equal(Color.red, RenderSettings.ambientLight);
        Assert.Equal(new[] { "Tower0", "Tower1" }, viewer.ParentContainer.GetComponentsInChildren<ButtonHandler>().Select(h => h.Name));
        Press("Tower1");
        Assert.False(Lens(first).enabled);
        Assert.True(Lens(second).enabled);
        Assert.Equal(Color.green, RenderSettings.ambientLight);
        CrossPlatformInputManager.SetAxisPositive("Mouse XX");
        Frames(1);
        Assert.Equal(3, second.transform.rotation.eulerAngles.y, 3);
        Press("CloseAtlas");
        Assert.Equal(5, main.cullingMask);
        Assert.False(viewer.Atlas.activeSelf || Lens(second).enabled);
        Assert.Empty(viewer.ParentContainer.GetComponentsInChildren<ButtonHandler>());
    }

    [Fact]
    public void AnAtlasWithoutCamerasOpensBlankAndClosesBack()
    {
        Camera main = Make<Camera>("Main", c => c.cullingMask = 5);
        // With no cameras, the atlas still hides the main view but leaves the ambient light
        // unchanged.
        Color ambient = RenderSettings.ambientLight;
        AtlasViewer viewer = Atlas(main);
        Press("AtlasViewer");
        Assert.Equal(0, main.cullingMask);
        Assert.Equal(ambient, RenderSettings.ambientLight);
        Press("CloseAtlas");
        Assert.Equal(5, main.cullingMask);
        Assert.Empty(Host.errors);
    }

    [Fact] // J5
    public void OnAndroidTheAndroidBridgeAnswersFromTheScreen()
    {
        // 1280 by 720 at 240 dpi gives an Android density of 240 / 160 = 1.5. width and height are
        // therefore 1280 / 1.5 and 720 / 1.5 = 480, while deviceWidth and deviceHeight stay in
        // pixels. convert(1280) is expected to return 1.5.
        Host.SetScreen(1280, 720, 240);
        IAdUtilityBridge bridge = AdUtilityBridge.Instance;
        Assert.IsType<AdUtilityBridgeAndroid>(bridge);
        Assert.Equal(new[] { 1280, 720, 1280 / 1.5, 480, 1.5 }, new[] { bridge.deviceWidth(), bridge.deviceHeight(), bridge.width(), bridge.height(), bridge.convert(1280) });
    }

    [Fact] // J7
    public void ExampleClassTakesTheDirectionFromTheTargetsRotation()
    {
        Transform target = new GameObject("Target").transform;
        // With the target turned 90 degrees about y, velocity is expected to be (-1, 0, 5).
        // direction 101.31 is the angle, in degrees, of x -1 and z 5 measured from the +x axis.
        target.rotation = Quaternion.Euler(0, 90, 0);
        ExampleClass example = Make<ExampleClass>("Example", e => e.target = target);
        Frames(1);
        Assert.Equal(new Vector3(-1, 0, 5), example.velocity);
        Assert.Equal(101.31f, example.direction, 2);
    }

    /// <summary>
    /// Creates a mesh whose vertices all sit at the local origin, placed at (x, 1, 0), with a
    /// material named after material. Combiners match pieces by that name.
    /// </summary>
    static GameObject Piece(string material, float x, int vertices = 3)
    {
        var go = new GameObject(material, typeof(MeshRenderer));
        go.transform.position = new Vector3(x, 1, 0);
        go.AddComponent<MeshFilter>().mesh = new Mesh { vertices = new Vector3[vertices] };
        go.GetComponent<MeshRenderer>().sharedMaterial = new Material { name = material };
        return go;
    }

    [Fact] // J19
    public void TheCombinerGathersTheMatchingMeshesIntoOneWorldSpaceHolder()
    {
        // Only Rock pieces are combined, so b's Moss child is left out. Each piece's three
        // vertices land at its world x, 1 1 1 then 2 2 2, in a single holder child, and the source
        // renderers are switched off.
        GameObject a = Piece("Rock", 1), b = Piece("Rock", 2);
        Piece("Moss", 5).transform.SetParent(b.transform);
        MeshCombinerRuntime combiner = Make<MeshCombinerRuntime>("Combiner", c =>
        {
            c.toCombineMaterial = new Material { name = "Rock" };
            c.objects.AddRange(new[] { a, b });
        });
        Frames(1);
        Assert.Equal(1, combiner.transform.childCount);
        Mesh mesh = combiner.transform.GetChild(0).GetComponent<MeshFilter>().mesh;
        Assert.Equal(new[] { 1f, 1, 1, 2, 2, 2 }, mesh.vertices.Select(v => v.x));
        Assert.False(a.GetComponent<MeshRenderer>().enabled || b.GetComponent<MeshRenderer>().enabled);
    }

    [Fact]
    public void BothCombinersSplitPastTheVertexLimitAndRecordEachObjectsBatch()
    {
        // With a limit of 6, the rocks give four three-vertex Rock meshes, the last from
        // rocks[2]'s child, so 12 vertices split into two batches of 6. rocks[0] and rocks[1]
        // record batch 0, and rocks[2] records 1. The trees are expected to split and record the
        // same way.
        GameObject[] rocks = { Piece("Rock", 0), Piece("Rock", 1), Piece("Rock", 2) };
        GameObject[] trees = { Piece("Pine_branch", 0), Piece("barkpinwhlw", 1), Piece("Pine_branch", 2) };
        Piece("Rock", 3).transform.SetParent(rocks[2].transform);
        Piece("Pine_branch", 3).transform.SetParent(trees[2].transform);
        MeshCombinerRuntime Combiner(params GameObject[] objects) => Make<MeshCombinerRuntime>("Combiner", c =>
        {
            c.toCombineMaterial = new Material { name = "Rock" };
            c.objects.AddRange(objects);
            c.vertexLimit = 6;
        });
        // Adds the TreeData where each tree records listPos, and supplies the wood and leaf
        // templates for the combined meshes.
        TutorialCreateForest Forest(params GameObject[] allTrees) => Make<TutorialCreateForest>("Forest", f =>
        {
            foreach (GameObject t in allTrees)
                t.AddComponent<TreeData>();
            f.vertexLimit = 6;
            f.allTrees.AddRange(allTrees);
            f.combinedMeshParent = f.transform;
            f.combinedWoodObj = Prefab("Wood", typeof(MeshFilter));
            f.combinedLeafObj = Prefab("Leaf", typeof(MeshFilter));
        });
        MeshCombinerRuntime combiner = Combiner(rocks);
        TutorialCreateForest forest = Forest(trees);
        Frames(1);
        var batches = new[] { combiner.transform.GetComponentsInChildren<MeshFilter>().ToList(), forest.combinedWoodList.Select(w => w.GetComponent<MeshFilter>()).ToList(), forest.combinedLeafList.Select(w => w.GetComponent<MeshFilter>()).ToList() };
        foreach (var list in batches)
            Assert.Equal(new[] { 6, 6 }, list.Select(m => m.mesh.vertexCount));
        Assert.Equal(new[] { 0, 0, 1 }, rocks.Select(r => r.GetComponent<MeshCombinerRuntimeHelper>().listPos));
        Assert.Equal(new[] { 0, 0, 1 }, trees.Select(t => t.GetComponent<TreeData>().listPos));

        // One object past the limit on its own is combined alone, not retried forever.
        combiner = Combiner(Piece("Rock", 4, 9));
        forest = Forest(Piece("Pine_branch", 4, 9));
        Frames(1);
        Assert.Equal(9, Assert.Single(combiner.transform.GetComponentsInChildren<MeshFilter>()).mesh.vertexCount);
        Assert.Equal(9, Assert.Single(forest.combinedLeafList).GetComponent<MeshFilter>().mesh.vertexCount);
    }

    [Fact] // J21
    public void AnObjectThatHitsATaggedCharacterHurtsItOnce()
    {
        // The rock starts at the origin moving at 5 along x toward the Animal-tagged deer at 3.
        // One contact takes 20 of 100, and sender becomes the rock's transform.
        Character deer = Prey(new Vector3(3, 0, 0), "Animal");
        deer.gameObject.AddComponent<SphereCollider>();
        ObjectDamage rock = Make<ObjectDamage>("Rock", o =>
        {
            o.damage = new Damage { damageValue = 20 };
            o.tags = new List<string> { "Animal" };
            o.useCollision = true;
            o.gameObject.AddComponent<SphereCollider>();
            o.gameObject.AddComponent<Rigidbody>().velocity = new Vector3(5, 0, 0);
        });
        Frames(50);
        Assert.Equal(80, deer.health);
        Assert.Equal(rock.transform, rock.damage.sender);
    }

    [Fact]
    public void ObjectDamageIgnoresUntaggedObjectsAndTheModeItIsNotSetFor()
    {
        // The spikes use triggers only. A collision with the tagged deer and a trigger from the
        // untagged stone both leave health at 100. A trigger from the deer then takes 20 and
        // records hitPosition as the spikes' position, (1, 1, 1).
        Character deer = Prey(Vector3.zero, "Animal"), stone = Prey(Vector3.zero);
        ObjectDamage spikes = Make<ObjectDamage>("Spikes", o =>
        {
            o.damage = new Damage { damageValue = 20 };
            o.tags = new List<string> { "Animal" };
            o.useTrigger = true;
            o.transform.position = Vector3.one;
        });
        spikes.SendMessage("OnCollisionEnter", new Collision { collider = deer.gameObject.AddComponent<SphereCollider>(), contacts = new ContactPoint[1] });
        spikes.SendMessage("OnTriggerEnter", stone.gameObject.AddComponent<SphereCollider>());
        Assert.Equal(new[] { 100f, 100 }, new[] { deer.health, stone.health });
        spikes.SendMessage("OnTriggerEnter", deer.GetComponent<Collider>());
        Assert.Equal(80, deer.health);
        Assert.Equal(Vector3.one, spikes.damage.hitPosition);
    }

    [Fact] // J26
    public void SpaceStopsTimeAndAgainResumesItAtTheDefaultFixedStep()
    {
        // Space pauses: Time.time stops advancing, fixedDeltaTime becomes 0 and audio pauses. A
        // second press resumes at 0.02, Unity's default fixed step, not the 0.01 set before the
        // pause.
        Make<ScreenShotHelper>("Shot");
        Time.fixedDeltaTime = 0.01f;
        Host.Press(KeyCode.Space);
        Frames(1);
        float paused = Time.time;
        Frames(10);
        Assert.Equal(paused, Time.time);
        Assert.Equal(0, Time.fixedDeltaTime);
        Assert.True(AudioListener.pause);
        Host.Press(KeyCode.Space);
        Frames(2);
        Assert.True(Time.time > paused);
        Assert.Equal(0.02f, Time.fixedDeltaTime);
        Assert.False(AudioListener.pause);
    }
}
