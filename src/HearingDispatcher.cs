// A sound the AI can hear, and the dispatcher that turns every AI in its area toward its source.
using System.Collections;
using UnityEngine;

public enum HearingSoundTypes
{
    Fire
}

public class HearableSound
{
    public float HearablesounArea;
    public HearingSoundTypes hearingSoundType;
    public Vector3 HearableSoundOrign;
    public string HearableSoundName;
    public float LengthOfSound;
    public float SoundLatencyFactor;
    public Transform Source;
}

public static class HearingDispatcher
{
    // After the sound's latency, every AIController within its area takes the source as its target.
    public static IEnumerator Ispoke(HearableSound sound)
    {
        yield return new WaitForSeconds(sound.SoundLatencyFactor);
        foreach (AIController ai in Object.FindObjectsOfType<AIController>())
        {
            if (Vector3.Distance(ai.transform.position, sound.HearableSoundOrign) <= sound.HearablesounArea)
                ai.target = sound.Source;
        }
    }
}
