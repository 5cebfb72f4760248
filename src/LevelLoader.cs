/*
 * Loads scenes either directly or asynchronously behind a loading panel, showing progress as a
 * fill bar or as animated dots. During an async load the new scene is held at 0.9 progress until
 * autoSceneActivation is set or the virtual axis SwitchAsyncScene is positive, so an interstitial
 * ad can play first. Start turns on automatic activation when a configured inventory item is
 * owned. The next, previous and restart helpers step through build indexes: they stop at the first
 * scene and restart the current level past the last one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
public class LevelLoader : MonoBehaviour
{
	[Header("AsyncLoading")]
	public AsyncLoadingType asyncLoadingType;
	public enum AsyncLoadingType
	{
		Fill,
		Circular,
		linearellipsis
	}
	public Image LoadingPanel;
	[Space][Header("Fill")]
    public Image fillImage;

	[Space][Header("linearellipsis")]
	public string LoadingText=null;
    public Text textObj=null;


    private AsyncOperation ao;
    public bool autoSceneActivation = true;
	/// <summary>
	/// Frames to wait between dot updates in the linearellipsis style.
	/// </summary>
	public int DelayFrameCount=30;
    /// <summary>
    /// Cycles 1, 2, 3 to pick how many dots follow the loading text.
    /// </summary>
    private int DotCount = 1;
    public bool ShowAdDuringAsyncLoading=false;
    public GameObject adManager;

    

    /// <summary>
    /// Inventory item whose ownership turns on automatic activation; read only when
    /// autoSceneActivation starts false.
    /// </summary>
    public int InventoryItemsGroupIndex=-1;
    public int InventoryItemIndex=-1;

    void Start()
    {
    	if(LoadingPanel!=null){
    	// The panel's first child is taken as the fill image, replacing any value set in the
    	// inspector.
    	fillImage=LoadingPanel.transform.GetChild(0).GetComponent<Image>();
    	}
        if (!autoSceneActivation)
        {
            if (InventoryMono.Instance)
            {
                // Any quantity above zero means the item is owned, so the load activates without
                // waiting for the switch signal.
                if (InventoryMono.Instance.Inventory.InventoryGroups[InventoryItemsGroupIndex].InventoryItems[InventoryItemIndex].AvailableQuantity > 0)
                {
                    autoSceneActivation = true;
                }
            }
        }
        this.adManager = GameObject.FindWithTag("adManager");
    }

    public void LoadLevelAsync(int LevelNumber)
    {

        if (ShowAdDuringAsyncLoading)
        {
            this.adManager.GetComponent<adManager>().ShowInterstitial();
            // A positive switch axis lets the loader activate the scene once it reaches 0.9.
            CrossPlatformInputManager.SetAxisPositive("SwitchAsyncScene");
        }
        StartCoroutine(loader(LevelNumber));
    }
    private void interstitial_OnAdClosed(object sender, EventArgs e)
    {
        CrossPlatformInputManager.SetAxisPositive("SwitchAsyncScene");
    }
    public void LoadLevel(int LevelNumber)
    {
        SceneManager.LoadScene(LevelNumber);
    }
    public void RestartLevel(){
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
    public void PreviousLevel(){
        var _buildIndex =SceneManager.GetActiveScene().buildIndex - 1;
        // Build index 0 steps back to itself.
        if (_buildIndex < 0)
        {
            _buildIndex = 0;
        }
        SceneManager.LoadScene(_buildIndex);
    }
    public void NextLevel(){
        var _buildIndex =SceneManager.GetActiveScene().buildIndex + 1;
        // Past the last build index the current level reloads instead; with 5 scenes, index 4
        // restarts itself.
        if (_buildIndex >= SceneManager.sceneCountInBuildSettings)
        {
            RestartLevel();
            return;
        }
        SceneManager.LoadScene(_buildIndex);
    }

    IEnumerator loader(int LevelNumber)
	{
		switch(asyncLoadingType) {
			case AsyncLoadingType.Fill:
                {
                    LoadingPanel.gameObject.SetActive(true);
                    // The load starts only once the fill image is active and enabled.
                    yield return new WaitUntil(() => fillImage.isActiveAndEnabled == true);
                    ao = SceneManager.LoadSceneAsync(LevelNumber);
                    // With activation off, Unity holds progress at 0.9 and isDone stays false
                    // until activation is allowed.
                    ao.allowSceneActivation = false;
                    while (!ao.isDone)
                    {
                        yield return null;
                        // Progress runs from 0 to 0.9 while the scene is held, so the bar fills to
                        // 90% before activation.
                        fillImage.fillAmount = Mathf.Clamp01(ao.progress);
                        if (Mathf.Approximately(ao.progress, 0.9f))
                        {
                            if (autoSceneActivation || CrossPlatformInputManager.GetAxisRaw("SwitchAsyncScene") > 0)
                            {
                                ao.allowSceneActivation = true;
                            }
                        }
                    }
                    break;
                }
			// Circular starts no animation and no load; the coroutine ends without changing scene.
			case AsyncLoadingType.Circular:
				{
                    break;
                }
            case AsyncLoadingType.linearellipsis:
                {
                    LoadingPanel.gameObject.SetActive(true);
                    ao = SceneManager.LoadSceneAsync(LevelNumber);
                    ao.allowSceneActivation = false;
                    while (!ao.isDone)
                    {
                        var frameCountNow = Time.frameCount;
                        // Waits more than DelayFrameCount frames: with 30, starting at frame 100,
                        // it resumes at frame 131.
                        yield return new WaitUntil(() => (frameCountNow + DelayFrameCount) < Time.frameCount);
                        // Steps 1→2→3→1, since 3 % 3 + 1 = 1.
                        DotCount = DotCount % 3 + 1;
                        if (DotCount == 1)
                        {
                            textObj.text = LoadingText + ".";
                        }
                        if (DotCount == 2)
                        {
                            textObj.text = LoadingText + "..";
                        }
                        if (DotCount == 3)
                        {
                            textObj.text = LoadingText + "...";
                        }
                        if (Mathf.Approximately(ao.progress, 0.9f))
                        {
                            if (autoSceneActivation || CrossPlatformInputManager.GetAxisRaw("SwitchAsyncScene") > 0)
                            {
                                // Resets the axis so a later async load waits for a new signal.
                                CrossPlatformInputManager.SetAxisNegative("SwitchAsyncScene");
                                ao.allowSceneActivation = true;
                            }
                        }
                    }
                    break;
                }

		}
		yield return null;
        
    }
}
