/*
 * Every 110 seconds, starting 110 seconds after Start, asks the adManager component to load an
 * interstitial. Ten seconds later it shows the ad if an AIController exists and allows periodic
 * ads. StartNotification and CloseNotification toggle a canvas message.
 */
using UnityEngine;
using UnityEngine.UI;

public class PeriodicAdsNotifier : MonoBehaviour {
    public Canvas canvas;
    public Text textarea;
    public GameObject adManager;
    // Use this for initialization
    void Start () {
        InvokeRepeating("LoadAd", 110f,110f);
	}
	
    public void StartNotification(string AdsInstring)
    {
        canvas.enabled = true;
        textarea.text = AdsInstring;
    }
    public void CloseNotification()
    {
        canvas.enabled = false;
    }

    public void Show () {

       if (FindObjectOfType<AIController>())
        {
            if(FindObjectOfType<AIController>().IsPeriodicAdsAllowed)
            adManager.GetComponent<adManager>().ShowInterstitial();
        }
	}
    public void LoadAd()
    {
        adManager.GetComponent<adManager>().LoadInterstitial();
        Invoke("Show", 10f);
    }
}
