// Stand-in for the ad service: interstitials without an ad network, closed as soon as shown.
using System;
using UnityEngine;

public class adManager : MonoBehaviour
{
    public bool interstitialLoaded;
    public int interstitialsShown;
    public event EventHandler<EventArgs> OnAdClosed;

    public void LoadInterstitial()
    {
        interstitialLoaded = true;
    }

    public void ShowInterstitial()
    {
        interstitialsShown++;
        interstitialLoaded = false;
        // No ad network: the ad closes at once.
        if (OnAdClosed != null)
            OnAdClosed(this, EventArgs.Empty);
    }
}
