/*
 * Drives an FPSPlayer through simulated frames and input to check health, hunger and thirst, time
 * scale, zoom, picking things up with use, the rewarded-video recovery flow, placing items with a
 * Plunger, traps, the tutorial and the flaregun. Most tests build their scene through Rig, which
 * wires the player to a camera, warning slate, ad manager, one-gun weapon list and UI manager and
 * keeps them in fields. Targets are then added through Thing, Pickup, Bigfoot or OpenTrap. Input
 * arrives either as keys through Host or as CrossPlatformInputManager buttons through Press.
 * Frames advances time before the fields are asserted.
 */
using System.Collections.Generic;
using ControlFreak2;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;
using Type = System.Type;

public class PlayerTests : Fixture
{
    FPSPlayer player;
    WeaponBehavior gun;
    OnScreenWarning slate;
    UIManager ui;
    adManager ads;

    /// <summary>
    /// Builds an object with the given components and passes it through Host.Asset. The player's
    /// levelLoadFadeObj, CrosshairGuiObj and painFadeObj fields are given these objects.
    /// </summary>
    static GameObject Prefab(string name, params Type[] types) { return Host.Asset(new GameObject(name, types)); }

    /// <summary>
    /// Puts one T on the root and a second T on a child. GetComponentsInChildren returns the root's
    /// copy first, so index 1 in the regeneration test reads the child's copy.
    /// </summary>
    static GameObject Gui<T>() where T : Component
    {
        var gui = new GameObject("Gui", typeof(T), typeof(GUIText));
        new GameObject("Second", typeof(T)).transform.SetParent(gui.transform);
        return Host.Asset(gui);
    }

    /// <summary>
    /// Builds the shared scene and keeps its pieces in fields. The optional setup runs last inside
    /// the player's initializer, after every default below is set, so a test can override any of
    /// them, such as Health or the hunger options.
    /// </summary>
    void Rig(System.Action<FPSPlayer> setup = null)
    {
        // The MainCamera tag is what lets Camera.main find this camera. Guide reads its
        // SmoothMouseLook back as the tutorial's smoothCamera.
        Make<Camera>("Camera", c => { c.tag = "MainCamera"; c.gameObject.AddComponent<SmoothMouseLook>(); });
        slate = Make<OnScreenWarning>("Slate", s => Make<Text>("Page", null, s.transform));
        ads = Make<adManager>("Ads", a => a.tag = "adManager");
        // maxAmmo 10 is the cap that the full-ammo test runs into with ammo at 9. currentAmmo is
        // the Text whose contents the use test checks.
        gun = Make<WeaponBehavior>("Gun", w => { w.maxAmmo = 10; w.canZoom = true; w.currentAmmo = Make<Text>("Ammo"); });
        var weapons = Make<PlayerWeapons>("Weapons", w => w.weaponOrder = new[] { gun.gameObject });
        ui = Make<UIManager>("UI", u =>
        {
            u.RewardedVideoSetup1 = new GameObject("Offer1");
            u.RewardedVideoSetup2 = new GameObject("Offer2");
            u.failedScreenPanal = new GameObject("Failed");
        });
        player = Make<FPSPlayer>("Player", p =>
        {
            foreach (Type t in new[] { typeof(AudioSource), typeof(FPSRigidBodyWalker), typeof(Ironsights) })
                p.gameObject.AddComponent(t);
            p.levelLoadFadeObj = Prefab("Fade", typeof(LevelLoadFade));
            p.CrosshairGuiObj = Prefab("Crosshair", typeof(GUITexture));
            p.painFadeObj = Prefab("Pain", typeof(PainFade));
            p.healthbar = Make<Image>("Bar");
            p.RecoverHealthImage = Make<Image>("Hint", i => i.enabled = false);
            p.slate = slate;
            p.weaponObj = weapons.gameObject;
            p.adManager = ads.gameObject;
            p.Torch = new GameObject("Torch");
            // Bit 9 matches the layer that Thing gives every usable target, so the player's
            // rayMask includes them.
            p.rayMask = 1 << 9;
            // B and Z are the keys that the bullet-time and zoom tests press through Host.Press.
            p.enterBulletTime = KeyCode.B;
            p.zoom = KeyCode.Z;
            if (setup != null)
                setup(p);
        });
    }

