// The host's part: the game's two scenes built as a scene load builds them, frames of 1/60 s played from typed
// input, and what changed on the screen printed after each line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using ControlFreak2;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Object = UnityEngine.Object;

/// <summary>
/// Builds the game's scenes from code and plays them from console input; every field is static, so
/// these lists outlive scene loads and Show keeps comparing against what it printed in the previous
/// scene.
/// </summary>
public static class Example
{
    /// <summary>
    /// Top-level objects of the builder now running; Obj keeps each inactive and Build activates
    /// them together once every reference is set, so components wake with their fields already
    /// filled.
    /// </summary>
    static List<GameObject> roots = new List<GameObject>();
    /// <summary>
    /// Objects whose shown or hidden state Show reports: GameObjects, or Behaviours such as the
    /// RecoverHealth Image; any other kind would fail the Behaviour cast in Show.
    /// </summary>
    static List<Object> panels = new List<Object>();
    /// <summary>
    /// Images that Show prints as a fill percentage instead of as shown or hidden.
    /// </summary>
    static List<Image> bars = new List<Image>();
    /// <summary>
    /// What Show printed last for each object, so each call prints only what is new, changed or
    /// gone.
    /// </summary>
    static Dictionary<Object, string> shown = new Dictionary<Object, string>();
    /// <summary>
    /// Build index last announced; starting at -1 makes the first Show print a scene heading.
    /// </summary>
    static int scene = -1;

    public static void Main()
    {
        // SpecialFolderOption.Create makes the local application data folder if it is missing; the
        // game's data goes under its "bigfoot-hunt" subfolder.
        Host.DataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "bigfoot-hunt");
        // Builders are registered by build index: 0 is the start scene and 1 the forest, which the
        // start scene's Play button loads.
        Host.AddScene(0, () => Build(StartScene));
        Host.AddScene(1, () => Build(Forest));
        Host.LoadScene(0);
        // One second runs before the first print, so what the scene sets up in its first frames
        // appears as its starting state.
        Host.Run(1);
        Show();
        string line;
        // Ends at the end of input or once the game asks to quit.
        while (!Host.quitRequested && (line = Console.ReadLine()) != null)
        {
            // Redirected input does not appear on the console, so the line is echoed to keep each
            // command next to the changes it caused.
            if (Console.IsInputRedirected)
                Console.WriteLine("> " + line);
            // Empty entries are dropped, so repeated spaces are harmless and an empty line still
            // plays one frame with no input.
            Play(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            Show();
        }
        // As the engine does when the game closes, every object is disabled (the inventory saves itself then).
        foreach (Transform t in Object.FindObjectsOfType<Transform>())
            if (t.parent == null)
                t.gameObject.SetActive(false);
    }

