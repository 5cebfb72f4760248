/*
 * Handles pause and resume, the failure screen and the rewarded-video panels. Each can be
 * triggered by a named CrossPlatformInputManager button polled in Update or by calling the public
 * methods directly. Pausing and resuming go through PauseTimeScale and ResumeTimeScale, which set
 * Time.timeScale and fixedDeltaTime together. Gamefailed latches the failure so the delayed
 * failure screen starts only once.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class UIManager : MonoBehaviour
{
   
    public Button PauseButton;

    public GameObject failedScreenPanal;
    public GameObject onScreenGui;
    public GameObject pausePanel;

    public GameObject RewardedVideoSetup1, RewardedVideoSetup2;
    public ReviewMono reviewMono;
    public bool Gamefailed;
    void Start()
    {
        // timeScale is global and survives scene loads, so a pause left over from a previous scene
        // is cleared here.
        ResumeTimeScale();
        StartCoroutine(init());

    }
    IEnumerator init()
    {
        yield return null;
    }
    #region KillTheGame
    /// <summary>
    /// Repeated calls start the failure coroutine only once. Both rewarded panels are hidden first.
    /// </summary>
    public void FailtheGame()
    {
        if (Gamefailed)
            return;
        Gamefailed = true;
        RewardedVideoSetup1.SetActive(false);
        RewardedVideoSetup2.SetActive(false);
        StartCoroutine(ShowFailedScreen());
    }
    #endregion
    void Update()
    {
        // Each button is checked independently, so several can act in the same frame, in the order
        // written.
        if (CrossPlatformInputManager.GetButtonDown("Shop"))
        {
            PauseTimeScale();
        }
        if (CrossPlatformInputManager.GetButtonDown("CloseInappPanel"))
        {
            ResumeTimeScale();
        }

        if (CrossPlatformInputManager.GetButtonDown("pauseGame"))
        {
            OnPause();
        }
        if (CrossPlatformInputManager.GetButtonDown("ResumeGame"))
        {
            OnResume();
        }
        if (CrossPlatformInputManager.GetButtonDown("RewardedAdLater"))
        {
            RewardedWatchLater();
        }
        if (CrossPlatformInputManager.GetButtonDown("Rewardedwatch"))
        {
            RewardedWatchNow();
        }
        if (CrossPlatformInputManager.GetButtonDown("recoverHealth"))
        {
            RecoverHealth();
        }


    }
    #region JustWatchedVideo
    public void RecoverHealth()
    {
        RewardedVideoSetup1.SetActive(true);
        RewardedVideoSetup2.SetActive(true);
        FindObjectOfType<FPSPlayer>().crosshairEnabled = false;
    }
    public void RewardedWatchLater()
    {
        FindObjectOfType<FPSPlayer>().crosshairEnabled = true;
        RewardedVideoSetup1.SetActive(false);
        RewardedVideoSetup2.SetActive(false);
    }

    #endregion
    #region RewardedVideo
    public void RewardedWatchNow()
    {
        RewardedVideoSetup1.SetActive(false);
        RewardedVideoSetup2.SetActive(false);
        FindObjectOfType<FPSPlayer>().crosshairEnabled = true;
        adManager ads = GameObject.FindWithTag("adManager").GetComponent<adManager>();
        // The handler is subscribed before the ad is shown so it receives this ad's close event.
        ads.OnAdClosed += Interstitial_OnAdClosed;
        ads.ShowInterstitial();
    }

    private void Interstitial_OnAdClosed(object sender, System.EventArgs e)
    {
        ((adManager)sender).OnAdClosed -= Interstitial_OnAdClosed;
        FindObjectOfType<HealthPickup>().PickUpItem();
        FindObjectOfType<FPSPlayer>().adtryCount++;
    }
    #endregion
    #region FailedScreenHandlers
    IEnumerator ShowFailedScreen()
    {
        if (!failedScreenPanal.activeSelf)
            {
            // WaitForSeconds uses scaled time, so this delay does not finish while timeScale is 0.
            yield return new WaitForSeconds(2f);
            // Until a review is recorded, the review request is shown instead of the failure
            // panel.
            if (!reviewMono.hasReviewd)
            {
                if (onScreenGui)
                {
                    onScreenGui.SetActive(false);
                }
                reviewMono.Request();
            }
            else
            {
               
                if (onScreenGui)
                    onScreenGui.SetActive(false);


                failedScreenPanal.SetActive(true);
            }
        }
       

    }

    #endregion
    #region pauseAndResume
    public void OnPause()
    {
        onScreenGui.SetActive(false);
        pausePanel.SetActive(true);
        PauseTimeScale();
    }
    public void OnResume()
    {
        ResumeTimeScale();
        onScreenGui.SetActive(true);
        pausePanel.SetActive(false);
    }
    public void SinglePauseResumeButton()
    {
        // The button's current sprite name serves as the pause state, so the Resources sprites
        // must be named Pause and Resume.
        if (PauseButton.image.sprite.name == "Pause")
        {
            PauseButton.image.sprite = Resources.Load<Sprite>("Resume");
            PauseTimeScale();
        }
        else
        {
            PauseButton.image.sprite = Resources.Load<Sprite>("Pause");
            ResumeTimeScale();
        }
    }

    #endregion
    #region Variables&Methodsaob
    public void PauseTimeScale()
    {
        Time.timeScale = 0;
        // timeScale is already 0 here, so the product sets fixedDeltaTime to 0. ResumeTimeScale
        // restores it to 0.02.
        Time.fixedDeltaTime = Time.fixedDeltaTime * Time.timeScale;
    }
    public void ResumeTimeScale()
    {
        Time.timeScale = 1;
        Time.fixedDeltaTime = 0.02F;
    }
    #endregion
}
