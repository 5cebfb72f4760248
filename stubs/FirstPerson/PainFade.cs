// Stand-in for the first-person controller package: the full-screen pain flash.
using UnityEngine;

public class PainFade : ScreenFade
{
    // Shows the colour, fades its alpha to 0 over the seconds, then removes itself.
    public void FadeIn(Color fadeColor, float seconds)
    {
        color = fadeColor;
        StartCoroutine(Fade(fadeColor.a, 0, seconds, true));
    }
}
