/*
 * Shows a rating prompt until the player has rated the game, which is recorded as a PlayerPrefs
 * flag. Both prompt buttons hide ReviewUI and show UIManager's failedScreenPanal. Choosing to rate
 * now opens the store page and hands off to ReviewTracing, which sets the flag only if the app is
 * away for a plausible time.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class ReviewMono : MonoBehaviour
{

    public bool showAddOnLaterButton = false;
    public  bool hasReviewd
    {

        // Only the value 1 counts; a missing key reads as 0.
        get { return PlayerPrefs.GetInt("PlayerHasReview", 0) == 1; }
    }

    public GameObject ReviewUI;
    // Update is called once per frame
    void Update()
    {
        // The buttons are read through CrossPlatformInputManager, so the UI buttons must be
        // registered under these names.
        if (CrossPlatformInputManager.GetButtonDown("ReviewNow"))
        {
            PlayerWantsToReview();
        }
        if (CrossPlatformInputManager.GetButtonDown("ReviewLater"))
        {
            PlayerAsksLatency();
        }
    }

    public void Request()
    {

        if (hasReviewd)
        {
            return;
        }
        ReviewUI.SetActive(true);

    }

    public void PlayerHasReviewed()
    {
        
        PlayerPrefs.SetInt("PlayerHasReview", 1);
    }

    public void PlayerAsksLatency()
    {
        ReviewUI.SetActive(false);
        // UIManager is expected on the same GameObject.
        GetComponent<UIManager>().failedScreenPanal.SetActive(true);
    }
    public void PlayerWantsToReview()
    {
        
        Application.OpenURL("market://details?id=com.example.bigfoot");
        ReviewUI.SetActive(false);
        
        GetComponent<UIManager>().failedScreenPanal.SetActive(true);
        // The flag is raised after OpenURL so that the pause caused by leaving for the store is
        // the one ReviewTracing times.
        GetComponent<ReviewTracing>().StartTracing=true;
    }



}
