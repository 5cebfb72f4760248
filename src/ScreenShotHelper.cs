/*
 * Space toggles a pause. The first press sets timeScale to 0 and pauses audio; a later press
 * restores timeScale 1, a fixed step of 0.02 and audio. PausedAt holds the frame of pausing and
 * blocks resuming in that same frame.
 */
using UnityEngine;

public class ScreenShotHelper : MonoBehaviour {

    private float? PausedAt = null;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.Space) && PausedAt == null)
        {
            PausedAt = Time.frameCount;
            PauseTimeScale();
        }

        else if (Input.GetKeyDown(KeyCode.Space) && PausedAt != Time.frameCount)
        {
            PausedAt = null;
            ResumeTimeScale();
        }
    }

    private void PauseTimeScale()
    {
        Time.timeScale = 0;
        // timeScale is already 0 here, so the product sets fixedDeltaTime to 0.
        Time.fixedDeltaTime = Time.fixedDeltaTime * Time.timeScale;
        AudioListener.pause = true;
    }

    private void ResumeTimeScale()
    {
        Time.timeScale = 1;
        Time.fixedDeltaTime = 0.02f;
        AudioListener.pause = false;
    }
}
