/*
 * Holds the game's inventory as serializable groups of items in one singleton that survives scene
 * loads. The first enabled instance becomes Instance, loads the JSON file from persistent storage
 * and hooks InappItem.AddQueuedUnits to scene loads; any later copy destroys itself. The singleton
 * writes the data back to the same file when it is disabled. Other scripts find items by name and
 * address them by group and item index, which setIndexInformation stores on each item.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections.Generic;
using System.IO;
[Serializable]
public class Inventory
{
    public List<InventoryItemsGroup> InventoryGroups;
}
[Serializable]
public class InventoryItemsGroup
{
    public List<InventoryItem> InventoryItems;
}
[Serializable]
public class InventoryItem
{
    public string Name;
    /// <summary>
    /// The item's own position, used by ChangePurchaseStatus and SetActiveOneFromGroup. It matches
    /// the lists only after setIndexInformation, or when loaded from a file saved after it.
    /// </summary>
    public int MyInventoryItemsGroupIndex;
    public int MyInventoryItemIndex;
    public bool DefaultItem;
        [Header("Count Setup")]
    public float AvailableQuantity=0;
    /// <summary>
    /// Units used in the start scene that have not yet been given to a weapon.
    /// </summary>
    public int AddImidiatly=0;
    public int MaximumCount;
    public bool limitedMaximumCount;
	
	public bool activeStatus; // to active items from group or not
	[Header("Product Setup")]
	public ItemProductType itemProductType;
	public PurchasingThrough purchasingThrough;
	public PurchaseBehaviour purchaseBehaviour;
	public float IngameRevenuesPurchasingValue;
	public string InAppPurchasingValue;
	public int LevelNumberForRewardedUnlock;
	public float PurchaseableQuantity;
	public AfterPurchasedUIBehaviour AfterPurchasingbehaviour;
    public bool Non_consumableItemsUpdateToLeaderboard;

}

public class InventoryMono : MonoBehaviour
{
    public static InventoryMono Instance;
    [Space]
    public Inventory Inventory;
    /// <summary>
    /// Set only when a saved file was read and parsed to a non-null inventory.
    /// </summary>
    public bool HasInventoryLoaded;
    /// <summary>
    /// When set and a save file exists, load deletes the file and keeps the inspector data.
    /// </summary>
    public bool Delete;
    void OnEnable(){
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(this);
            load();
            // Only the instance that becomes Instance subscribes, so the handler runs once per
            // scene load.
            SceneManager.sceneLoaded += InappItem.AddQueuedUnits;
        }
        else if (Instance!=this)
        {
            // The duplicate's OnDisable finds it is not Instance, so it does not save.
            Destroy(gameObject);
        }
    }
    void OnDisable(){
        if (Instance==this)
        {
            // Only the singleton writes, so a destroyed duplicate never overwrites the file.
            Save();
        }
    }
    public void setIndexInformation()
    {
        for (int i = 0; i <Inventory.InventoryGroups.Count ;i++)
        {
            for (int j = 0; j < Inventory.InventoryGroups[i].InventoryItems.Count; j++)
            {
                Inventory.InventoryGroups[i].InventoryItems[j].MyInventoryItemsGroupIndex = i;
                Inventory.InventoryGroups[i].InventoryItems[j].MyInventoryItemIndex = j;
            }
        }
    }
    public void updateAvailableCountbyAmount(string ItemName, float Amount) {
        int _GroupIndex = -1;
        int _ItemIndex = -1;
        GetIndexsOfInventoryItem(ItemName, ref _GroupIndex, ref _ItemIndex);

        Inventory.InventoryGroups[_GroupIndex].InventoryItems[_ItemIndex].AvailableQuantity += Amount;
    }
	
	public void SetActiveOneFromGroup(int InventoryItemsGroupIndex,int InventoryItemIndex)
	{
		
		// Exactly one item ends active: the one whose stored MyInventoryItemIndex equals the
		// argument. Every other item in the group is cleared. The match uses the stored index, not
		// the list position.
		foreach (InventoryItem _item in Inventory.InventoryGroups[InventoryItemsGroupIndex].InventoryItems)
		{
			if (_item.MyInventoryItemIndex==InventoryItemIndex)
			{
				_item.activeStatus=true;
			}
			else
			{
				_item.activeStatus=false;
			}
		}
		
	}

    public void GetIndexsOfInventoryItem(string nameOfItem,ref int InventoryItemsGroupIndex,ref int InventoryItemIndex)
    {
			 // The ref group index is also the loop counter. On a match both indexes are set. With
			 // no match, the group index is left equal to the group count and the item index is
			 // unchanged.
			 for (InventoryItemsGroupIndex = 0; InventoryItemsGroupIndex < Inventory.InventoryGroups.Count; InventoryItemsGroupIndex++)
            {
                // Only the first item with this name, in the first group that has it, is found.
                int _findIndex = Inventory.InventoryGroups[InventoryItemsGroupIndex].InventoryItems.FindIndex(_item=> _item.Name==nameOfItem);
                if (_findIndex!=-1)
                {
                        InventoryItemIndex=_findIndex;
            			return;
                }
            }
    }
    /// <summary>
    /// Returns the item object itself, so changes made through it update the inventory; returns
    /// null when no group has the name.
    /// </summary>
    public InventoryItem GetInventoryItem(string nameOfItem)
    {
		foreach (var item in Inventory.InventoryGroups)
		{
            var returnitem=item.InventoryItems.Find(_item=> _item.Name==nameOfItem);
            if (returnitem!=null)
            {
                return returnitem;
            }
		}
        return null;
    }
    public void Save()
    {
        Debug.LogWarning("saving");
        var data = Inventory;
        // Overwrites the whole file with the current inventory as JSON.
        File.WriteAllText(Application.persistentDataPath + "/InventoryData.dat", JsonUtility.ToJson(data));
    }
    public void load()
    {
        // After deleting, the inspector inventory stays in use for this run and its indexes are
        // rewritten.
        if (Delete)
        {
            if (File.Exists(Application.persistentDataPath + "/InventoryData.dat"))
            {
                File.Delete(Application.persistentDataPath + "/InventoryData.dat");
                setIndexInformation();
                return;
            }
        }
        

        if (File.Exists(Application.persistentDataPath + "/InventoryData.dat"))
        {
            try
            {
                // JsonUtility throws ArgumentException on malformed JSON. That case and a null
                // result both fall back to the inspector data.
                var data = JsonUtility.FromJson<Inventory>(File.ReadAllText(Application.persistentDataPath + "/InventoryData.dat"));
                if (data != null)
                {
                    // Loaded data keeps the indexes stored in the file; setIndexInformation is not
                    // rerun here.
                    Inventory = data;
                    HasInventoryLoaded = true;
                }
                else
                {
                    setIndexInformation();
                }
            }
            catch (ArgumentException)
            {
                setIndexInformation();
            }
        }
        else
        {
            setIndexInformation();
        }
        
    }

}
