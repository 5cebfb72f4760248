// Stand-in for the first-person controller package: one weapon's ammo and state.
using UnityEngine;
using UnityEngine.UI;

public class WeaponBehavior : MonoBehaviour
{
    public int ammo;
    public int bulletsLeft;
    public int maxAmmo;
    public int bulletsToReload;
    public int bulletsPerClip;
    public Text currentAmmo;
    public bool canZoom;
    public float meleeSwingDelay;
    public bool unarmed;
    public float reloadLastStartTime;
    public float reloadLastTime;
    public bool showAimingCrosshair;
    public bool lastReload;
    public bool haveWeapon;
    public bool dropWillDupe;
    public bool addsToTotalWeaps;
    public GameObject playerObj;
}
