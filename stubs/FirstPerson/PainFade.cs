// Stand-in for the first-person controller package: the full-screen pain flash.
using System.Collections;
using UnityEngine;

public class PainFade : MonoBehaviour
{
    // The full-screen colour shown now.
    public Color color;

    // Shows the colour, fades its alpha to 0 over the seconds, then removes itself.
    public void FadeIn(Color fadeColor, float seconds)
    {
        color = fadeColor;
        StartCoroutine(Fade(fadeColor.a, 0, seconds));
    }

    IEnumerator Fade(float from, float to, float seconds)
    {
        float elapsed = 0;
        color.a = from;
        while (elapsed < seconds)
        {
            yield return null;
            elapsed += Time.deltaTime;
            color.a = from + (to - from) * Mathf.Clamp01(elapsed / seconds);
        }
        color.a = to;
        Destroy(gameObject);
    }
}