    /// <summary>
    /// Places a target at distance z along the z axis, with a collider on layer 9 and the Usable
    /// tag. Tests space targets by z so that the nearest one is met first.
    /// </summary>
    static GameObject Thing(string name, float z, params Type[] types)
    {
        var go = new GameObject(name, types);
        go.AddComponent<SphereCollider>();
        go.transform.position = new Vector3(0, 0, z);
        go.layer = 9;
        go.tag = "Usable";
        return go;
    }

    /// <summary>
    /// Every pickup also carries an AmmoPickup tied to the rig's gun, so taking a trap, meat or
    /// camera raises gun.ammo as well. That is why the trap test ends at ammo 3. When a Trap
    /// component is present, it is opened and made pickable, so by default it can be taken.
    /// </summary>
    GameObject Pickup(string name, float z, params Type[] types)
    {
        GameObject go = Thing(name, z, types);
        go.AddComponent<AmmoPickup>().weaponObj = gun.gameObject;
        Trap trap = go.GetComponent<Trap>();
        if (trap)
        {
            trap.Mystate = Trap.TrapState.Open;
            trap.isPickable = true;
        }
        return go;
    }

    /// <summary>
    /// Marks a virtual button as pressed, then advances the given number of frames so the scripts
    /// reading it can react.
    /// </summary>
    static void Press(string button, int frames = 1)
    {
        CrossPlatformInputManager.SetButtonDown(button);
        Frames(frames);
    }

    /// <summary>
    /// Holds use across two frames before the caller asserts.
    /// </summary>
    static void Use() { Press("use", 2); }

    /// <summary>
    /// The Bigfoot tag is what the recovery-hint test and the Bigfoot-only trap depend on. The
    /// agent and collider let it move and be detected.
    /// </summary>
    static AIController Bigfoot(float z)
    {
        return Make<AIController>("Bigfoot", b =>
        {
            b.tag = "Bigfoot";
            b.transform.position = new Vector3(0, 0, z);
            b.gameObject.AddComponent<NavMeshAgent>();
            b.gameObject.AddComponent<SphereCollider>();
        });
    }

    /// <summary>
    /// Builds an already open trap at x on the x axis, with a trigger collider and an Animator,
    /// that reacts to objects carrying tag. A pickable trap is expected never to fire.
    /// </summary>
    static Trap OpenTrap(float x, bool pickable, string tag)
    {
        return Make<Trap>("Trap", t =>
        {
            t.transform.position = new Vector3(x, 0, 0);
            t.Mystate = Trap.TrapState.Open;
            t.isPickable = pickable;
            t.TagsToDetect.Add(tag);
            t.gameObject.AddComponent<SphereCollider>().isTrigger = true;
            t.gameObject.AddComponent<Animator>();
        });
    }

