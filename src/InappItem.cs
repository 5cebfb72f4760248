/*
 * Drives one shop entry's buttons each frame from the shared inventory record it finds by product
 * name. Start looks up the group and item indexes once through InventoryMono and copies the
 * purchase settings, so InventoryMono.Instance must already hold its inventory and the name must
 * match an item. While the item's quantity is above zero, the buy buttons are hidden and the use
 * path runs. At zero, the buy path shows the right button and hands purchases to InappUIHandler.
 * Consumable uses made in build index 0 are counted on the item and paid out by AddQueuedUnits
 * when a later scene loads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
public class InappItem : MonoBehaviour
{
    /// <summary>
    /// Position of the matching record in InventoryMono's lists, -1 until Start fills it. If the
    /// name is not found, the group index ends equal to the group count and the item index stays
    /// -1.
    /// </summary>
    public int InventoryItemsGroupIndex=-1;
    public int InventoryItemIndex=-1;
    /// <summary>
    /// Key that links this entry to an InventoryItem.Name. AddUnitToWeapon also uses it to pick the
    /// weapon slot.
    /// </summary>
    public string InventryNameOfProduct = null;
    public PurchasingThrough purchasingThrough;
    public PurchaseBehaviour purchaseBehaviour;
    public float IngameRevenuesPurchasingValue;
    public string InAppPurchasingValue;
    public int LevelNumberForRewardedUnlock;
    public ItemProductType itemProductType;
    public AfterPurchasedUIBehaviour afterPurchasedUIBehaviour;

    /// <summary>
    /// Text pieces that InappUIHandler joins into its description; an entry equal to newLine
    /// becomes a line break.
    /// </summary>
    public List<string> StringsToDisplayForPurchasing=null;
    public List<string> StringsToDisplayForPurchasFailed=null;
    /// <summary>
    /// Opens the reconfirm panel and is used only when purchaseBehaviour is
    /// ReconfirmBeforePurchase.
    /// </summary>
    public ButtonHandler IntractionToPurchaseButton = null;
    public ButtonHandler IngameRevenuesBuyButton = null;
    public ButtonHandler InappBuyButton = null;
    public ButtonHandler UseButton = null;
    public ButtonHandler LevelUnlockRewardButton = null;
    /// <summary>
    /// Settings are copied here once, so later edits to these fields of the inventory record are
    /// not seen. Quantity and the active flag are read fresh from the record each frame in Update.
    /// </summary>
    void Start()
    {
        InventoryMono.Instance.GetIndexsOfInventoryItem(InventryNameOfProduct, ref InventoryItemsGroupIndex, ref InventoryItemIndex);
        IngameRevenuesPurchasingValue = InventoryMono.Instance.Inventory.InventoryGroups[InventoryItemsGroupIndex].InventoryItems[InventoryItemIndex].IngameRevenuesPurchasingValue;
        InAppPurchasingValue = InventoryMono.Instance.Inventory.InventoryGroups[InventoryItemsGroupIndex].InventoryItems[InventoryItemIndex].InAppPurchasingValue;
        purchasingThrough = InventoryMono.Instance.Inventory.InventoryGroups[InventoryItemsGroupIndex].InventoryItems[InventoryItemIndex].purchasingThrough;
        afterPurchasedUIBehaviour=InventoryMono.Instance.Inventory.InventoryGroups[InventoryItemsGroupIndex].InventoryItems[InventoryItemIndex].AfterPurchasingbehaviour;
        purchaseBehaviour=InventoryMono.Instance.Inventory.InventoryGroups[InventoryItemsGroupIndex].InventoryItems[InventoryItemIndex].purchaseBehaviour;
        itemProductType=InventoryMono.Instance.Inventory.InventoryGroups[InventoryItemsGroupIndex].InventoryItems[InventoryItemIndex].itemProductType;
        LevelNumberForRewardedUnlock=InventoryMono.Instance.Inventory.InventoryGroups[InventoryItemsGroupIndex].InventoryItems[InventoryItemIndex].LevelNumberForRewardedUnlock;
    }

    // Update is called once per frame
    void Update()
    {
        // Owned branch. The quantity is a float, so any value above zero, such as 0.5, counts as
        // owned and hides every buy button.
        if (InventoryMono.Instance.Inventory.InventoryGroups[InventoryItemsGroupIndex].InventoryItems[InventoryItemIndex].AvailableQuantity>0)
        {
            if (IntractionToPurchaseButton)
            IntractionToPurchaseButton.gameObject.SetActive(false);
            if (IngameRevenuesBuyButton)
            IngameRevenuesBuyButton.gameObject.SetActive(false);
            if (InappBuyButton)
            InappBuyButton.gameObject.SetActive(false);
            if (LevelUnlockRewardButton)
            LevelUnlockRewardButton.gameObject.SetActive(false);
            switch (afterPurchasedUIBehaviour)
            {
                case AfterPurchasedUIBehaviour.DisplayUseButton:
                    // An item already marked active in its group needs no Use button.
                    // SetActiveOneFromGroup clears this flag on its siblings, so their Use buttons
                    // come back.
                    if (InventoryMono.Instance.Inventory.InventoryGroups[InventoryItemsGroupIndex].InventoryItems[InventoryItemIndex].activeStatus)
                    {
                        if (UseButton)
                        UseButton.gameObject.SetActive(false);
                    }
                    else
                    {
                        if (UseButton)
                        {
                            UseButton.gameObject.SetActive(true);
                            // Shows the remaining count; a quantity of 3 displays "Use: 3".
                            UseButton.GetComponentInChildren<Text>().text = "Use: " + InventoryMono.Instance.Inventory.InventoryGroups[InventoryItemsGroupIndex].InventoryItems[InventoryItemIndex].AvailableQuantity;
                        }
                        switch (itemProductType)
                        {
                            case ItemProductType.Non_Consumable:
                                // Non-consumables are not spent: pressing Use only makes this item
                                // the single active one in its group.
                                if (CrossPlatformInputManager.GetButtonDown(UseButton.Name))
               				    InventoryMono.Instance.SetActiveOneFromGroup(InventoryItemsGroupIndex, InventoryItemIndex);
                            break;
                            case ItemProductType.Consumable:
                                if (CrossPlatformInputManager.GetButtonDown(UseButton.Name))
                                {
               				    // One unit is spent before it is delivered. If the count reaches
               				    // zero here, the buy path takes over from the next frame.
               				    InventoryMono.Instance.Inventory.InventoryGroups[InventoryItemsGroupIndex].InventoryItems[InventoryItemIndex].AvailableQuantity--;
               				    if (SceneManager.GetActiveScene().buildIndex!=0)//indexes after startScene
               				    {
               				    // Outside the start scene the player's weapons exist, so the unit
               				    // goes to ammo at once.
               				    AddUnitToWeapon(InventryNameOfProduct);
               				    }else{//Startscene indexes
               				    	
               				    	 // In the start scene the unit is queued instead. Three
               				    	 // presses here leave AddImidiatly at 3, and AddQueuedUnits
               				    	 // adds three ammo when the next level loads.
               				    	 InventoryMono.Instance.Inventory.InventoryGroups[InventoryItemsGroupIndex].InventoryItems[InventoryItemIndex].AddImidiatly++;
               				    }
                               }
                            break;

                        }
                    }
                break;
                // Nothing more to do, because the buy buttons were already hidden above.
                case AfterPurchasedUIBehaviour.HidePurchasingButton:
                break;
                case AfterPurchasedUIBehaviour.RemoveInapp:
                    // Deactivating also stops this Update, so the entry does not come back by
                    // itself if the quantity later drops to zero.
                    this.gameObject.SetActive(false);
                break;
            }

        }
        else
        {
            // Not owned: Use is hidden and purchase is offered instead.
            if (UseButton)
            UseButton.gameObject.SetActive(false);
            // The buy button, here or on the reconfirm panel, asks the store. Unpaid shows the
            // failure text; bought is credited and closes the panel.
            if (InappBuyButton && CrossPlatformInputManager.GetButtonDown(InappBuyButton.Name))
            {
                // The handler keeps this entry so its reset coroutine can restore this item's
                // purchase text after a failure.
                InappUIHandler _handler = FindObjectOfType<InappUIHandler>();
                _handler.CurrentInappItem = this;
                if (Store.Buy(InventryNameOfProduct))
                {
                    _handler.ChangePurchaseStatus(this);
                    _handler.OnPurchaseByInGameRevenuesSucceed(this);
                }
                else
                {
                    _handler.OnPurchaseByIngameRevenuesFailed(this);
                }
            }
            // This runs every frame while the item is unowned, so the route's buy button is
            // switched back on even if something hid it.
            switch (purchaseBehaviour)
            {
                case PurchaseBehaviour.DirectlyPurchase:
                    switch (purchasingThrough)
                    {
                        case PurchasingThrough.InappPurchasing:
                        if (InappBuyButton)
                        {
                            InappBuyButton.gameObject.SetActive(true);
                            // The in-app price string from the inventory record becomes the button
                            // label.
                            InappBuyButton.GetComponentInChildren<Text>().text = InAppPurchasingValue;
                        }
                        break;
                        case PurchasingThrough.IngameRevenuesPurchasing:
                        if (IngameRevenuesBuyButton)
                        IngameRevenuesBuyButton.gameObject.SetActive(true);
                        
                        break;
                    }

                break;
                case PurchaseBehaviour.ReconfirmBeforePurchase:
                if (IntractionToPurchaseButton)
                IntractionToPurchaseButton.gameObject.SetActive(true);
                // A press opens the shared panel, which then shows the buy button for this item's
                // route and its purchase text.
                if (CrossPlatformInputManager.GetButtonDown(IntractionToPurchaseButton.Name))
                {
                	FindObjectOfType<InappUIHandler>().OnIntractionWithProduct(this);
                }
                break;
            }
        }
    }

    /// <summary>
    /// As a later scene loads, every unit queued in the start scene goes to its weapon.
    /// </summary>
    public static void AddQueuedUnits(Scene scene, LoadSceneMode mode)
    {
        // Build index 0 is where units are queued, so they stay pending while that scene loads.
        if (scene.buildIndex==0)
            return;
        // InventoryMono registers this on sceneLoaded, so every item of every group is checked
        // after each load.
        foreach (InventoryItemsGroup _group in InventoryMono.Instance.Inventory.InventoryGroups)
        {
            foreach (InventoryItem _item in _group.InventoryItems)
            {
                // Counts AddImidiatly down to zero with one ammo per step; a value of 2 gives two
                // calls and leaves 0.
                for (; _item.AddImidiatly>0; _item.AddImidiatly--)
                {
                    AddUnitToWeapon(_item.Name);
                }
            }
        }
    }

    /// <summary>
    /// Gives one unit of the product to its weapon's ammo. Needs the player's weapons in the scene.
    /// </summary>
    static void AddUnitToWeapon(string InventryNameOfProduct)
    {
        // Each known product name maps to a fixed slot in PlayerWeapons.weaponOrder. A name that
        // matches none of these adds nothing.
        if(InventryNameOfProduct.Equals("inapptraps")){
            WeaponBehavior _intrap=FindObjectOfType<PlayerWeapons>().weaponOrder[3].GetComponent<WeaponBehavior>();
            _intrap.ammo++;
            // The ammo label shows reserve plus loaded rounds; ammo raised to 5 with bulletsLeft 2
            // shows 7.
            _intrap.currentAmmo.text = (_intrap.ammo + _intrap.bulletsLeft).ToString();
        }
        if(InventryNameOfProduct.Equals("inappmeats")){
            WeaponBehavior _inmeat=FindObjectOfType<PlayerWeapons>().weaponOrder[5].GetComponent<WeaponBehavior>();
            _inmeat.ammo++;
            _inmeat.currentAmmo.text = (_inmeat.ammo + _inmeat.bulletsLeft).ToString();
        }
        if(InventryNameOfProduct.Equals("inappflarerounds")){
            WeaponBehavior _inflareround=FindObjectOfType<PlayerWeapons>().weaponOrder[2].GetComponent<WeaponBehavior>();
            _inflareround.ammo++;
            _inflareround.currentAmmo.text = (_inflareround.ammo + _inflareround.bulletsLeft).ToString();
        }
        if(InventryNameOfProduct.Equals("inappcameras")){
            WeaponBehavior _incamera=FindObjectOfType<PlayerWeapons>().weaponOrder[4].GetComponent<WeaponBehavior>();
            _incamera.ammo++;
            _incamera.currentAmmo.text = (_incamera.ammo + _incamera.bulletsLeft).ToString();
        }
        if(InventryNameOfProduct.Equals("bulletsunrecoverable")){
            WeaponBehavior _inunrecoverablebullets=FindObjectOfType<PlayerWeapons>().weaponOrder[6].GetComponent<WeaponBehavior>();
            _inunrecoverablebullets.ammo++;
            _inunrecoverablebullets.currentAmmo.text = (_inunrecoverablebullets.ammo + _inunrecoverablebullets.bulletsLeft).ToString();
        }
    }
}
