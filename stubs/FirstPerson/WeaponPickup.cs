// Stand-in for the first-person controller package: a weapon lying in the world.
using UnityEngine;

public class WeaponPickup : MonoBehaviour
{
    public int weaponNumber;
    public Texture2D weaponPickupReticle;
    public bool removeOnUse;
}
