// Stand-in for the first-person controller package: zoom mode and reload state.
using UnityEngine;

public class Ironsights : MonoBehaviour
{
    public enum zoomType
    {
        both,
        hold,
        toggle
    }

    public zoomType zoomMode;
    public bool reloading;
}
