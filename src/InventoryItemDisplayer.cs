/*
 * Shows the remaining count of one consumable inventory item. When its named virtual button is
 * pressed and any quantity remains, it makes that item the active one in its group. Indexes are
 * looked up by name while the item index is still -1. SetDownState and SetUpState let UI events
 * press and release the same virtual button that Update reads.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
public class InventoryItemDisplayer : MonoBehaviour {
    public int InventoryItemsGroupIndex=-1;
    public int InventoryItemIndex=-1;
    public string InventryNameOfProduct = null;
	
	public Text remainingCountText;
	public string Name;

    
	// Update is called once per frame
	void Update () {
		// Repeated each frame until a lookup sets the item index.
		if (InventoryItemIndex==-1)
		{
			InventoryMono.Instance.GetIndexsOfInventoryItem( InventryNameOfProduct, ref InventoryItemsGroupIndex, ref InventoryItemIndex); 
		}
			if(remainingCountText){
				if (InventoryMono.Instance.Inventory.InventoryGroups[InventoryItemsGroupIndex].InventoryItems[InventoryItemIndex].itemProductType.Equals(ItemProductType.Consumable))
				remainingCountText.text=InventoryMono.Instance.Inventory.InventoryGroups[InventoryItemsGroupIndex].InventoryItems[InventoryItemIndex].AvailableQuantity.ToString();
				else
				remainingCountText.gameObject.SetActive(false);
		}
		

		// Pressing the button spends nothing; it only selects this item within its group.
		if (CrossPlatformInputManager.GetButtonDown(Name) && InventoryMono.Instance.Inventory.InventoryGroups[InventoryItemsGroupIndex].InventoryItems[InventoryItemIndex].itemProductType.Equals(ItemProductType.Consumable)){
			if (InventoryMono.Instance.Inventory.InventoryGroups[InventoryItemsGroupIndex].InventoryItems[InventoryItemIndex].AvailableQuantity>0)
			InventoryMono.Instance.SetActiveOneFromGroup(InventoryItemsGroupIndex,InventoryItemIndex);
		}
	}
	public void SetDownState()
	{
		CrossPlatformInputManager.SetButtonDown(Name);
	}


	public void SetUpState()
	{
		CrossPlatformInputManager.SetButtonUp(Name);
	}
}
