// Stand-in for the day/night cycle package: whether it may drive the render settings.
using UnityEngine;

public class DayNightController : MonoBehaviour
{
    public bool RenderSettingsAvailable = true;
}
