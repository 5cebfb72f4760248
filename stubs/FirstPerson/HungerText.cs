// Stand-in for the first-person controller package: the hunger level display.
using UnityEngine;

public class HungerText : MonoBehaviour
{
    public float hungerGui;
    public Color textColor = Color.white;
}
