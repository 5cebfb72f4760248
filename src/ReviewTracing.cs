/*
 * Times how long the app stays paused after the store was opened and calls
 * ReviewMono.PlayerHasReviewed when that time falls inside a window.
 */
using UnityEngine;

public class ReviewTracing : MonoBehaviour
{

    public bool StartTracing;
    public float TimeOnApplicationPause;
    public float TimeOnApplicationResume;
    public float TimeToWaitForReview = 25;
    /// <summary>
    /// Unity passes true when the app pauses and false when it resumes, so the first branch records
    /// the leave time and the second the return time.
    /// </summary>
    void OnApplicationPause(bool hasFocus)
    {
        
        if (StartTracing)
        {
            if (hasFocus)
            {
                TimeOnApplicationPause = Time.realtimeSinceStartup;
                
            }

            else
            {
                
                TimeOnApplicationResume = Time.realtimeSinceStartup;
                // Tracing stops after one pause and resume, whatever the outcome.
                StartTracing = false;
                // For a pause at 100 s, a resume at 112 s counts (more than 105 and less than 125
                // with the default wait), while 103 s or 130 s does not.
                if (TimeOnApplicationResume > TimeOnApplicationPause+5 && TimeOnApplicationResume < TimeOnApplicationPause+TimeToWaitForReview)
                {
                    
                    GetComponent<ReviewMono>().PlayerHasReviewed();
                }
            }
        }
      }
}
