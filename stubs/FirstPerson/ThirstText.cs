// Stand-in for the first-person controller package: the thirst level display.
using UnityEngine;

public class ThirstText : MonoBehaviour
{
    public float thirstGui;
    public Color textColor = Color.white;
}
