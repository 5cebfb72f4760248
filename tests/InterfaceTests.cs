using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class InterfaceTests : Fixture
{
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
        OnScreenWarning slate = Slate();
        slate.WarnUser(new OnScreenWarningObj("first", true, 10) { id = "a" });
        Frames(1);
        slate.WarnUser(new OnScreenWarningObj("second", false, 10) { id = "b" });
        Frames(1);
        Assert.Equal("second", slate.page.text);
    }

    static List<InventoryItem> Items(params string[] names)
    {
        var items = new List<InventoryItem>();
        foreach (string n in names)
            items.Add(new InventoryItem { Name = n, MyInventoryItemIndex = -1 });
        return items;
    }

    InventoryMono Inventory()
    {
        return Make<InventoryMono>("Inventory", i => i.Inventory = new Inventory
        {
            InventoryGroups = new List<InventoryItemsGroup> { new InventoryItemsGroup { InventoryItems = Items("inapptraps", "inappmeats") } }
        });
    }

    [Fact] // J16
    public void InventorySavedOnDisableLoadsBackIntoANewOne()
    {
        InventoryMono first = Inventory();
        first.Inventory.InventoryGroups[0].InventoryItems[1].AvailableQuantity = 4;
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
        File.WriteAllText(Application.persistentDataPath + "/InventoryData.dat", "{ not json");
        InventoryMono inventory = Inventory();
        Assert.False(inventory.HasInventoryLoaded);
        Assert.Equal(1, inventory.GetInventoryItem("inappmeats").MyInventoryItemIndex);
    }
}