    /// One line of input: a click on the active Button of that name, a key, or a virtual button; or "wait N" seconds.
    static void Play(string[] words)
    {
        float seconds;
        // Only a two-word line can be a wait; the invariant culture makes "wait 1.5" parse the
        // same under any locale. Any other line is played as input words.
        if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
        {
            // Changes are shown each second of the wait.
            for (int second = 1; second <= seconds && !Host.quitRequested; second++)
            {
                // For "wait 2.5" this runs seconds 1 and 2, printing after each with the labels "1
                // s  " and "2 s  "; the remaining 0.5 s runs below.
                Host.Run(1);
                Show(second + " s  ");
            }
            // The leftover fraction; its changes are printed, unlabelled, by Main after Play
            // returns.
            Host.Run(seconds % 1);
            return;
        }
        // Keys pressed on this line, held for the one input frame only.
        var keys = new List<KeyCode>();
        // Each word is tried first as a Button, then as a key, and only then taken as a virtual
        // button, which CrossPlatformInputManager.GetButtonDown reports in the frame after it is
        // set.
        foreach (string word in words)
        {
            // FindObjectsOfType skips inactive objects, so a click reaches only a button that is
            // on screen; the name must match exactly and the first match wins.
            Button button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == word);
            KeyCode key;
            if (button)
                button.onClick.Invoke();
            else if (Enum.TryParse(word, out key) && Enum.IsDefined(typeof(KeyCode), key))
            {
                // Enum.TryParse is case-sensitive and also accepts digits; IsDefined keeps only
                // values that KeyCode defines.
                Host.Press(key);
                keys.Add(key);
            }
            else
                CrossPlatformInputManager.SetButtonDown(word);
        }
        // The frame that sees the input holds one fixed step, so FixedUpdate sees a press too ("use").
        Host.Frame(Time.timeScale > 0 ? Math.Max(1f / 60, Time.fixedDeltaTime / Time.timeScale) : 1f / 60);
        // Released right after the input frame, so each typed key is down for that frame only.
        foreach (KeyCode key in keys)
            Host.Release(key);
        // Another tenth of a second runs before Main prints, so what the input set off in the
        // following frames shows up with this line.
        Host.Run(0.1f);
    }

    /// Prints the panels and buttons shown or hidden, the bars and the texts that changed since the last time.
    static void Show(string when = "")
    {
        // A heading is printed whenever the active scene's build index changes; index 0 reads as
        // start and any other index as forest.
        if (scene != SceneManager.GetActiveScene().buildIndex)
        {
            scene = SceneManager.GetActiveScene().buildIndex;
            Console.WriteLine(scene == 0 ? "  -- start --" : "  -- forest --");
        }
        // Built afresh on each call and swapped in for shown at the end.
        var now = new Dictionary<Object, string>();
        // Inactive objects are absent from FindObjectsOfType and hidden panels fail the check
        // below, so both count as not shown.
        foreach (Object o in panels.Concat(Object.FindObjectsOfType<Button>()))
            if (o is GameObject ? ((GameObject)o).activeInHierarchy : ((Behaviour)o).isActiveAndEnabled)
                now[o] = " shown";
        // Fill is clamped to 0..1 before scaling, so 1.2 prints 100% and 0.5 prints 50%;
        // Math.Round takes a half to the even neighbour.
        foreach (Image bar in bars)
            if (bar.isActiveAndEnabled)
                now[bar] = ": " + Math.Round(Mathf.Clamp01(bar.fillAmount) * 100) + "%";
        // A disabled or empty Text is left out and so reads as hidden below. Runs of whitespace
        // collapse to single spaces, so "5 traps\n  for" prints as "5 traps for".
        foreach (Text text in Object.FindObjectsOfType<Text>())
            if (text.enabled && text.text != "")
                now[text] = ": \"" + string.Join(" ", text.text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries)) + "\"";
        string was;
        // Printed only when the object is new or its value changed; unchanged entries stay silent.
        foreach (var p in now)
            if (!shown.TryGetValue(p.Key, out was) || was != p.Value)
                Console.WriteLine("  " + when + p.Key.name + p.Value);
        // Something hidden with its parent is not listed (the parent is) and is kept as it was.
        foreach (Object o in shown.Keys.Where(o => o && !now.ContainsKey(o)))
        {
            // Objects destroyed since the last call fail the check above and are dropped without a
            // line. An object with no parent always prints hidden; one carried over prints again,
            // once its parent reappears, only if its value changed.
            Transform parent = (o as GameObject ?? ((Component)o).gameObject).transform.parent;
            if (parent != null && !parent.gameObject.activeInHierarchy)
                now[o] = shown[o];
            else
                Console.WriteLine("  " + when + o.name + " hidden");
        }
        shown = now;
    }

    /// <summary>
    /// Prepares the lists for a new scene, runs its builder, then activates the roots it made, in
    /// creation order.
    /// </summary>
    static void Build(Action build)
    {
        roots.Clear();
        // The previous scene's objects were destroyed by the load, and Unity's bool test is false
        // for a destroyed object, so these lines drop them.
        panels.RemoveAll(p => !p);
        bars.RemoveAll(b => !b);
        build();
        foreach (GameObject root in roots)
            root.SetActive(true);
    }

    /// A scene object; a root stays inactive until the whole scene is set, then it is activated.
    static GameObject Obj(string name, GameObject parent = null, bool ui = false)
    {
        // UI objects get a RectTransform from the start; the Tutorial's casts to RectTransform for
        // the HUD and the hand rely on it.
        GameObject go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        // Passing false keeps the local values, so a localPosition set later is relative to the
        // parent. Children stay active themselves and are hidden only through their inactive root.
        if (parent)
            go.transform.SetParent(parent.transform, false);
        else
        {
            go.SetActive(false);
            roots.Add(go);
        }
        return go;
    }

    /// <summary>
    /// Starts hidden and is listed for Show, so whatever shows it later is printed as a change.
    /// </summary>
    static GameObject Panel(GameObject go)
    {
        go.SetActive(false);
        panels.Add(go);
        return go;
    }

    static Text Label(GameObject parent, string name, string text)
    {
        Text label = Obj(name, parent, true).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// An on-screen control that presses the virtual button of its name.
    static ButtonHandler Handler(GameObject parent, string name)
    {
        // The control starts hidden as a panel; its name is also the virtual button that
        // SetDownState presses, so typing the name at the prompt presses the same button.
        ButtonHandler handler = Panel(Obj(name, parent, true)).AddComponent<ButtonHandler>();
        handler.Name = name;
        return handler;
    }

    static GameObject Prefab(string name, params Type[] components)
    {
        // Objects made here bypass Obj, so they belong to no root list and Build never activates
        // them.
        GameObject go = Host.Asset(new GameObject(name));
        foreach (Type t in components)
            go.AddComponent(t);
        return go;
    }

    static void StartScene()
    {
        GameObject canvas = Obj("Canvas", null, true);
        canvas.AddComponent<ButtonSoundEventManager>();
        MainMenu menu = Obj("MainMenu").AddComponent<MainMenu>();
        Button sound = Obj("Sound", canvas, true).AddComponent<Button>();
        menu.soundButtonImage = sound.gameObject.AddComponent<Image>();
        sound.onClick.AddListener(menu.SoundButton);

        SoundManager sounds = Obj("SoundManager").AddComponent<SoundManager>();
        sounds.PlayBackGround = true;
        sounds.sounds = new List<Sound>
        {
            new Sound { ID = SoundId.Background, clip = new AudioClip { name = "Forest", length = 90 }, loop = true },
            new Sound { ID = SoundId.OnClick, clip = new AudioClip { name = "Click", length = 0.2f } }
        };

        var items = new List<InventoryItem>();
        // The five items share price, quantity and the reconfirm step; only "inapptraps" gets a
        // shop entry, in Shop.
        foreach (string name in new[] { "inapptraps", "inappmeats", "inappflarerounds", "inappcameras", "bulletsunrecoverable" })
            items.Add(new InventoryItem { Name = name, purchaseBehaviour = PurchaseBehaviour.ReconfirmBeforePurchase, InAppPurchasingValue = "$0.99", PurchaseableQuantity = 5 });
        // Set while its object is still inactive, so InventoryMono already has the inventory when
        // Build activates the root.
        Obj("InventoryMono").AddComponent<InventoryMono>().Inventory = new Inventory
        {
            InventoryGroups = new List<InventoryItemsGroup> { new InventoryItemsGroup { InventoryItems = items } }
        };

        Shop(canvas);

        LevelLoader loader = Obj("LevelLoader").AddComponent<LevelLoader>();
        // The loading panel starts hidden, with a Progress image as its child.
        loader.LoadingPanel = Panel(Obj("Loading", canvas, true)).AddComponent<Image>();
        Obj("Progress", loader.LoadingPanel.gameObject, true).AddComponent<Image>();
        Obj("Play", canvas, true).AddComponent<Button>().onClick.AddListener(() => loader.LoadLevelAsync(1));
    }

    /// The shop both scenes hold: the InappUIHandler panel with the traps entry.
    static void Shop(GameObject canvas)
    {
        InappUIHandler shop = Obj("InappUIHandler").AddComponent<InappUIHandler>();
        // The panel starts hidden under the given canvas, which in the forest is the HUD.
        shop.Panel = Panel(Obj("Shop", canvas, true));
        shop.DescriptionTexts = new List<Text> { Label(shop.Panel, "Description", "") };
        InappItem traps = Obj("TrapsItem", shop.Panel, true).AddComponent<InappItem>();
        // Matches the first inventory name set up in StartScene.
        traps.InventryNameOfProduct = "inapptraps";
        traps.StringsToDisplayForPurchasing = new List<string> { "5 traps for $0.99", "newLine", "A trap holds a Bigfoot for 3 s" };
        traps.StringsToDisplayForPurchasFailed = new List<string> { "Purchase failed" };
        traps.IntractionToPurchaseButton = Handler(traps.gameObject, "Traps");
        traps.InappBuyButton = Handler(traps.gameObject, "BuyTraps");
        Label(traps.InappBuyButton.gameObject, "Price", "$0.99");
        traps.UseButton = Handler(traps.gameObject, "UseTraps");
        Label(traps.UseButton.gameObject, "Uses", "");
    }

    static void Forest()
    {
        // Triangles 0,1,2 and 0,2,3 cover the square from -20 to 20 on x and z at height 0; every
        // ground object the forest places lies inside it, such as the trap at (8, 0, 8).
        NavMesh.AddTriangles(new[] { new Vector3(-20, 0, -20), new Vector3(20, 0, -20), new Vector3(20, 0, 20), new Vector3(-20, 0, 20) }, new[] { 0, 1, 2, 0, 2, 3 });
        GameObject ads = Obj("adManager");
        ads.tag = "adManager";
        ads.AddComponent<adManager>();

        GameObject hud = Obj("HUD", null, true);
        panels.Add(hud);
        OnScreenWarning slate = Obj("Slate", hud, true).AddComponent<OnScreenWarning>();
        slate.GetComponent<ButtonActivator>().Name = "warning";
        // ButtonActivator shows the warning label only while the virtual axis "warning" is
        // positive.
        slate.GetComponent<ButtonActivator>().ObjectToActivate = Label(slate.gameObject, "Warning", "").gameObject;
        ButtonActivator use = hud.AddComponent<ButtonActivator>();
        use.Name = "useActivator";
        // The Use panel likewise follows the axis "useActivator", and as a panel its changes are
        // printed.
        use.ObjectToActivate = Panel(Obj("Use", hud, true));
        Image health = Obj("Health", hud, true).AddComponent<Image>();
        // Health prints as a percentage, while RecoverHealth, being a panel, prints as shown or
        // hidden through isActiveAndEnabled.
        bars.Add(health);
        Image recover = Obj("RecoverHealth", hud, true).AddComponent<Image>();
        panels.Add(recover);

        GameObject player = Obj("Player");
        player.tag = "Player";
        player.layer = 8;
        player.AddComponent<SphereCollider>();
        player.AddComponent<FPSRigidBodyWalker>();
        player.AddComponent<Ironsights>();
        player.AddComponent<AudioSource>();
        GameObject eyes = Obj("MainCamera", player);
        eyes.tag = "MainCamera";
        // 1.6 is also the height at which Pickup places every tutorial pickup, level with the
        // eyes.
        eyes.transform.localPosition = new Vector3(0, 1.6f, 0);
        Camera cam = eyes.AddComponent<Camera>();
        eyes.AddComponent<SmoothMouseLook>();
        PlayerWeapons weapons = Obj("Weapons", eyes).AddComponent<PlayerWeapons>();
        // Indexed by weapon number: weapon 0 has no ammo, and every other weapon gets a HUD label
        // of that name starting at "0", which AmmoPickup rewrites with ammo plus bulletsLeft.
        string[] ammo = { null, "Shells", "Flares", "Traps", "Cameras", "Meat", "Bullets" };
        weapons.weaponOrder = new GameObject[ammo.Length];
        for (int i = 0; i < ammo.Length; i++)
        {
            GameObject weapon = weapons.weaponOrder[i] = Obj("Weapon" + i, weapons.gameObject);
            weapon.SetActive(i == 0);
            WeaponBehavior behavior = weapon.AddComponent<WeaponBehavior>();
            behavior.playerObj = player;
            behavior.maxAmmo = 30;
            if (ammo[i] != null)
                behavior.currentAmmo = Label(hud, ammo[i], "0");
        }
        // Weapons 2, 3 and 4 (flares, traps, cameras) get their own behaviours; the camera is a
        // Plunger with isCam set.
        weapons.weaponOrder[2].AddComponent<flaregun>();
        weapons.weaponOrder[3].AddComponent<Plunger>();
        weapons.weaponOrder[4].AddComponent<Plunger>().isCam = true;
        FPSPlayer fps = player.AddComponent<FPSPlayer>();
        fps.slate = slate;
        fps.maximumHitPoints = 100;
        fps.healthbar = health;
        fps.RecoverHealthImage = recover;
        fps.weaponObj = weapons.gameObject;
        fps.rayMask = 1;
        fps.adManager = ads;
        fps.Torch = Panel(Obj("Torch", eyes));
        fps.painFadeObj = Prefab("PainFade", typeof(PainFade));
        fps.levelLoadFadeObj = Prefab("LevelLoadFade", typeof(LevelLoadFade));
        fps.CrosshairGuiObj = Prefab("Crosshair", typeof(GUITexture));

        Tutorial tutorial = Obj("Tutorial").AddComponent<Tutorial>();
        // The tutorial watches weapon 1, the shells.
        tutorial.wb = weapons.weaponOrder[1].GetComponent<WeaponBehavior>();
        tutorial.touchpad = hud.AddComponent<TouchTrackPad>();
        tutorial.smoothCamera = eyes.GetComponent<SmoothMouseLook>();
        tutorial.mainCam = cam;
        // Both casts hold because Obj created these UI objects with a RectTransform.
        tutorial.CanvasRect = (RectTransform)hud.transform;
        tutorial.hand = (RectTransform)Obj("Hand", hud, true).transform;
        tutorial.hand.gameObject.SetActive(false);
        // Pickups stand 2 to 6 units straight ahead of the eyes. AmmoPickup adds each one's object
        // name to the tutorial's pickedups, so these names matter. Weapon numbers: shells 1,
        // flares 2, cameras 4, meat 5, traps 3. Only the first two are tagged Usable.
        tutorial.TargetPickup1 = Pickup("shotgunammo", 2, weapons, 1, "Usable");
        tutorial.TargetPickup2 = Pickup("flaregunammo", 3, weapons, 2, "Usable");
        tutorial.TargetPickup3 = Pickup("camera", 4, weapons, 4);
        tutorial.TargetPickup3.AddComponent<AtlasCam>();
        tutorial.TargetPickup4 = Pickup("flesh", 5, weapons, 5);
        tutorial.TargetPickup4.AddComponent<Flesh>();
        tutorial.TargetPickup5 = Pickup("trap", 6, weapons, 3);
        Trap pickable = tutorial.TargetPickup5.AddComponent<Trap>();
        pickable.isPickable = true;
        pickable.Mystate = Trap.TrapState.Open;
        // Equals the 0.4 collider radius that Pickup gives it.
        pickable.TrapRadius = 0.4f;

        GameObject ui = Obj("UIManager", null, true);
        UIManager manager = ui.AddComponent<UIManager>();
        manager.onScreenGui = hud;
        manager.pausePanel = Panel(Obj("Paused", ui, true));
        manager.failedScreenPanal = Panel(Obj("Failed", ui, true));
        manager.RewardedVideoSetup1 = Panel(Obj("RewardedVideo", ui, true));
        manager.RewardedVideoSetup2 = Panel(Obj("RewardedVideoButtons", ui, true));
        manager.reviewMono = ui.AddComponent<ReviewMono>();
        manager.reviewMono.ReviewUI = Panel(Obj("Review", ui, true));
        ui.AddComponent<ReviewTracing>();

        // The prefab's agent is disabled; its "Bigfoot" tag is what the forest's open trap
        // detects.
        GameObject bigfoot = Prefab("Bigfoot", typeof(Animator), typeof(NavMeshAgent), typeof(Rigidbody), typeof(SphereCollider), typeof(AIController));
        bigfoot.tag = "Bigfoot";
        bigfoot.layer = 9;
        bigfoot.GetComponent<NavMeshAgent>().enabled = false;
        Animator animator = bigfoot.GetComponent<Animator>();
        animator.layers.Add("FullBody");
        // Attack0 to Attack3, chosen by Atk_Id, match AIMotor's four attacks and the "Attack" +
        // Attack_Id name that AIController checks before the next swing.
        for (int i = 0; i < 4; i++)
            animator.AddTransition("Attack", "FullBody", "Attack" + i, 1.2f, "Atk_Id", i);
        animator.AddTransition("HitReaction", "FullBody", "Damage", 1);
        animator.AddTransition("trapped", "FullBody", "Shout", 2);
        animator.AddTransition("Dead", "FullBody", "Dead", 3);
        GameObject zone = Obj("AmmorRegenration");
        zone.transform.position = new Vector3(0, 0, -10);
        zone.AddComponent<NavMeshAgent>().enabled = false;
        AmmorRegenration regenration = zone.AddComponent<AmmorRegenration>();
        // On each Bigfoot death, AIController calls RegenrateBigfoot once on this component.
        regenration.player = player.transform;
        regenration.Bigfoot = bigfoot;
        regenration.Animals = new List<GameObject> { Prefab("Deer", typeof(NavMeshAgent)) };
        regenration.CurrentAnimals = new List<Transform>();
        regenration.TotalNumberOfAnimals = 2;

        GameObject atlas = Obj("AtlasViewer", null, true);
        AtlasViewer viewer = atlas.AddComponent<AtlasViewer>();
        atlas.AddComponent<AtlasMovement>();
        viewer.Atlas = Panel(Obj("Atlas", atlas, true));
        viewer.ParentContainer = viewer.Atlas.transform;
        viewer.maincam = cam;
        viewer.buttonCam = Prefab("CameraButton", typeof(ButtonHandler));

        GameObject trap = Obj("Trap");
        trap.transform.position = new Vector3(8, 0, 8);
        trap.AddComponent<SphereCollider>().isTrigger = true;
        trap.AddComponent<Animator>();
        Trap open = trap.AddComponent<Trap>();
        open.Mystate = Trap.TrapState.Open;
        open.TagsToDetect.Add("Bigfoot");

        // The notifier and FPSPlayer share this one adManager.
        Obj("PeriodicAdsNotifier").AddComponent<PeriodicAdsNotifier>().adManager = ads;
        Shop(hud);

        // Medkits for the rewarded video's two tries, off the line the tutorial's pickups stand on.
        for (int i = 0; i < 2; i++)
        {
            // Placed at (-10, 0, 0) and (-10, 0, 5); each HealthPickup heals 25 by default and
            // destroys itself once picked up.
            GameObject medkit = Obj("Medkit");
            medkit.transform.position = new Vector3(-10, 0, 5 * i);
            medkit.AddComponent<HealthPickup>();
        }
    }

    /// A pickup for the given weapon, straight ahead of the player's eyes at the given distance.
    static GameObject Pickup(string name, float distance, PlayerWeapons weapons, int weapon, string tag = "Untagged")
    {
        GameObject go = Obj(name);
        // Defaults to "Untagged"; only the shells and flares pickups pass "Usable".
        go.tag = tag;
        go.transform.position = new Vector3(0, 1.6f, distance);
        go.AddComponent<SphereCollider>().radius = 0.4f;
        AmmoPickup pickup = go.AddComponent<AmmoPickup>();
        pickup.weaponNumber = weapon;
        // With weaponObj set, AmmoPickup skips its FindObjectOfType lookup of the weapon.
        pickup.weaponObj = weapons.weaponOrder[weapon];
        return go;
    }
}
