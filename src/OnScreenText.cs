/*
 * Counts DurationOfDisplay down each frame. Once it reaches zero or below, it sets the
 * cross-platform axis named by the sibling ButtonActivator negative whenever that axis reads
 * exactly 1. Init fills slate from the first child Text.
 */
using UnityEngine;
using UnityEngine.UI;
public class OnScreenText : MonoBehaviour {
    public bool canSomeOneOverride;
    public float DurationOfDisplay;
   public  Text slate;
    public bool IsAnyOnScreenInfo { get { return UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis(GetComponent<ButtonActivator>().Name) == 1; } }
    // Use this for initialization
    public void Init () {
        slate = gameObject.GetComponentInChildren<Text>();
	}
	
	// Update is called once per frame
	public void  Update () {
		if(DurationOfDisplay >0)
        {
            DurationOfDisplay -= Time.deltaTime;
        }else
        {
            if(IsAnyOnScreenInfo)
               UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.SetAxisNegative(GetComponent<ButtonActivator>().Name);
        }
	}
}
