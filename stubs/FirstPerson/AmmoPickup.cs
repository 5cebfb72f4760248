// Stand-in for the first-person controller package: a pickup that adds ammo to one weapon.
using UnityEngine;

public class AmmoPickup : MonoBehaviour
{
    public int weaponNumber;
    public int ammoToAdd = 1;
    public GameObject weaponObj;

    public void PickUpItem()
    {
        GameObject weapon = weaponObj;
        if (!weapon)
            weapon = FindObjectOfType<PlayerWeapons>().weaponOrder[weaponNumber];
        WeaponBehavior weaponBehavior = weapon.GetComponent<WeaponBehavior>();
        weaponBehavior.ammo += ammoToAdd;
        if (weaponBehavior.currentAmmo)
            weaponBehavior.currentAmmo.text = (weaponBehavior.ammo + weaponBehavior.bulletsLeft).ToString();
        // The tutorial's steps wait for these names.
        Tutorial tutorial = FindObjectOfType<Tutorial>();
        if (tutorial && tutorial.pickedups != null)
            tutorial.pickedups.Add(gameObject.name);
        Destroy(gameObject);
    }
}
