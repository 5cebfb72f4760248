/*
 * Shows queued warnings one at a time in a child Text and signals that one is showing through the
 * cross-platform axis named by the sibling ButtonActivator. WarnUser enqueues warnings and Update
 * shows the queue head, taken with Peek, as currentWarning. The head is dequeued when its duration
 * passes, when the NextInstruction axis goes positive, or when a newer warning overrides it. The
 * axis is set positive when a warning is displayed and negative when it is removed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;

[System.Serializable]
public class OnScreenWarningObj
{
    public float WarningDuration;
    public bool allowOverRide;
    public string WarningMessage;
    public float WarningWasSentTime;
    public float WarningDisplayedTime;
    public string id;
    public OnScreenWarningObj(string _message,bool _allowoverRide,float _warningDuration)
    {
        WarningDuration = _warningDuration;
        allowOverRide = _allowoverRide;
        WarningMessage = _message;
    }
}
[RequireComponent(typeof(ButtonActivator))]
    public class OnScreenWarning : MonoBehaviour {
    public Text page;
    Queue<OnScreenWarningObj> CurrentlyQuedwarnings;
    OnScreenWarningObj currentWarning;
    OnScreenWarningObj NEXTWARNING;
    /// <summary>
    /// Reading this property also copies the queue size into count.
    /// </summary>
    public  bool IsAnyOnScreenInfo { get { count = CurrentlyQuedwarnings.Count;
            return CurrentlyQuedwarnings.Count >= 1;
        } }

    float count;
    private void OnEnable()
    {
        page = gameObject.GetComponentInChildren<Text>();
        CurrentlyQuedwarnings = new Queue<OnScreenWarningObj>();
        // A warning shown before the HUD was hidden goes with the queue.
        UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.SetAxisNegative(GetComponent<ButtonActivator>().Name);
    }
    /// <summary>
    /// A warning whose id matches the one on screen is ignored. Otherwise it is queued, and if the
    /// shown warning allows override it is dropped from the head. Example: queue [A shown], B
    /// arrives, giving [A, B]; A is overridable, so A is dequeued, leaving [B], and the next Update
    /// shows B.
    /// </summary>
    public void WarnUser(OnScreenWarningObj warning)
    {
        if(currentWarning != null)
        {
            // Two null ids also count as a match, since string equality treats two nulls as equal.
            if(currentWarning.id == warning.id)
            {
                return;
            }
        }
        
        CurrentlyQuedwarnings.Enqueue(warning);

        if (currentWarning != null)
        {
           if(currentWarning.allowOverRide)
           {
                currentWarning = null;
                CurrentlyQuedwarnings.Dequeue();
            }
        }

    }

    /// <summary>
    /// Coroutine that types content into page one character at a time, waiting speed seconds after
    /// each character.
    /// </summary>
    IEnumerator Printer(string content, float speed)
    {
        page.text = string.Empty;
        char[] subString = content.ToCharArray();
        foreach (char val in subString)
        {
            page.text += val;
            yield return new WaitForSeconds(speed);
        }

    }
    // Update is called once per frame
    void Update () {

        // The axis is reset at once so that one press removes only one warning.
        if (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxisRaw("NextInstruction") > 0)
        {
            UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.SetAxisNegative("NextInstruction");
            if (currentWarning != null)
            {
                currentWarning = null;
                CurrentlyQuedwarnings.Dequeue();
                UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.SetAxisNegative(GetComponent<ButtonActivator>().Name);
            }
        }


        if (IsAnyOnScreenInfo)
        {
            NEXTWARNING = CurrentlyQuedwarnings.Peek();

            if (NEXTWARNING != null)
            {
                if (currentWarning == null)
                {
                    currentWarning = NEXTWARNING;
                    page.text = currentWarning.WarningMessage;
                    currentWarning.WarningDisplayedTime = Time.time;
                    UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.SetAxisPositive(GetComponent<ButtonActivator>().Name);
                }

            }
            if(currentWarning != null)
            {
                // Expiry example: a warning displayed at 10 s with a duration of 3 s is removed on
                // the first frame where Time.time exceeds 13.
                if(currentWarning.WarningDisplayedTime + currentWarning.WarningDuration < Time.time)
                {
                    CurrentlyQuedwarnings.Dequeue();
                    currentWarning = null;
                    UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.SetAxisNegative(GetComponent<ButtonActivator>().Name);
                }
                    

            }        
        }
        else
        {
            // With an empty queue both references are cleared, so the next queued warning is
            // picked up fresh.
            currentWarning = null;
            NEXTWARNING = null;
        }
    }
}
