// Stand-in for the first-person controller package: the full-screen fade at level start and at death.
using UnityEngine;

public class LevelLoadFade : ScreenFade
{
    // A fade-in takes the alpha from the colour's down to 0, then removes itself; a fade-out takes
    // it from 0 up to the colour's and stays.
    public void FadeAndLoadLevel(Color fadeColor, float seconds, bool fadeIn)
    {
        color = fadeColor;
        if (fadeIn)
            StartCoroutine(Fade(fadeColor.a, 0, seconds, true));
        else
            StartCoroutine(Fade(0, fadeColor.a, seconds, false));
    }
}
