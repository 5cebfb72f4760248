// Stand-in for the first-person controller package: the player's movement state.
using UnityEngine;

public class FPSRigidBodyWalker : MonoBehaviour
{
    public bool hideWeapon;
    public bool canRun;
    public float inputX;
    public float inputY;
    public float sprintStopTime;
    public float playerHeightMod;
    public bool cancelSprint;
    public bool holdingBreath;
    public bool drowning;
}
