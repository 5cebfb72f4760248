/*
 * At start, if a SoundManager exists in the scene, every Button under this canvas, inactive ones
 * included, gets a listener that plays the click sound.
 */
using UnityEngine;
using UnityEngine.UI;


[RequireComponent(typeof(Canvas))]
public class ButtonSoundEventManager : MonoBehaviour
{
    void Start()
    {
        if (FindObjectOfType<SoundManager>())
        {
            Button[] buttons = gameObject.GetComponentsInChildren<Button>(true);
            foreach (Button  b in buttons)
            {
                b.onClick.AddListener(() => SoundManager.instance.PlaySound(SoundId.OnClick));
            }
        }
    }
}
