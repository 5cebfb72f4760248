// Stand-in for the first-person controller package: a full-screen colour whose alpha fades over some seconds.
using System.Collections;
using UnityEngine;

public class ScreenFade : MonoBehaviour
{
    // The full-screen colour shown now.
    public Color color;

    protected IEnumerator Fade(float from, float to, float seconds, bool destroyWhenDone)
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
        if (destroyWhenDone)
            Destroy(gameObject);
    }
}
