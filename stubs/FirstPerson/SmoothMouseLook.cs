// Stand-in for the first-person controller package: the camera look script.
using UnityEngine;

public class SmoothMouseLook : MonoBehaviour
{
}
