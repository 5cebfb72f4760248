/*
 * Switches ambient lighting and rendering to one atlas camera. ActivateIt saves the scene's
 * ambient color and tells DayNightController to stop driving render settings, and DeactivateIt
 * hands them back.
 */
using UnityEngine;
using DigitalRuby.RainMaker;

public class AtlasCam : MonoBehaviour {

    public bool Active = false;
    Color OrignallightColor;
    public Color CameralightColor;

  public void ActivateIt()
    {
        GetComponentInChildren<Camera>().enabled = true;
        Active = true;
        if (FindObjectOfType<RainScript>())
        {
            FindObjectOfType<RainScript>().CameraSerialized = GetComponentInChildren<Camera>();
        }
        FindObjectOfType<DayNightController>().RenderSettingsAvailable = false;
        // The saved color is what DeactivateIt restores, so it must be captured before the ambient
        // light is replaced.
        OrignallightColor = RenderSettings.ambientLight;
        RenderSettings.ambientLight=CameralightColor;

    }
    
 
    public void DeactivateIt()
    {

        GetComponentInChildren<Camera>().enabled = false;
        Active = false;
        FindObjectOfType<DayNightController>().RenderSettingsAvailable = true;
        // Restores the value saved by the most recent ActivateIt on this instance; before any
        // ActivateIt it is the default Color.
        RenderSettings.ambientLight = OrignallightColor;

    }
}
