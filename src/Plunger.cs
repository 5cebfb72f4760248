/*
 * Drives a placement tool on a WeaponBehavior. Each frame it refills bulletsLeft from ammo, casts
 * a ray from the main camera and previews the trap at the hit point. A hit farther than
 * minLengthOfSetupTrap and within MaxlengthOfSetupTrap raises the DropActivator axis and tints the
 * preview with PlaceableMaterial; pressing Drop then spends one bullet and spawns Orignal there. A
 * miss or holding breath lowers the axis and switches to NonPlaceableMaterial. Spawned objects
 * carrying an AtlasCam are registered with the scene's AtlasViewer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class Plunger : MonoBehaviour {

    public bool isCam;
    public GameObject trap;
    public GameObject Orignal;
    public Material  PlaceableMaterial;
    public Material NonPlaceableMaterial;
    public List<MeshRenderer> replaceableMeshComponents;
    RaycastHit hit;
    public LayerMask rayMask;
    public float MaxlengthOfSetupTrap =10, minLengthOfSetupTrap = 4;
    Transform mainCamTransform;
    
	// Use this for initialization
	void Start () {
        // The camera is cached once, so a camera tagged MainCamera must exist when Start runs.
        mainCamTransform = Camera.main.transform;
	}
	
	// Update is called once per frame
	void Update () {

        Reload();
        if (!GetComponent<WeaponBehavior>().playerObj.GetComponent<FPSRigidBodyWalker>().holdingBreath)
        {
            // (p + f*5 - p).normalized is just the camera's forward direction, so the ray runs
            // straight ahead for up to MaxlengthOfSetupTrap.
            if (Physics.Raycast(mainCamTransform.position, (mainCamTransform.position + mainCamTransform.forward * 5 - mainCamTransform.position).normalized, out hit, MaxlengthOfSetupTrap, rayMask))
            {
                if (Vector3.Distance(hit.point, mainCamTransform.position) > minLengthOfSetupTrap)
                {
                    CrossPlatformInputManager.SetAxisPositive("DropActivator");
                    trap.SetActive(true);
                    // The preview sits half a unit above the hit point, while Plunge spawns the
                    // real object one unit above it.
                    trap.transform.position = hit.point + new Vector3(0, 0.5f, 0);
                    foreach (MeshRenderer mesh in replaceableMeshComponents)
                    {
                        // A new array is built because sharedMaterials returns a copy, and writing
                        // into that copy would not change the renderer.
                        int materialsCount = mesh.sharedMaterials.Length;
                        Material[] localMaterials = new Material[materialsCount];
                        for (int i = 0; i < materialsCount; i++)
                            localMaterials[i] = PlaceableMaterial;
                        mesh.sharedMaterials = localMaterials;
                    }

                    Debug.DrawRay(mainCamTransform.position, (mainCamTransform.position + mainCamTransform.forward * 5 - mainCamTransform.position).normalized * MaxlengthOfSetupTrap, Color.green);
                    if (CrossPlatformInputManager.GetButtonDown("Drop"))
                    {
                        // The axis is lowered on the press even when no bullets are left; the next
                        // Update raises it again while the hit stays valid.
                        CrossPlatformInputManager.SetAxisNegative("DropActivator");
                        if (GetComponent<WeaponBehavior>().bulletsLeft > 0)
                        {

                            Plunge();
                        }
                    }
                }
                else
                {
                    // Too close: the preview is hidden, but its materials keep their last
                    // assignment.
                    trap.SetActive(false);
                    CrossPlatformInputManager.SetAxisNegative("DropActivator");
                }

            }
            else
            {
                // On a miss the preview keeps its last position and visibility; only its materials
                // switch.
                CrossPlatformInputManager.SetAxisNegative("DropActivator");
                Debug.DrawRay(mainCamTransform.position, (mainCamTransform.position + mainCamTransform.forward * 5 - mainCamTransform.position).normalized * MaxlengthOfSetupTrap, Color.red);
                foreach (MeshRenderer mesh in replaceableMeshComponents)
                {
                    int materialsCount = mesh.sharedMaterials.Length;
                    Material[] localMaterials = new Material[materialsCount];
                    for (int i = 0; i < materialsCount; i++)
                        localMaterials[i] = NonPlaceableMaterial;
                    mesh.sharedMaterials = localMaterials;
                }
            }
        }
        else
        {
            // While holding breath no raycast runs, and the preview is marked non-placeable.
            CrossPlatformInputManager.SetAxisNegative("DropActivator");
            Debug.DrawRay(mainCamTransform.position, (mainCamTransform.position + mainCamTransform.forward * 5 - mainCamTransform.position).normalized * MaxlengthOfSetupTrap, Color.red);
            foreach (MeshRenderer mesh in replaceableMeshComponents)
            {
                int materialsCount = mesh.sharedMaterials.Length;
                Material[] localMaterials = new Material[materialsCount];
                for (int i = 0; i < materialsCount; i++)
                    localMaterials[i] = NonPlaceableMaterial;
                mesh.sharedMaterials = localMaterials;
            }
        }
    }

    /// <summary>
    /// Uses the hit stored by this frame's Update raycast, so it must only run after a successful,
    /// far-enough hit.
    /// </summary>
    void Plunge()
    {
        GetComponent<WeaponBehavior>().bulletsLeft--;
        // When the last bullet is used, Reload tries at once to refill from ammo.
        if (GetComponent<WeaponBehavior>().bulletsLeft <= 0)
        {
            GetComponent<WeaponBehavior>().bulletsLeft = 0;
            Reload();
        }
        GameObject newObj;
         newObj = Instantiate(Orignal, hit.point + new Vector3(0, 1, 0), Quaternion.identity);
        if (newObj.GetComponent<AtlasCam>())
        {
            FindObjectOfType<AtlasViewer>().CurrentAtlasCams.Add(newObj.GetComponent<AtlasCam>());
        }
       

    }
    /// <summary>
    /// Called every Update before the raycast, so the magazine tops up whenever bulletsLeft is
    /// below bulletsToReload and ammo holds at least bulletsToReload.
    /// </summary>
    void Reload()
    {
        // Example: bulletsToReload 3, ammo 5, bulletsLeft 0 gives ammo 2 and bulletsLeft 3, and
        // bulletsLeft 2 gives ammo 4. With ammo below 3, no reload happens.
        if(GetComponent<WeaponBehavior>().bulletsLeft < GetComponent<WeaponBehavior>().bulletsToReload && (GetComponent<WeaponBehavior>().ammo - GetComponent<WeaponBehavior>().bulletsToReload >= 0))
        {
            print("Reloaded");
            GetComponent<WeaponBehavior>().ammo -= GetComponent<WeaponBehavior>().bulletsToReload - GetComponent<WeaponBehavior>().bulletsLeft;
            GetComponent<WeaponBehavior>().bulletsLeft = GetComponent<WeaponBehavior>().bulletsToReload;
        }
    }

    /// <summary>
    /// Keeps the axis from staying positive after the tool is disabled.
    /// </summary>
    private void OnDisable()
    {
        CrossPlatformInputManager.SetAxisNegative("DropActivator");
    }
}
