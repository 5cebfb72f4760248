/*
 * Handles main menu actions: quitting on Escape, toggling global audio pause with a matching
 * button sprite, clearing saved preferences, opening store pages and showing the platform
 * leaderboard.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour {

    public Image soundButtonImage;
  
    // Use this for initialization
    void Start () {
        // Matches the sprite to the current pause state, which AudioListener keeps across scenes.
        if (soundButtonImage != null)
        {
            	SoundButtonImageChanger();
        }
    }

    // Update is called once per frame
    void Update () {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    public void resetPrefs()
    {
        // Removes every PlayerPrefs key; the inventory JSON file is separate and stays untouched.
        PlayerPrefs.DeleteAll();
    }
    public void SoundButton()
    {
        // Flips AudioListener.pause, which silences all audio, then updates the icon to match.
        if (AudioListener.pause)
        {
			AudioListener.pause=false;
                SoundButtonImageChanger();
                
        }
        else
        {
            AudioListener.pause=true;
                SoundButtonImageChanger();
                
        }
    }
    public void SoundButtonImageChanger()
    {
        if (AudioListener.pause)
        {
            // Sprites are loaded by name from a Resources folder.
            soundButtonImage.sprite = Resources.Load<Sprite>("btnsoundoff");
        }
        else
        {
            soundButtonImage.sprite = Resources.Load<Sprite>("btnsound");
        }
    }

   public void MoreGames()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=PridaTec+Apps+%26+Games");
    }
    public void RateUs()
    {
        Application.OpenURL("market://details?id=com.pridatec.raft.survival.wars");
    }

    public void Leaderboard()
    {
        Social.ShowLeaderboardUI();
    }
}
