// Stand-in for the first-person controller package: the player's weapon slots.
using UnityEngine;

public class PlayerWeapons : MonoBehaviour
{
    public GameObject[] weaponOrder;
    public int currentWeapon;
    public bool switching;
    public int totalWeapons;
    public int maxWeapons;
}