    [Fact] // J8
    public void DamageFlashesPainAndDeathFailsTheGameWithOneInterstitial()
    {
        Rig();
        Frames(1);
        // 30 damage from 100 leaves 70 and starts the pain flash. The next 80 takes the player to
        // -10.
        player.ApplyDamage(30);
        Assert.Equal(70, player.Health);
        Assert.True(Object.FindObjectOfType<PainFade>().color.a > 0);
        player.ApplyDamage(80);
        // The player is already dead at -10, so this hit is expected to change nothing. The single
        // death must set Gamefailed and show exactly one interstitial.
        player.ApplyDamage(10);
        Frames(1);
        Assert.Equal(-10, player.Health);
        Assert.True(ui.Gamefailed);
        Assert.Equal(1, ads.interstitialsShown);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void HealingStopsAtMaximumAndNeverRaisesTheDead()
    {
        Rig();
        Frames(1);
        // 500 healing from 100 is capped at the maximum of 200.
        player.HealPlayer(500);
        Assert.Equal(200, player.Health);
        player.ApplyDamage(250);
        // At -50 the player is dead, and healing is expected to do nothing.
        player.HealPlayer(100);
        Assert.Equal(-50, player.Health);
    }

    [Fact] // J9
    public void HealthRegeneratesAfterTheDelayWhileHungerAndThirstRise()
    {
        Rig(p =>
        {
            p.regenerateHealth = p.usePlayerHunger = p.usePlayerThirst = true;
            p.hungerInterval = p.thirstInterval = 1;
            p.hungerGuiObj = Gui<HungerText>();
            p.thirstGuiObj = Gui<ThirstText>();
        });
        Frames(1);
        player.ApplyDamage(50);
        // Health stays at 50 through the regeneration delay, then passes 60 within the next sixty
        // frames.
        Frames(340);
        Assert.Equal(50, player.Health);
        Frames(60);
        Assert.True(player.Health > 60);
        Assert.InRange(player.hungerPoints, 6, 8);
        // Both intervals are 1, so hunger and thirst are expected to rise in step, and the child
        // display must show the same hunger value.
        Assert.Equal(player.hungerPoints, player.thirstPoints);
        Assert.Equal(player.hungerPoints, player.hungerGuiObjInstance.GetComponentsInChildren<HungerText>()[1].hungerGui);
    }

    [Fact]
    public void StarvingHurtsOnlyWhileHungerIsAtItsMaximum()
    {
        Rig(p =>
        {
            p.usePlayerHunger = true;
            p.hungerPoints = 99;
            p.hungerInterval = 4;
            p.hungerGuiObj = Gui<HungerText>();
        });
        // Hunger starts at 99. Reaching the maximum costs no health by itself. After that, health
        // falls in steps of 5, from 100 to 95 to 90, while hunger stays capped at 100.
        Frames(200);
        Assert.Equal(100, player.Health);
        Frames(10);
        Assert.Equal(95, player.Health);
        Frames(150);
        Assert.Equal(90, player.Health);
        Assert.Equal(100, player.hungerPoints);
    }

    [Fact] // J10
    public void BulletTimeEasesToItsSpeedAndTorchToggles()
    {
        Rig();
        Frames(1);
        // B starts bullet time. One frame in, the scale is still easing down from 1; after 100
        // more frames it rests at exactly 0.35. The torch starts active, so one Torch press turns
        // it off.
        Host.Press(KeyCode.B);
        Frames(1);
        Assert.InRange(Time.timeScale, 0.36f, 0.99f);
        Frames(100);
        Assert.Equal(0.35f, Time.timeScale);
        Press("Torch");
        Assert.False(player.Torch.activeSelf);
    }

    [Fact]
    public void TimeScaleSnapsToOneWithinFiveHundredthsAndStaysPaused()
    {
        Rig();
        Frames(1);
        // 0.9 is more than 0.05 below 1, so one short frame only eases it upward. 0.96 is within
        // 0.05 and snaps to exactly 1. A scale of 0 is treated as paused and left alone.
        Time.timeScale = 0.9f;
        Host.Frame(0.001f);
        Assert.InRange(Time.timeScale, 0.901f, 0.95f);
        Time.timeScale = 0.96f;
        Host.Frame(0.001f);
        Assert.Equal(1f, Time.timeScale);
        Time.timeScale = 0;
        Frames(3);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void ZoomLastsWhileHeldInHoldModeAndFlipsPerPressInToggleMode()
    {
        // In hold mode, zoom lasts only while Z is down, and it hides the crosshair instance.
        Rig(p => p.GetComponent<Ironsights>().zoomMode = Ironsights.zoomType.hold);
        Frames(1);
        Host.Press(KeyCode.Z);
        Frames(5);
        Assert.True(player.zoomed);
        Assert.False(player.CrosshairGuiObjInstance.GetComponent<GUITexture>().enabled);
        Host.Release(KeyCode.Z);
        Frames(1);
        Assert.False(player.zoomed);
        // In toggle mode, one press turns zoom on and it survives the release; the next press
        // turns it off.
        player.GetComponent<Ironsights>().zoomMode = Ironsights.zoomType.toggle;
        Host.Press(KeyCode.Z);
        Frames(30);
        Host.Release(KeyCode.Z);
        Frames(30);
        Assert.True(player.zoomed);
        Host.Press(KeyCode.Z);
        Frames(1);
        Assert.False(player.zoomed);
    }

    [Fact] // J11
    public void UseWhileLookingAtPickupsFeedsTheGunAndHeals()
    {
        Rig(p => p.Health = 50);
        // The box at z 3 stands in front of the medkit at 5, so the first use takes the box and
        // the second takes the medkit. After 21 frames the useActivator axis reads 1 because a
        // usable target is in view.
        GameObject box = Pickup("shotgunammo", 3), kit = Thing("Medkit", 5, typeof(HealthPickup));
        gun.bulletsLeft = 2;
        Frames(21);
        Assert.Equal(1, CrossPlatformInputManager.GetAxisRaw("useActivator"));
        Use();
        // A destroyed Unity object converts to false, so this checks that the pickup was used up.
        // The box adds one to gun.ammo, and the text shows bulletsLeft plus ammo, 2 + 1 = 3. The
        // medkit heals 25, from 50 to 75.
        Assert.False(box);
        Assert.Equal(1, gun.ammo);
        Assert.Equal("3", gun.currentAmmo.text);
        Use();
        Assert.False(kit);
        Assert.Equal(75, player.Health);
    }

    [Fact]
    public void FullHealthMaxAmmoAndWaterWarnInsteadOfActing()
    {
        Rig(p => p.Health = 99);
        // Water tagged water 1.2 ahead makes the slate warn. It is deactivated afterward so later
        // uses reach the medkit and box.
        GameObject water = Thing("Lake", 1.2f);
        water.tag = "water";
        Frames(102);
        Assert.Equal("You can not go into water.", slate.page.text);
        water.SetActive(false);
        GameObject kit = Thing("Medkit", 2, typeof(HealthPickup)), box = Pickup("shotgunammo", 3);
        // Health 99 is expected to count as full, and ammo 9 against maxAmmo 10 is expected to
        // refuse the box. Each refusal leaves the item in place and shows its own warning.
        gun.ammo = 9;
        Use();
        Assert.True(kit);
        Assert.Equal("Health is\n already Full", slate.page.text);
        kit.SetActive(false);
        Frames(50);
        Use();
        Assert.True(box);
        Assert.Equal(9, gun.ammo);
        Assert.Equal("Already picked maximum\n bullets for this gun", slate.page.text);
    }

    [Fact]
    public void OnlyAnOpenTrapFreshMeatAndACameraAreTakenAndTheCameraLeavesTheAtlas()
    {
        Rig();
        GameObject trap = Pickup("trap", 2, typeof(Trap)), meat = Pickup("flesh", 4, typeof(Flesh)), cam = Pickup("camera", 6, typeof(AtlasCam));
        // Each item is refused while in its blocking state, a closed trap or useless meat, and is
        // taken once that state is cleared. The camera is taken even with its tag cleared, and it
        // is also removed from the atlas list.
        trap.GetComponent<Trap>().Mystate = Trap.TrapState.Close;
        meat.GetComponent<Flesh>().Useless = true;
        cam.tag = "Untagged";
        AtlasViewer atlas = Make<AtlasViewer>("Atlas", a => a.CurrentAtlasCams.Add(cam.GetComponent<AtlasCam>()));
        Frames(21);
        Use();
        Assert.True(trap);
        trap.GetComponent<Trap>().Mystate = Trap.TrapState.Open;
        Use();
        Assert.False(trap);
        Use();
        Assert.True(meat);
        meat.GetComponent<Flesh>().Useless = false;
        Use();
        Assert.False(meat);
        Use();
        Assert.False(cam);
        Assert.Empty(atlas.CurrentAtlasCams);
        Assert.Equal(3, gun.ammo);
    }

    [Fact] // J12
    public void LowHealthHintLeadsToTheRewardedVideoThatHealsAndCountsTheTry()
    {
        // Health 20 shows the recovery hint. recoverHealth opens the first offer and hides the
        // crosshair. Rewardedwatch closes the second offer, restores the crosshair, shows one
        // interstitial, heals 25 to 45 and counts one try. The far medkit is expected to be gone a
        // frame later, and the hint hides at 45.
        Rig(p => p.Health = 20);
        GameObject kit = Thing("Medkit", 50, typeof(HealthPickup));
        Frames(1);
        Assert.True(player.RecoverHealthImage.enabled);
        Press("recoverHealth");
        Assert.True(ui.RewardedVideoSetup1.activeSelf);
        Assert.False(player.crosshairEnabled);
        Press("Rewardedwatch");
        Assert.False(ui.RewardedVideoSetup2.activeSelf);
        Assert.True(player.crosshairEnabled);
        Assert.Equal(1, ads.interstitialsShown);
        Assert.Equal(45, player.Health);
        Assert.Equal(1, player.adtryCount);
        Frames(1);
        Assert.False(kit);
        Assert.False(player.RecoverHealthImage.enabled);
    }

    [Fact]
    public void RecoveryHintHiddenWhileTheBigfootAttacksAndAfterTwoTries()
    {
        // A Bigfoot 2 away hides the hint; moved to 20, the hint shows again. Two used tries hide
        // it regardless.
        Rig(p => p.Health = 20);
        AIController bigfoot = Bigfoot(2);
        Frames(2);
        Assert.False(player.RecoverHealthImage.enabled);
        bigfoot.transform.position = new Vector3(0, 0, 20);
        Frames(2);
        Assert.True(player.RecoverHealthImage.enabled);
        player.adtryCount = 2;
        Frames(1);
        Assert.False(player.RecoverHealthImage.enabled);
    }

    /// <summary>
    /// A unit sphere centred at hitZ + 1 on layer 10, so a ray from the origin along +z first meets
    /// it at z = hitZ. The Plunger's rayMask of bit 10 sees only this ground.
    /// </summary>
    SphereCollider Ground(float hitZ)
    {
        return Make<SphereCollider>("Ground", g =>
        {
            g.radius = 1;
            g.gameObject.layer = 10;
            g.transform.position = new Vector3(0, 0, hitZ + 1);
        });
    }

    /// <summary>
    /// The Plunger's weapon holds one loaded round, reloads one at a time and has one spare round,
    /// and it is tied to the rig's player. Orignal is what a drop places, and trap is the preview
    /// object.
    /// </summary>
    Plunger Dropper(GameObject original)
    {
        return Make<Plunger>("Plunger", d =>
        {
            WeaponBehavior w = d.gameObject.AddComponent<WeaponBehavior>();
            w.playerObj = player.gameObject;
            w.bulletsLeft = w.bulletsToReload = w.ammo = 1;
            d.trap = new GameObject("Preview");
            d.Orignal = original;
            d.rayMask = 1 << 10;
            d.replaceableMeshComponents = new List<MeshRenderer>();
        });
    }

    [Fact] // J24
    public void DropPlacesACameraThatJoinsTheAtlasUsingABulletThenReloads()
    {
        Rig();
        AtlasViewer atlas = Make<AtlasViewer>("Atlas");
        Ground(6);
        Plunger dropper = Dropper(Prefab("Cam", typeof(AtlasCam)));
        WeaponBehavior w = dropper.GetComponent<WeaponBehavior>();
        Frames(1);
        // With the ground surface at 6, the preview sits at (0, 0.5, 6), and the placed camera at
        // (0, 1, 6) joins the atlas. The drop spends the loaded round and reloads from the spare,
        // so 1 + 1 becomes 1 + 0. With 3 loaded and 5 spare, one drop and reload leaves 3 and 4.
        Assert.Equal(new Vector3(0, 0.5f, 6), dropper.trap.transform.position);
        Assert.Equal(1, CrossPlatformInputManager.GetAxisRaw("DropActivator"));
        Press("Drop");
        Assert.Equal(new Vector3(0, 1, 6), Assert.Single(atlas.CurrentAtlasCams).transform.position);
        Assert.Equal(1, w.bulletsLeft);
        Assert.Equal(0, w.ammo);
        w.bulletsLeft = w.bulletsToReload = 3;
        w.ammo = 5;
        Press("Drop");
        Frames(1);
        Assert.Equal(3, w.bulletsLeft);
        Assert.Equal(4, w.ammo);
    }

    [Fact]
    public void ATrapIsPlacedOnlyBeyondTheMinimumAndOnlyWithABulletLeft()
    {
        Rig();
        SphereCollider ground = Ground(3);
        Plunger dropper = Dropper(Prefab("Trap", typeof(Trap)));
        // Ground at 3 is expected to be too close, so nothing is placed and the preview hides.
        // Moved to 7, the surface is at 6, and the first drop places a trap. With no spare ammo
        // there is no reload, so the second drop places nothing and bulletsLeft stays 0.
        dropper.GetComponent<WeaponBehavior>().ammo = 0;
        Frames(1);
        Press("Drop");
        Assert.False(dropper.trap.activeSelf);
        Assert.Null(Object.FindObjectOfType<Trap>());
        ground.transform.position = new Vector3(0, 0, 7);
        Press("Drop");
        Press("Drop");
        Assert.Single(Object.FindObjectsOfType<Trap>());
        Assert.Equal(0, dropper.GetComponent<WeaponBehavior>().bulletsLeft);
    }

    [Fact] // J28
    public void AnOpenTrapClosesOnTheBigfootHurtsItAndHoldsItForItsDuration()
    {
        Rig();
        // Within 150 frames the trap closes on the Bigfoot, is retagged Usable and takes 15 of its
        // 100 health. It holds the Bigfoot in place for the next 100 frames and releases it within
        // 60 more.
        Trap trap = OpenTrap(0, false, "Bigfoot");
        trap.transform.position = new Vector3(0, 0, 10);
        AIController bigfoot = Bigfoot(20);
        Frames(150);
        Assert.Equal(Trap.TrapState.Close, trap.Mystate);
        Assert.Equal("Usable", trap.tag);
        Assert.Equal(85, bigfoot.health);
        Assert.True(bigfoot.Trapped);
        Vector3 held = bigfoot.transform.position;
        Frames(100);
        Assert.Equal(held, bigfoot.transform.position);
        Frames(60);
        Assert.False(bigfoot.Trapped);
        Assert.NotEqual(held, bigfoot.transform.position);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void AnOpenTrapFiresOnceOnAListedTagWithTripleDamageToThePlayerAndAPickableOneNever()
    {
        Rig(p =>
        {
            p.tag = "Player";
            p.gameObject.AddComponent<SphereCollider>();
        });
        OpenTrap(10, true, "Player");
        OpenTrap(20, false, "Bigfoot");
        OpenTrap(30, false, "Player");
        // The player visits x 10, 20, 30, 0 and 30 again. The pickable trap at 10 never fires, and
        // the Bigfoot-only trap at 20 ignores the player. The trap at 30 fires on the first visit
        // only. The player loses 45, three times the 15 a Bigfoot loses, which leaves 55.
        foreach (float x in new float[] { 10, 20, 30, 0, 30 })
        {
            player.transform.position = new Vector3(x, 0, 0);
            Frames(2);
        }
        Assert.Equal(55, player.Health);
    }

    /// <summary>
    /// Pads targets with nulls up to the five pickup slots, so a guide can be built with fewer
    /// targets or none. The hand starts hidden at (960, 100), and its RectTransform allows the cast
    /// below.
    /// </summary>
    Tutorial Guide(params GameObject[] targets)
    {
        var hand = new GameObject("Hand", typeof(RectTransform));
        hand.SetActive(false);
        hand.transform.position = new Vector3(960, 100, 0);
        System.Array.Resize(ref targets, 5);
        return Make<Tutorial>("Tutorial", t =>
        {
            t.touchpad = t.gameObject.AddComponent<TouchTrackPad>();
            t.mainCam = Camera.main;
            t.smoothCamera = t.mainCam.GetComponent<SmoothMouseLook>();
            t.hand = (RectTransform)hand.transform;
            t.TargetPickup1 = targets[0];
            t.TargetPickup2 = targets[1];
            t.TargetPickup3 = targets[2];
            t.TargetPickup4 = targets[3];
            t.TargetPickup5 = targets[4];
        });
    }

    [Fact] // J29
    public void TutorialFollowsTheFivePickupsWithTheHandAndSavesItsKey()
    {
        Rig();
        Tutorial guide = Guide(Pickup("shotgunammo", 2), Pickup("flaregunammo", 3), Pickup("camera", 4, typeof(AtlasCam)),
            Pickup("flesh", 5, typeof(Flesh)), Pickup("trap", 7, typeof(Trap)));
        // Targets are spaced by z in step order, so each use takes the current step's item. After
        // the mouse press starts step 1, the hand rises above its rest height. Five uses end at
        // step 7 and save the Tutorial key as 1.
        Frames(20);
        Host.PressMouse(0);
        Frames(1);
        Assert.Equal(1, guide.StepNumber);
        float rest = guide.hand.position.y;
        Frames(1);
        Assert.True(guide.hand.position.y > rest);
        for (int i = 0; i < 5; i++)
            Use();
        Assert.Equal(7, guide.StepNumber);
        Assert.Equal(1, PlayerPrefs.GetInt("Tutorial"));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void TutorialWaitsForItsOwnStepsItemAndIsSkippedOnceSaved()
    {
        Rig();
        Tutorial guide = Guide(Pickup("shotgunammo", 3), Pickup("flaregunammo", 2));
        // Step 2's item at z 2 is nearer than step 1's at 3, so the first use takes it and the
        // step stays 1. The second use takes step 1's item and moves to step 3. Once the key is
        // saved, a new Tutorial is destroyed within a frame.
        Frames(20);
        Host.PressMouse(0);
        Frames(1);
        Use();
        Assert.Equal(1, guide.StepNumber);
        Use();
        Assert.Equal(3, guide.StepNumber);
        guide.enabled = false;
        PlayerPrefs.SetInt("Tutorial", 1);
        Tutorial again = Guide();
        Frames(1);
        Assert.False(again);
        Assert.Empty(Host.errors);
    }

    /// <summary>
    /// Loads the given number of bullets and adds the three clips the gun plays and an AudioSource
    /// that records sounds. The flare template is a Rigidbody, and the barrel end is the gun's own
    /// transform.
    /// </summary>
    static flaregun Flaregun(int bullets)
    {
        return Make<flaregun>("Flaregun", f =>
        {
            f.gameObject.AddComponent<WeaponBehavior>().bulletsLeft = bullets;
            Animation a = f.gameObject.AddComponent<Animation>();
            foreach (string clip in new[] { "Shoot", "noAmmo", "Reload" })
                a.AddClip(clip, 0.5f);
            f.gameObject.AddComponent<AudioSource>();
            f.barrelEnd = f.transform;
            f.flareBullet = Prefab("Flare", typeof(Rigidbody)).GetComponent<Rigidbody>();
            f.muzzleParticles = Prefab("Muzzle");
            f.flareShotSound = new AudioClip { length = 1 };
            f.noAmmoSound = new AudioClip();
            f.reloadSound = new AudioClip();
        });
    }

    [Fact] // J31
    public void AFlareFliesUsesItsBulletAndTurnsABigfootInEarshot()
    {
        Rig();
        // The Bigfoot at z 100 has no target before the shot. After 15 frames of fire, the flare
        // is past z 5, its one bullet is spent, and the Bigfoot is expected to target the player.
        AIController bigfoot = Bigfoot(100);
        flaregun flare = Flaregun(1);
        Frames(1);
        Assert.Null(bigfoot.target);
        Press("fire", 15);
        Assert.True(Object.FindObjectOfType<Rigidbody>().transform.position.z > 5);
        Assert.Equal(0, flare.GetComponent<WeaponBehavior>().bulletsLeft);
        Assert.Equal(player.transform, bigfoot.target);
    }

    [Fact]
    public void AnEmptyFlaregunClicksAndReloadsOnlyFromSpareAmmoIntoAnEmptyMagazine()
    {
        // No Rig here; the gun works alone. Firing with nothing loaded plays noAmmo with its sound
        // and spawns no flare. Reloading with no spare ammo changes nothing. With 2 spare, one
        // reload gives 1 loaded and 1 spare, and a further reload into the non-empty magazine does
        // nothing.
        flaregun flare = Flaregun(0);
        WeaponBehavior w = flare.GetComponent<WeaponBehavior>();
        Frames(1);
        Press("fire");
        Assert.True(flare.GetComponent<Animation>().IsPlaying("noAmmo"));
        Assert.Contains(flare.noAmmoSound, flare.GetComponent<AudioSource>().played);
        Assert.Null(Object.FindObjectOfType<Rigidbody>());
        Frames(30);
        Press("reload", 30);
        Assert.Equal(0, w.bulletsLeft);
        w.ammo = 2;
        Press("reload", 30);
        Press("reload");
        Assert.Equal(1, w.bulletsLeft);
        Assert.Equal(1, w.ammo);
    }
}
