/*
 * Runs the shop panel. It opens and closes the panel from virtual input buttons, fills the first
 * description text from an item's string list, and credits purchases into the shared inventory.
 * InappItem calls it for reconfirm prompts and buy results. A failed buy shows the failure text,
 * and a coroutine restores the purchase text one second later; only one such coroutine is kept at
 * a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class InappUIHandler : MonoBehaviour
{
    public GameObject Panel;
    public List<Text> DescriptionTexts = null;
    /// <summary>
    /// The entry whose text the reset coroutine restores. It is set by InappItem before a buy and
    /// by OnIntractionWithProduct.
    /// </summary>
    public InappItem CurrentInappItem = null;
    private Coroutine resetTextRoutine;
    void Update()
    {
        if (CrossPlatformInputManager.GetButtonDown("Shop")){
            Panel.SetActive(true);
        }
        if (CrossPlatformInputManager.GetButtonDown("CloseInappPanel")){
        	OnPanelCloseButton();
        }
        if (CrossPlatformInputManager.GetButtonDown("RestorePurchases"))
        {
            RestorePurchaseRequest();
        }

   

    }

    /// <summary>
    /// For each product the store reports as owned, the first scene entry with that name is
    /// credited. Products with no entry in the scene get nothing, and each restore credits again.
    /// </summary>
    public void RestorePurchaseRequest(){
        foreach (string product in Store.OwnedProducts())
        {
            foreach (InappItem _item in FindObjectsOfType<InappItem>())
            {
                if (_item.InventryNameOfProduct == product)
                {
                    ChangePurchaseStatus(_item);
                    break;
                }
            }
        }
    }



    public void OnPurchaseByIngameRevenuesFailed(InappItem _InappItem){
        writeText(_InappItem.StringsToDisplayForPurchasFailed,DescriptionTexts[0]);
        // Only the latest routine is tracked, so an earlier one is stopped first.
        if (resetTextRoutine != null)
        {
            StopCoroutine(resetTextRoutine);
        }
        resetTextRoutine = StartCoroutine(ResetText());
    }
    public void OnPurchaseByInGameRevenuesSucceed(InappItem _inappItem){
        
        OnPanelCloseButton();
        
    }

    /// <summary>
    /// Adds PurchaseableQuantity to the record, so 2 owned plus 5 per purchase gives 7. The record
    /// is a class instance, so the add already changes the stored item, and the write-back puts the
    /// same object into its stored slot.
    /// </summary>
    public void ChangePurchaseStatus(InappItem _InappItem)
    {
        var item=FindObjectOfType<InventoryMono>().GetInventoryItem(_InappItem.InventryNameOfProduct);
         item.AvailableQuantity+=item.PurchaseableQuantity;
        InventoryMono.Instance.Inventory.InventoryGroups[item.MyInventoryItemsGroupIndex].InventoryItems[item.MyInventoryItemIndex] = item;
    }

    /// <summary>
    /// A pending reset is also stopped, so it cannot reopen a description text after the panel
    /// closes.
    /// </summary>
    public void OnPanelCloseButton(){
        Panel.SetActive(false);
        foreach (Text _item in DescriptionTexts)
        {
            _item.gameObject.SetActive(false);
        }
        if (resetTextRoutine != null)
        {
            StopCoroutine(resetTextRoutine);
            resetTextRoutine = null;
        }
    }

    public void OnIntractionWithProduct(InappItem _InappItem){
        CurrentInappItem = _InappItem;
        Panel.SetActive(true);
        // Shows the buy button for the item's route; that button must be assigned on the entry or
        // this throws.
        if (_InappItem.purchasingThrough.Equals(PurchasingThrough.IngameRevenuesPurchasing))
        {
            _InappItem.IngameRevenuesBuyButton.gameObject.SetActive(true);
        }
        else if(_InappItem.purchasingThrough.Equals(PurchasingThrough.InappPurchasing))
        {
            _InappItem.InappBuyButton.gameObject.SetActive(true);
        }
        else if(_InappItem.purchasingThrough.Equals(PurchasingThrough.LevelUnlockReward))
        {
            _InappItem.LevelUnlockRewardButton.gameObject.SetActive(true);
        }


        writeText(_InappItem.StringsToDisplayForPurchasing,DescriptionTexts[0]);
        
    }

    
    /// <summary>
    /// Waits one second, then restores CurrentInappItem's purchase text.
    /// </summary>
    IEnumerator ResetText(){
        yield return new WaitForSeconds(1);
        writeText(CurrentInappItem.StringsToDisplayForPurchasing,DescriptionTexts[0]);
    }
    /// <summary>
    /// Rebuilds the text from scratch. Pieces are appended in order, and the token newLine adds a
    /// line break with a space on each side.
    /// </summary>
    void writeText( List<string> Strings,Text DescriptionText)
    {
     DescriptionText.gameObject.SetActive(true);
    DescriptionText.text=string.Empty;
        foreach (string _item in Strings)
        {
            if (_item.Equals("newLine"))
            {
                DescriptionText.text+=" \n ";
            }
            else
            {
                DescriptionText.text+=_item;
            }
        }
    }
}
