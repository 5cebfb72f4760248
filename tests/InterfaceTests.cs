/*
 * Drives the game's interface scripts (on-screen warnings, inventory, HUD slots, shop entries,
 * sounds, notice board, periodic ads, level loading, main menu, fail and review flow, pause)
 * through the Fixture frame loop and Host. Components are built with Make, so their fields are set
 * while the object is inactive and take effect on activation. Time moves only through Frames, 0.02
 * s per frame unless a step is given, and presses go through CrossPlatformInputManager followed by
 * one frame. Scene tests register builders with Host.AddScene and switch with Host.LoadScene,
 * while objects made outside a builder, such as the inventory, are expected to carry across loads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;
using Object = UnityEngine.Object;

public class InterfaceTests : Fixture
{
    /// <summary>
    /// Looks the item up in the current InventoryMono.Instance, so each test that uses it builds an
    /// inventory first with Inventory().
    /// </summary>
    static InventoryItem Item(string name) { return InventoryMono.Instance.GetInventoryItem(name); }

    /// <summary>
    /// A bare object with no components, inactive unless on is true; tests read only its activeSelf
    /// to see which panels a script showed or hid.
    /// </summary>
    static GameObject Panel(string name, bool on = false)
    {
        var go = new GameObject(name);
        go.SetActive(on);
        return go;
    }

    /// <summary>
    /// Each press is followed by exactly one 0.02 s frame, so assertions after Press see the result
    /// of that single frame of updates.
    /// </summary>
    static void Press(string button)
    {
        CrossPlatformInputManager.SetButtonDown(button);
        Frames(1);
    }

    /// <summary>
    /// The ButtonActivator on the slate is named "warning" while the object is still inactive; the
    /// tests then read the warning's state from the axis of that name, 1 while shown and -1 once
    /// hidden.
    /// </summary>
    OnScreenWarning Slate()
    {
        return Make<OnScreenWarning>("Slate", s =>
        {
            s.GetComponent<ButtonActivator>().Name = "warning";
            Make<Text>("Page", null, s.transform);
        });
    }

    [Fact] // J22
    public void WarningShowsAfterAFrameAndGoesAfterItsDuration()
    {
        // With a duration of 1, the text appears only after the frame that follows WarnUser, and
        // 60 more frames of 0.02 s make 1.2 s, past that second.
        OnScreenWarning slate = Slate();
        slate.WarnUser(new OnScreenWarningObj("Hunt", false, 1));
        Frames(1);
        Assert.Equal("Hunt", slate.page.text);
        Assert.Equal(1, CrossPlatformInputManager.GetAxisRaw("warning"));
        Frames(60);
        Assert.Equal(-1, CrossPlatformInputManager.GetAxisRaw("warning"));
        Assert.False(slate.IsAnyOnScreenInfo);
    }

    [Fact]
    public void AWarningThatAllowsOverrideIsReplacedByTheNext()
    {
        // The first warning is created with override allowed, so one frame after the second
        // arrives the page already shows "second" though the first still had most of its 10 s
        // left.
        OnScreenWarning slate = Slate();
        slate.WarnUser(new OnScreenWarningObj("first", true, 10) { id = "a" });
        Frames(1);
        slate.WarnUser(new OnScreenWarningObj("second", false, 10) { id = "b" });
        Frames(1);
        Assert.Equal("second", slate.page.text);
    }

    [Fact]
    public void AWarningOnScreenWhenTheHudIsHiddenGoesWhenItIsShownAgain()
    {
        OnScreenWarning slate = Slate();
        slate.WarnUser(new OnScreenWarningObj("Hunt", false, 10));
        Frames(1);
        // Turning the slate off and on again drops the axis to -1 with no frame in between, and a
        // later warning still shows one frame after it is sent.
        slate.gameObject.SetActive(false);
        slate.gameObject.SetActive(true);
        Assert.Equal(-1, CrossPlatformInputManager.GetAxisRaw("warning"));
        Frames(1);
        slate.WarnUser(new OnScreenWarningObj("Eat", false, 10));
        Frames(1);
        Assert.Equal("Eat", slate.page.text);
        Assert.Equal(1, CrossPlatformInputManager.GetAxisRaw("warning"));
    }

    /// <summary>
    /// MyInventoryItemIndex starts at -1 so a test can tell it was stamped: the malformed-save test
    /// expects 1 for the second item of its group.
    /// </summary>
    static List<InventoryItem> Items(params string[] names)
    {
        var items = new List<InventoryItem>();
        foreach (string n in names)
            items.Add(new InventoryItem { Name = n, MyInventoryItemIndex = -1 });
        return items;
    }

    static InventoryItemsGroup Group(params string[] names) { return new InventoryItemsGroup { InventoryItems = Items(names) }; }

    /// <summary>
    /// With no names given, the one group holds "inapptraps" at index 0 and "inappmeats" at index
    /// 1, which is the item the save test sets to 4.
    /// </summary>
    static InventoryMono Inventory(params string[] names)
    {
        return Make<InventoryMono>("Inventory", i => i.Inventory = new Inventory
        {
            InventoryGroups = new List<InventoryItemsGroup> { Group(names.Length > 0 ? names : new[] { "inapptraps", "inappmeats" }) }
        });
    }

    [Fact] // J16
    public void InventorySavedOnDisableLoadsBackIntoANewOne()
    {
        InventoryMono first = Inventory();
        first.Inventory.InventoryGroups[0].InventoryItems[1].AvailableQuantity = 4;
        // Deactivating before Destroy disables the component; the frame that follows lets the
        // destroy finish before a new inventory is built and is expected to read back the saved 4.
        first.gameObject.SetActive(false);
        Object.Destroy(first.gameObject);
        Frames(1);
        InventoryMono second = Inventory();
        Assert.True(second.HasInventoryLoaded);
        Assert.Equal(4, InventoryMono.Instance.GetInventoryItem("inappmeats").AvailableQuantity);
    }

    [Fact]
    public void AMalformedSaveFallsBackToTheAuthoredInventoryWithIndexesStamped()
    {
        // Text that cannot be parsed as JSON: the inventory is expected to report nothing loaded
        // and keep the authored groups, with index 1 stamped on the second item.
        File.WriteAllText(Application.persistentDataPath + "/InventoryData.dat", "{ not json");
        InventoryMono inventory = Inventory();
        Assert.False(inventory.HasInventoryLoaded);
        Assert.Equal(1, inventory.GetInventoryItem("inappmeats").MyInventoryItemIndex);
    }

    [Fact]
    public void DeleteWipesTheSaveAndLookupsTakeTheFirstMatchInTheLowestGroup()
    {
        string save = Application.persistentDataPath + "/InventoryData.dat";
        File.WriteAllText(save, "{}");
        // Delete is set while inactive, so by the end of Make the save file must be gone and
        // nothing loaded.
        InventoryMono inv = Make<InventoryMono>("Inventory", i =>
        {
            i.Delete = true;
            i.Inventory = new Inventory { InventoryGroups = new List<InventoryItemsGroup> { Group("a", "b", "b"), Group("b", "d") } };
        });
        Assert.False(File.Exists(save) || inv.HasInventoryLoaded);
        int g = -1, j = -1;
        // "b" sits at (0,1), (0,2) and (1,0); the first match in the lowest group wins, giving
        // (0,1), while "d" only exists at (1,1).
        inv.GetIndexsOfInventoryItem("b", ref g, ref j);
        Assert.Equal((0, 1), (g, j));
        inv.GetIndexsOfInventoryItem("d", ref g, ref j);
        Assert.Equal((1, 1), (g, j));
        // Only the first match, group 0 index 1, is expected to gain the 3.
        inv.updateAvailableCountbyAmount("b", 3);
        Assert.Equal(3, inv.Inventory.InventoryGroups[0].InventoryItems[1].AvailableQuantity);
        List<InventoryItem> second = inv.Inventory.InventoryGroups[1].InventoryItems;
        second.ForEach(i => i.activeStatus = true);
        // Both items of group 1 start active; choosing index 1 clears every other item in that
        // group, giving false, true.
        inv.SetActiveOneFromGroup(1, 1);
        Assert.Equal(new[] { false, true }, second.Select(i => i.activeStatus));
    }

    [Fact] // J15
    public void AHudSlotShowsItsCountAndItsButtonMakesItTheActiveOne()
    {
        Inventory();
        Item("inapptraps").AvailableQuantity = 3;
        Item("inappmeats").activeStatus = true;
        InventoryItemDisplayer slot = Make<InventoryItemDisplayer>("Slot", d =>
        {
            d.InventryNameOfProduct = "inapptraps";
            d.Name = "pickTraps";
            d.remainingCountText = Make<Text>("Count");
        });
        // One frame lets the slot copy the traps quantity 3 into its count text; SetDownState then
        // makes traps the active item and clears meats, which was active before.
        Frames(1);
        Assert.Equal("3", slot.remainingCountText.text);
        slot.SetDownState();
        Frames(1);
        Assert.True(Item("inapptraps").activeStatus);
        Assert.False(Item("inappmeats").activeStatus);
    }

    /// <summary>
    /// The ButtonHandler takes the object's own name, and its child Text is where an entry writes
    /// labels such as "Use: 2".
    /// </summary>
    static ButtonHandler Btn(string name)
    {
        ButtonHandler b = Make<ButtonHandler>(name, h => h.Name = name);
        Make<Text>("Label", null, b.transform);
        return b;
    }

    static InappItem Entry(string product, ButtonHandler use)
    {
        return Make<InappItem>(product, i => { i.InventryNameOfProduct = product; i.UseButton = use; });
    }

    static void Weapons()
    {
        // Seven WeaponBehavior children, each with its own ammo Text; weaponOrder index is the
        // slot number the tests check, traps feeding slot 3.
        Make<PlayerWeapons>("Weapons", p =>
        {
            p.weaponOrder = new GameObject[7];
            for (int i = 0; i < 7; i++)
                p.weaponOrder[i] = Make<WeaponBehavior>("Weapon", w => w.currentAmmo = Make<Text>("Ammo"), p.transform).gameObject;
        });
    }

    /// <summary>
    /// Takes the first PlayerWeapons found, so each scene builds Weapons() only once.
    /// </summary>
    static WeaponBehavior Slot(int i) { return Object.FindObjectOfType<PlayerWeapons>().weaponOrder[i].GetComponent<WeaponBehavior>(); }

    [Fact] // J13
    public void AUseInTheStartSceneIsQueuedAndFeedsTheWeaponInTheNextScene()
    {
        // Scene 0 has no weapons, so a use made there cannot reach one; scene 1 builds weapons and
        // a fresh traps entry with its own button.
        Host.AddScene(0, () => { });
        Host.AddScene(1, () => { Weapons(); Entry("inapptraps", Btn("UseTraps")); });
        Host.LoadScene(0);
        Inventory();
        Item("inapptraps").AvailableQuantity = 2;
        ButtonHandler use = Btn("UseTraps");
        Entry("inapptraps", use);
        Frames(1);
        Assert.Equal("Use: 2", use.GetComponentInChildren<Text>().text);
        // Quantity 2 and no weapon yet: the press is expected to queue one trap in AddImidiatly.
        Press("UseTraps");
        Assert.Equal(1, Item("inapptraps").AddImidiatly);
        // Loading scene 1 is expected to hand the queued 1 to slot 3 and reset AddImidiatly to 0;
        // a second press moves the last trap, so ammo shows "2" and the quantity reaches 0.
        Host.LoadScene(1);
        Assert.Equal(0, Item("inapptraps").AddImidiatly);
        Assert.Equal(1, Slot(3).ammo);
        Press("UseTraps");
        Assert.Equal("2", Slot(3).currentAmmo.text);
        Assert.Equal(0, Item("inapptraps").AvailableQuantity);
    }

    [Fact]
    public void AnEntryShowsUseOnlyWhenOwnedAndIdleLeavesForRemoveInappAndFeedsEachSlot()
    {
        string[] products = { "inappflarerounds", "inapptraps", "inappcameras", "inappmeats", "bulletsunrecoverable" };
        Inventory(products);
        InappItem[] entries = null;
        Host.AddScene(1, () => { Weapons(); entries = products.Select(p => Entry(p, null)).ToArray(); });
        // Products 0 to 4 queue 1 to 5 uses before the weapons exist.
        for (int i = 0; i < 5; i++)
            Item(products[i]).AddImidiatly = i + 1;
        Host.LoadScene(1);
        ButtonHandler use = entries[0].UseButton = Btn("UseFlares");
        Item("inappcameras").AfterPurchasingbehaviour = AfterPurchasedUIBehaviour.RemoveInapp;
        Item("inappcameras").AvailableQuantity = 1;
        Frames(1);
        // Slot i is expected to hold max(0, i-1): slots 0 and 1 get nothing, flares (1) land in
        // slot 2, traps (2) in 3, cameras (3) in 4, meats (4) in 5 and bullets (5) in 6.
        for (int i = 0; i < 7; i++)
            Assert.Equal(Math.Max(0, i - 1), Slot(i).ammo);
        // Cameras are set to RemoveInapp and owned once, so their entry is expected to hide
        // itself; the flares use button stays hidden while flares quantity is 0.
        Assert.False(entries[2].gameObject.activeSelf);
        Assert.False(use.gameObject.activeSelf);
        // Owning one flare shows the use button; making flares the active item hides it again.
        Item(products[0]).AvailableQuantity = 1;
        Frames(1);
        Assert.True(use.gameObject.activeSelf);
        Item(products[0]).activeStatus = true;
        Frames(1);
        Assert.False(use.gameObject.activeSelf);
    }

    static InappUIHandler Shop()
    {
        // The panel starts hidden, and the one description Text is where entries write their
        // purchase strings.
        return Make<InappUIHandler>("Shop", s =>
        {
            s.Panel = Panel("Panel");
            s.DescriptionTexts = new List<Text> { Make<Text>("Description") };
        });
    }

    [Fact] // J14
    public void TheShopOpensRestoresOnlyWhatTheStoreOwnsAndCloses()
    {
        Inventory();
        Item("inapptraps").PurchaseableQuantity = 5;
        Entry("inapptraps", Btn("UseTraps"));
        InappUIHandler shop = Shop();
        // RestorePurchases is expected to credit only what Store reports as bought: 0 before
        // MarkBought, then the PurchaseableQuantity of 5.
        Press("Shop");
        Assert.True(shop.Panel.activeSelf);
        Press("RestorePurchases");
        Assert.Equal(0, Item("inapptraps").AvailableQuantity);
        Store.MarkBought("inapptraps");
        Press("RestorePurchases");
        Assert.Equal(5, Item("inapptraps").AvailableQuantity);
        Press("CloseInappPanel");
        Assert.False(shop.Panel.activeSelf);
    }

    [Fact]
    public void ReconfirmWritesTheDescriptionAnUnpaidBuyReadsBackAfterASecondUnlessClosedAndAPaidOneCredits()
    {
        Inventory();
        Item("inapptraps").purchaseBehaviour = PurchaseBehaviour.ReconfirmBeforePurchase;
        Item("inapptraps").PurchaseableQuantity = 5;
        InappItem entry = Make<InappItem>("Traps", i =>
        {
            i.InventryNameOfProduct = "inapptraps";
            i.IntractionToPurchaseButton = Btn("AskTraps");
            i.InappBuyButton = Btn("BuyTraps");
            i.InappBuyButton.gameObject.SetActive(false);
            i.StringsToDisplayForPurchasing = new List<string> { "Traps", "newLine", "x5" };
            i.StringsToDisplayForPurchasFailed = new List<string> { "Purchase failed" };
        });
        InappUIHandler shop = Shop();
        Text text = shop.DescriptionTexts[0];
        // Asking opens the panel and the buy button; the strings join with spaces and "newLine"
        // becomes a line break, giving "Traps \n x5".
        Press("AskTraps");
        Assert.True(shop.Panel.activeSelf && entry.InappBuyButton.gameObject.activeSelf);
        Assert.Equal("Traps \n x5", text.text);
        // The press frame plus 45 frames is 0.92 s, still showing the failure; 10 more frames
        // reach 1.12 s, by which point the description is expected back.
        Press("BuyTraps");
        Frames(45);
        Assert.Equal("Purchase failed", text.text);
        Assert.Equal(0, Item("inapptraps").AvailableQuantity);
        Frames(10);
        Assert.Equal("Traps \n x5", text.text);
        // Closing right after a failed buy stops the readback: 60 frames later the text still says
        // the purchase failed and its object is hidden.
        Press("BuyTraps");
        Press("CloseInappPanel");
        Frames(60);
        Assert.Equal("Purchase failed", text.text);
        Assert.False(text.gameObject.activeSelf);
        // Once the store marks traps bought, a reconfirmed buy credits the 5 and closes the panel.
        Store.MarkBought("inapptraps");
        Press("AskTraps");
        Press("BuyTraps");
        Assert.Equal(5, Item("inapptraps").AvailableQuantity);
        Assert.False(shop.Panel.activeSelf);
    }

    [Fact]
    public void ADirectEntrysFailedBuyReadsBackItsOwnDescriptionASecondLater()
    {
        Inventory();
        Make<InappItem>("Traps", i =>
        {
            i.InventryNameOfProduct = "inapptraps";
            i.InappBuyButton = Btn("BuyTraps");
            i.StringsToDisplayForPurchasing = new List<string> { "x5" };
            i.StringsToDisplayForPurchasFailed = new List<string> { "Purchase failed" };
        });
        Text text = Shop().DescriptionTexts[0];
        // Without a reconfirm button the failure text shows right after the press frame, and 55
        // frames later (1.12 s in all) the entry's own "x5" is expected back.
        Press("BuyTraps");
        Assert.Equal("Purchase failed", text.text);
        Frames(55);
        Assert.Equal("x5", text.text);
    }

    static SoundManager Sounds(bool background)
    {
        return Make<SoundManager>("Sounds", s =>
        {
            s.PlayBackGround = background;
            // The background loops with a 60 s clip, while the click is a 0.2 s one-shot whose
            // length decides when its extra source goes.
            s.sounds = new List<Sound>
            {
                new Sound { ID = SoundId.Background, loop = true, clip = new AudioClip { name = "music", length = 60 } },
                new Sound { ID = SoundId.OnClick, clip = new AudioClip { name = "click", length = 0.2f } }
            };
        });
    }

    [Fact] // J6
    public void EveryButtonUnderTheCanvasEvenAHiddenOneClicks()
    {
        SoundManager sounds = Sounds(false);
        ButtonSoundEventManager canvas = Make<ButtonSoundEventManager>("Canvas");
        // The button is hidden before the first frame; its click is still expected to reach the
        // SoundManager and play "click" on the manager's first AudioSource.
        Button hidden = Make<Button>("Later", null, canvas.transform);
        hidden.gameObject.SetActive(false);
        Frames(1);
        hidden.onClick.Invoke();
        Assert.Equal("click", sounds.GetComponent<AudioSource>().clip.name);
    }

    [Fact] // J27
    public void OneSoundManagerLoopsTheBackgroundAndDropsAOneShotAfterItsClip()
    {
        SoundManager sounds = Sounds(true);
        Frames(1);
        // A second SoundManager built after the first frame is expected to be destroyed, which the
        // implicit bool check on copy reads as false.
        SoundManager copy = Sounds(false);
        AudioSource music = sounds.GetComponent<AudioSource>();
        sounds.PlaySound(SoundId.OnClick);
        // 5 frames are 0.1 s, so the 0.2 s click still has its own second source; 10 more frames
        // bring 0.3 s and leave only the music source.
        Frames(5);
        Assert.False(copy);
        Assert.True(music.loop && music.isPlaying);
        Assert.Equal(2, sounds.GetComponents<AudioSource>().Length);
        Frames(10);
        Assert.Equal(new[] { music }, sounds.GetComponents<AudioSource>());
    }

    [Fact] // J20
    public void TheFirstNoticeBoardOutlivesLoadsAndLaterCopiesGo()
    {
        Host.AddScene(0, () => Make<NoticeBoardMono>("Notices"));
        Host.LoadScene(0);
        Frames(1);
        NoticeBoardMono first = NoticeBoardMono.Instance;
        // Reloading scene 0 builds a new notice board, and only the first one is expected to
        // remain.
        Host.LoadScene(0);
        Frames(1);
        Assert.Equal(new[] { first }, Object.FindObjectsOfType<NoticeBoardMono>());
    }

    [Fact] // J23
    public void AnAdLoadsAfter110SecondsAndShowsTenSecondsLater()
    {
        adManager ads = Make<adManager>("Ads");
        // A disabled Bigfoot that allows periodic ads by default is needed, since the next test
        // shows no ads without one.
        Make<AIController>("Bigfoot", a => a.enabled = false);
        Make<PeriodicAdsNotifier>("Notifier", n => n.adManager = ads.gameObject);
        // Frames of 1 s: nothing is loaded at 110 s, the ad is loaded at 111 s, nothing is shown
        // by 120 s, and one is shown at 121 s.
        Frames(110, 1);
        Assert.False(ads.interstitialLoaded);
        Frames(1, 1);
        Assert.True(ads.interstitialLoaded);
        Frames(9, 1);
        Assert.Equal(0, ads.interstitialsShown);
        Frames(1, 1);
        Assert.Equal(1, ads.interstitialsShown);
    }

    [Fact]
    public void PeriodicAdsStayHiddenWithoutABigfootOrWhenItForbidsThem()
    {
        adManager ads = Make<adManager>("Ads");
        PeriodicAdsNotifier notifier = Make<PeriodicAdsNotifier>("Notifier", n => n.adManager = ads.gameObject);
        // The first Show runs with no AIController at all, the second with one that forbids
        // periodic ads; neither is expected to show anything.
        notifier.Show();
        Make<AIController>("Bigfoot", a => { a.enabled = false; a.IsPeriodicAdsAllowed = false; });
        notifier.Show();
        Assert.Equal(0, ads.interstitialsShown);
    }

    static LevelLoader Loader(Action<LevelLoader> setup)
    {
        return Make<LevelLoader>("Loader", l =>
        {
            // Automatic activation is off, so a finished load waits for the SwitchAsyncScene axis;
            // the loading panel gets a child Image named Fill and starts hidden.
            l.autoSceneActivation = false;
            l.LoadingPanel = Make<Image>("Panel");
            Make<Image>("Fill", null, l.LoadingPanel.transform);
            l.LoadingPanel.gameObject.SetActive(false);
            setup(l);
        });
    }

    static int Scene { get { return SceneManager.GetActiveScene().buildIndex; } }

    [Fact] // J17
    public void AnAsyncLoadFillsToNinetyPercentAndWaitsForTheSwitch()
    {
        Host.AddScene(0, () => { });
        Host.AddScene(1, () => { });
        Host.LoadScene(0);
        LevelLoader loader = Loader(l => { });
        Frames(1);
        loader.LoadLevelAsync(1);
        // After 10 frames the fill is expected to stop at 0.9 with scene 0 still active; two
        // frames after the switch axis is set, scene 1 is active.
        Frames(10);
        Assert.Equal(0.9f, loader.fillImage.fillAmount);
        Assert.Equal(0, Scene);
        CrossPlatformInputManager.SetAxisPositive("SwitchAsyncScene");
        Frames(2);
        Assert.Equal(1, Scene);
    }

    [Fact]
    public void TheEllipsisCyclesItsDotsWaitsAtNinetyPercentAndClearsTheSwitch()
    {
        Host.AddScene(0, () => { });
        Host.AddScene(1, () => { });
        Host.LoadScene(0);
        LevelLoader loader = Loader(l =>
        {
            l.asyncLoadingType = LevelLoader.AsyncLoadingType.linearellipsis;
            // With no delay frames the dots cycle every frame: two, three, then one.
            l.DelayFrameCount = 0;
            l.LoadingText = "Loading";
            l.textObj = Make<Text>("Dots");
        });
        Frames(1);
        loader.LoadLevelAsync(1);
        var seen = new List<string>();
        for (int i = 0; i < 10; i++)
        {
            Frames(1);
            seen.Add(loader.textObj.text);
        }
        Assert.Equal(new[] { "Loading..", "Loading...", "Loading." }, seen.Take(3));
        Assert.Equal(0, Scene);
        CrossPlatformInputManager.SetAxisPositive("SwitchAsyncScene");
        Frames(2);
        Assert.Equal(1, Scene);
        // After the switch the axis is expected to be cleared back to -1.
        Assert.Equal(-1, CrossPlatformInputManager.GetAxisRaw("SwitchAsyncScene"));
    }

    /// <summary>
    /// Calls a method on the current loader, runs one frame, checks that the loader went with the
    /// old scene, and returns the new build index.
    /// </summary>
    static int Reload(Action<LevelLoader> call)
    {
        LevelLoader loader = Object.FindObjectOfType<LevelLoader>();
        call(loader);
        Frames(1);
        Assert.False(loader);
        return Scene;
    }

    [Fact]
    public void PreviousStopsAtTheFirstSceneAndNextRestartsTheLast()
    {
        for (int i = 0; i < 3; i++)
            Host.AddScene(i, () => Make<LevelLoader>("Loader"));
        Host.LoadScene(0);
        // From scene 0, PreviousLevel stays at 0; NextLevel then goes to 1; from the last scene,
        // 2, NextLevel reloads 2.
        Assert.Equal(0, Reload(l => l.PreviousLevel()));
        Assert.Equal(1, Reload(l => l.NextLevel()));
        Assert.Equal(2, Reload(l => l.LoadLevel(2)));
        Assert.Equal(2, Reload(l => l.NextLevel()));
    }

    [Fact] // J18
    public void TheMainMenuQuitsMutesClearsPrefsAndAsksTheStores()
    {
        MainMenu menu = Make<MainMenu>("Menu", m => m.soundButtonImage = Make<Image>("Sound"));
        Frames(1);
        // The sound button starts on the "btnsound" sprite; SoundButton pauses AudioListener and
        // swaps to "btnsoundoff".
        Assert.Equal("btnsound", menu.soundButtonImage.sprite.name);
        menu.SoundButton();
        Assert.True(AudioListener.pause);
        Assert.Equal("btnsoundoff", menu.soundButtonImage.sprite.name);
        PlayerPrefs.SetInt("PlayerHasReview", 1);
        menu.resetPrefs();
        Assert.False(PlayerPrefs.HasKey("PlayerHasReview"));
        menu.MoreGames();
        menu.RateUs();
        menu.Leaderboard();
        // The three store calls are expected to open two URLs and show the leaderboard once;
        // Escape then asks to quit after one frame.
        Assert.Equal(2, Host.openedUrls.Count);
        Assert.Equal(1, Host.leaderboardShown);
        Host.Press(KeyCode.Escape);
        Frames(1);
        Assert.True(Host.quitRequested);
    }

    static UIManager Ui()
    {
        return Make<UIManager>("UI", u =>
        {
            // The HUD and both offer panels start active, the failed, pause and review panels
            // hidden; ReviewMono and ReviewTracing sit on the UI object itself.
            u.failedScreenPanal = Panel("Failed");
            u.pausePanel = Panel("Paused");
            u.onScreenGui = Panel("Hud", true);
            u.RewardedVideoSetup1 = Panel("Offer", true);
            u.RewardedVideoSetup2 = Panel("Offer", true);
            u.reviewMono = u.gameObject.AddComponent<ReviewMono>();
            u.reviewMono.ReviewUI = Panel("Review");
            u.gameObject.AddComponent<ReviewTracing>();
        });
    }

    /// <summary>
    /// Pauses the application for one frame of the given length and resumes, the way time spent in
    /// another app shows up.
    /// </summary>
    static void Away(float seconds)
    {
        Host.PauseApplication(true);
        Frames(1, seconds);
        Host.PauseApplication(false);
    }

    [Fact] // J25
    public void AnUnreviewedFailAsksForAReviewAndTwelveSecondsInTheStoreCount()
    {
        UIManager ui = Ui();
        ui.FailtheGame();
        // 101 frames are 2.02 s: an unreviewed player is expected to get the review panel with the
        // HUD and failed screen hidden.
        Frames(101);
        Assert.True(ui.reviewMono.ReviewUI.activeSelf);
        Assert.False(ui.onScreenGui.activeSelf || ui.failedScreenPanal.activeSelf);
        // ReviewNow opens one URL and shows the failed screen; a 12 s absence afterwards is
        // expected to count as a review.
        Press("ReviewNow");
        Assert.Single(Host.openedUrls);
        Assert.True(ui.failedScreenPanal.activeSelf);
        Assert.False(ui.reviewMono.ReviewUI.activeSelf);
        Away(12);
        Assert.True(ui.reviewMono.hasReviewd);
    }

    [Fact]
    public void OnlyOneAbsenceOfFiveToTwentyFiveSecondsPerVisitCounts()
    {
        ReviewTracing tracing = Ui().GetComponent<ReviewTracing>();
        // 3 s is under five seconds and 40 s over twenty-five, so neither counts; the 12 s absence
        // follows without tracing being started again and is expected not to count either.
        foreach (float seconds in new[] { 3f, 40f })
        {
            tracing.StartTracing = true;
            Away(seconds);
        }
        Away(12);
        Assert.False(tracing.GetComponent<ReviewMono>().hasReviewd);
    }

    [Fact]
    public void FailingRunsOnceAndAReviewedPlayerSeesTheFailedScreenAfterTwoSeconds()
    {
        PlayerPrefs.SetInt("PlayerHasReview", 1);
        UIManager ui = Ui();
        // The first fail hides the first offer; after re-enabling it, a second fail is expected to
        // change nothing.
        ui.FailtheGame();
        Assert.False(ui.RewardedVideoSetup1.activeSelf);
        ui.RewardedVideoSetup1.SetActive(true);
        ui.FailtheGame();
        Assert.True(ui.RewardedVideoSetup1.activeSelf);
        // 95 frames are 1.9 s and 105 are 2.1 s, so the failed screen is expected to appear
        // between them, with no review panel for a player who already reviewed.
        Frames(95);
        Assert.False(ui.failedScreenPanal.activeSelf);
        Frames(10);
        Assert.True(ui.failedScreenPanal.activeSelf);
        Assert.False(ui.onScreenGui.activeSelf || ui.reviewMono.ReviewUI.activeSelf);
    }

    [Fact] // J30
    public void PauseAndShopStopTimeAndTheSingleButtonSwapsItsSprite()
    {
        UIManager ui = Ui();
        // The Image is handed in as the button's target graphic, so the sprite swap is read
        // through PauseButton.image.
        ui.PauseButton = Make<Button>("Pause", b => b.image = Make<Image>("Icon", i => i.sprite = new Sprite { name = "Pause" }));
        Press("pauseGame");
        // Pausing is expected to zero both timeScale and fixedDeltaTime, and resuming restores 1
        // and 0.02.
        Assert.Equal((0f, 0f), (Time.timeScale, Time.fixedDeltaTime));
        Assert.True(ui.pausePanel.activeSelf && !ui.onScreenGui.activeSelf);
        Press("ResumeGame");
        Assert.Equal((1f, 0.02f), (Time.timeScale, Time.fixedDeltaTime));
        Assert.True(!ui.pausePanel.activeSelf && ui.onScreenGui.activeSelf);
        Press("Shop");
        Assert.Equal(0, Time.timeScale);
        Press("CloseInappPanel");
        Assert.Equal(1, Time.timeScale);
        // The single button toggles: first to the "Resume" sprite with time stopped, then back to
        // "Pause" with time at 1.
        ui.SinglePauseResumeButton();
        Assert.Equal(("Resume", 0f), (ui.PauseButton.image.sprite.name, Time.timeScale));
        ui.SinglePauseResumeButton();
        Assert.Equal(("Pause", 1f), (ui.PauseButton.image.sprite.name, Time.timeScale));
    }
}
