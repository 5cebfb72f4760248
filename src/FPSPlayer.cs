using UnityEngine;
using System.Collections.Generic;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// This FPSPlayer script handles sound fx, bullet time, regenerating health, death, 
/// hunger and thirst systems, crosshair reticle handling and item pickups.
/// </summary>
public class FPSPlayer : MonoBehaviour
{
    private float lastTimeWarning;

    public OnScreenWarning slate;
    /// Current health level of the player
    public float Health = 100;
    /// Maximum possible health level of the player
    public float maximumHitPoints = 200;
    /// Cut off point for when the player can regenerate health
    public float maxRegenHealth = 100;
    /// Time in seconds after the player takes damage that health regeneration will kick in
    public float healthRegenDelay = 7;
    /// Amount in hit points that will be recovered every second
    public float healthRegenRate = 25;
    /// store all of the children of this
    [HideInInspector]
    public GameObject[] children;

    /// hold weapon camera prefab
    [HideInInspector]
    public GameObject weaponCameraObj;
    /// hold weapon_point prefab
    [HideInInspector]
    public GameObject weaponObj;
    /// hold pain fade prefab
    [HideInInspector]
    public GameObject painFadeObj;
    /// hold level load fade in prefab
    public GameObject levelLoadFadeObj;
	public GameObject adManager;
    /// image showing the player's health
	public UnityEngine.UI.Image healthbar;
	[Header("RecoverHealthImage")]
	public int RecoverHealthCount = 0;
	public UnityEngine.UI.Image RecoverHealthImage;
    /// hold hunger gui prefab
    [HideInInspector]
    public GameObject hungerGuiObj;
    [HideInInspector]
    public GameObject hungerGuiObjInstance;
    /// hold thirst gui prefab
    [HideInInspector]
    public GameObject thirstGuiObj;
    [HideInInspector]
    public GameObject thirstGuiObjInstance;
    public GameObject PickUpGuiObj;
    public GameObject PickUpGuiObjGuiObjInstance;
    public GameObject CrosshairGuiObj;
    public GameObject CrosshairGuiObjInstance;
	public GameObject Torch;

    /// is the game currently restarting?
    [HideInInspector]
    public bool restarting;

    /// the audio to play when taking a small amount of damage
    public AudioClip painLittle;
    /// the audio to play when taking a large amount of damage
    public AudioClip painBig;
    /// the audio to play when taking damage underwater
    public AudioClip painDrown;
    /// the audio to play when coming out of water
    public AudioClip gasp;
    /// the audio to play when the player breaths after being out of water for a length of time
    public AudioClip catchBreath;
    /// the audio to play when the player dies
    public AudioClip die;
    /// the audio to play when the player dies underwater
    public AudioClip dieDrown;
    public AudioClip jumpfx;
    /// hold the fx audio to play when player starts bullet time
    public AudioClip enterBulletTimeFx;
    /// hold the fx audio to play when player exits bullet time
    public AudioClip exitBulletTimeFx;
    [HideInInspector]
    private AudioSource[] aSources;

    private Transform mainCamTransform;

    // automatically regenerate?
    public bool regenerateHealth = false;

    private float timeLastDamaged = 0f;

    // should the player use a hunger system?
    public bool usePlayerHunger = false;
    // current hunger level of the player (not like computer game player, one that eats food!)
    [HideInInspector]
    public float hungerPoints = 0;
    /// Maximum possible hungry points
    private float maxHungerPoints = 100;
    /// Time last changed
    private float lastHungerTime;
    /// Amount in seconds between serving player hunger
    public float hungerInterval = 7;
    /// Amount in seconds between serving starve amounts
    public float starveInterval = 3;
    /// Amount of hit points the player will lose when it becomes hungry
    public float starveAmt = -5;
    // stores when player lost hp
    private float lastStarveTime;

    // should the player use a thirst system?
    public bool usePlayerThirst = false;
    /// current thirst level of the player (not like computer game player, one that drinks water!)
    [HideInInspector]
    public float thirstPoints = 0;
    /// Maximum possible thirsty points
    private float maxThirstPoints = 100;
    /// Time last changed
    private float lastThirstTime;
    /// Amount in seconds between serving player thirst
    public float thirstInterval = 7;
    /// Amount in seconds between serving thirstdam amounts
    public float thirstDamInterval = 3;
    /// Amount of hit points the player will lose when it becomes thirsty
	public float thirstDamAmt = -5;
	public int adtryCount = 0;
    // stores when player lost hp
    private float lastThirstDamTime;

    /// is the player currently in bullet time?
    [HideInInspector]
    public bool bulletTimeActive = false;

    private float gotHitTimer = -1f;

    //store zoom elapsed info
    private float zoomStopTime;
    // is the player zoomed in?
    public bool zoomed = false;
    // store zoom timings so that toggled mode can be detected correctly
    private bool zoomStartState = false;
    private float zoomStart = -2;
    private float zoomEnd;
    private bool zoomEndState = false;
    private float zoomDelay = 0.4f;
    private bool zoomBtnState = true;

    /// player should have crosshair?
    public bool crosshairEnabled = true;
    private bool crosshairVisibleState = true;
    /// texture to hold the aiming reticle
    public Texture2D aimingReticle;
    /// texture to hold the pickup reticle sprite
    public Texture2D pickupReticle;
    /// texture to hold the reticle if player has no free weapon slot
    public Texture2D swapReticle;
    /// texture to hold no pickup at this time reticle
    public Texture2D noPickupReticle;
    /// false while the use button is pressed
    private bool pickUpBtnState = true;
    public bool useSwapReticle = true;
    private Texture2D pickupTex;
    private Color pickupReticleColor = Color.white;
    private Color reticleColor = Color.white;
    private bool crosshairTextureState;

    /// the layers that are PickUpItems
    public LayerMask rayMask;

    /// the color the player's view should turn when they take damage
    public Color PainColor = new Color(0.75f, 0, 0, 0.5f);
    /// How much player vision should be kicked when taking damage
    public float painScreenKickAmt = 0.016f;
    /// speed to play at in bullet time
    public float bulletTimeSpeed = 0.35f;

    #region alwaysTrueUserVars

    public bool useAxisInput = false;
    public KeyCode moveForward;
    public KeyCode moveBack;
    public KeyCode strafeLeft;
    public KeyCode strafeRight;

    public KeyCode jump;
    public KeyCode crouch;
    public KeyCode sprint;

    public KeyCode fire;
    public KeyCode zoom;
    public KeyCode reload;
    public KeyCode fireMode;

    public KeyCode holsterWeapon;
    public KeyCode selectNextWeapon;
    public KeyCode selectPreviousWeapon = KeyCode.None;
    public KeyCode selectWeapon1;
    public KeyCode selectWeapon2;
    public KeyCode selectWeapon3;
    public KeyCode selectWeapon4;
    public KeyCode selectWeapon5;
    public KeyCode selectWeapon6;
    public KeyCode selectWeapon7;
    public KeyCode selectWeapon8;
    public KeyCode selectWeapon9;
    public KeyCode selectWeapon10;

    public KeyCode dropWeapon;
    public KeyCode use;
    public KeyCode moveObject;
    public KeyCode throwObject;
    public KeyCode enterBulletTime;

    public KeyCode showHelp;
    #endregion

    void Start()
    {
        mainCamTransform = Camera.main.transform;

        // Resets any slowdown or pause left over from the previous scene's bullet time or death.
        Time.timeScale = 1;

        // ignore some layers
        Physics.IgnoreLayerCollision(11, 12);
        // Layer numbers must match the project's layer setup. Player-layer pairs are listed with
        // their meaning.
        Physics.IgnoreLayerCollision(12, 12);
        Physics.IgnoreLayerCollision(11, 9); // idlers to water
        Physics.IgnoreLayerCollision(9, 13); // idlers to particles
        Physics.IgnoreLayerCollision(8, 2); // player to raycast
        Physics.IgnoreLayerCollision(8, 13); // player to particles
        Physics.IgnoreLayerCollision(8, 12); // player to weapon
        Physics.IgnoreLayerCollision(8, 11); // player to bullet
        Physics.IgnoreLayerCollision(8, 10); // player to debris
        Physics.IgnoreLayerCollision(8, 9); // player to water

        // instantiate and fade in
        GameObject fadeIn = (GameObject)Instantiate(levelLoadFadeObj);
        fadeIn.GetComponent<LevelLoadFade>().FadeAndLoadLevel(Color.black, 2, true);

        // instanciate crosshair
        CrosshairGuiObjInstance = (GameObject)Instantiate(CrosshairGuiObj, new Vector3(0.5f, 0.5f, 0), transform.rotation);
        CrosshairGuiObjInstance.GetComponent<GUITexture>().texture = aimingReticle;
        pickupReticleColor.a = 0.5f;
        if (crosshairEnabled)
        {
            reticleColor.a = 0.25f;
        }
        else
        {
            reticleColor.a = 0f;
            CrosshairGuiObjInstance.GetComponent<GUITexture>().color = reticleColor;
			// The lookup by the "adManager" tag happens only on this branch, and Die depends on
			// the field being set.
			this.adManager = GameObject.FindWithTag ("adManager");
        }

        if (usePlayerHunger)
        {
            hungerGuiObjInstance = (GameObject)Instantiate(hungerGuiObj, Vector3.zero, transform.rotation);
            HungerText hungerText = hungerGuiObjInstance.GetComponent<HungerText>();
            HungerText[] hungerText2 = hungerGuiObjInstance.GetComponentsInChildren<HungerText>();
            hungerText.hungerGui = hungerPoints;
            // Requires at least two HungerText in the instantiated hunger GUI.
            hungerText2[1].hungerGui = hungerPoints;
        }
        if (usePlayerThirst)
        {
            thirstGuiObjInstance = (GameObject)Instantiate(thirstGuiObj, Vector3.zero, transform.rotation);
            ThirstText thirstText = thirstGuiObjInstance.GetComponent<ThirstText>();
            ThirstText[] thirstText2 = thirstGuiObjInstance.GetComponentsInChildren<ThirstText>();
            thirstText.thirstGui = thirstPoints;
            // Requires at least two ThirstText in the instantiated thirst GUI.
            thirstText2[1].thirstGui = thirstPoints;
        }

    }

	void Update()
	{
		if (CrossPlatformInputManager.GetButtonDown ("Torch")) {
			Torch.SetActive (!Torch.activeSelf);
		}
        healthbar.fillAmount = Health/maximumHitPoints;
        // The hint is limited to health strictly between 1 and 25, to fewer than 2 recoveries and
        // to fewer than 2 ad tries. Outside that band it is always hidden.
        if (Health > 1 && Health < 25 && RecoverHealthCount < 2 && adtryCount < 2)
        {
            // The recovery hint shows only when no AIController exists, it has no target, it
            // targets something else, or it targets this player while not in the Attack state.
            // FindObjectOfType returns the first one found, so with several AIControllers only
            // that one is checked.
            if (FindObjectOfType<AIController>() == false || (FindObjectOfType<AIController>() && FindObjectOfType<AIController>().target == null) ||
                (FindObjectOfType<AIController>() && FindObjectOfType<AIController>().target != null && FindObjectOfType<AIController>().target != transform) ||
                (FindObjectOfType<AIController>() && FindObjectOfType<AIController>().target != null
                && FindObjectOfType<AIController>().target == transform && FindObjectOfType<AIController>().currentState != AIMotor.AIStates.Attack))
            {
                
                    RecoverHealthImage.enabled = true;
                
                
            }
            else
            {
                RecoverHealthImage.enabled = false;
               
                
            }

        }
        else
        {
            RecoverHealthImage.enabled = false;
           
           
        }
        Ironsights ironscript = GetComponent<Ironsights>();

        // aSources[0] is the fx source for bullet time sounds. The player needs at least one
        // AudioSource.
        AudioSource[] aSources = GetComponents<AudioSource>();
        AudioSource aSource = aSources[0];

        // check for bullet time press
        if (Input.GetKeyDown(enterBulletTime))
        {
            if (!bulletTimeActive)
            {
                aSource.clip = enterBulletTimeFx;
                aSource.PlayOneShot(aSource.clip, 1f);
                bulletTimeActive = true;
            }
            else
            {
                aSource.clip = exitBulletTimeFx;
                aSource.PlayOneShot(aSource.clip, 1f);
                bulletTimeActive = false;
            }
        }

        // Ties the fx pitch to game speed so sounds drop in pitch during bullet time.
        aSource.pitch = Time.timeScale;
        // bullet time work
        if (Time.timeScale > 0)
        {
            if (bulletTimeActive)
            {
                // Eases toward bulletTimeSpeed at 3 units per second of scaled delta time, so the
                // transition also slows as time slows.
                Time.timeScale = Mathf.MoveTowards(Time.timeScale, bulletTimeSpeed, Time.deltaTime * 3);
            }
            else
            {
                // Once timeScale is within 0.05 of 1, it snaps to exactly 1 so the approach ends
                // rather than creeping.
                if (1 - Mathf.Abs(Time.timeScale) > 0.05f)
                {
                    Time.timeScale = Mathf.MoveTowards(Time.timeScale, 1, Time.deltaTime * 3);
                }
                else
                {
                    Time.timeScale = 1;
                }
            }
        }

        // choose zoom type
        switch (ironscript.zoomMode)
        {
            case Ironsights.zoomType.both:
                zoomDelay = 0.4f;
                break;
            case Ironsights.zoomType.hold:
                // Zero delay means releasing always unzooms, so zoom lasts only while the key is
                // held.
                zoomDelay = 0;
                break;
            case Ironsights.zoomType.toggle:
                // 999 seconds acts as "never", which makes every press a toggle.
                zoomDelay = 999;
                break;
        }

        if (regenerateHealth && Health < maxRegenHealth)
        {
            // Regeneration starts healthRegenDelay seconds after the last damage and stops at
            // maxRegenHealth. A single frame can overshoot that cap by up to healthRegenRate *
            // deltaTime.
            if (timeLastDamaged + healthRegenDelay < Time.time)
            {
                HealPlayer(healthRegenRate * Time.deltaTime);
            }
        }

        if (usePlayerHunger)
        {
            if (lastHungerTime + hungerInterval < Time.time)
            {
                UpdateHunger(1);
            }

            // Starvation damage applies only while hunger sits exactly at maxHungerPoints.
            // UpdateHunger clamps to that value, so it does reach it.
            if (hungerPoints == maxHungerPoints)
            {
                // Damage repeats every starveInterval seconds. starveAmt is negative, so
                // HealPlayer subtracts it.
                if (lastStarveTime + starveInterval < Time.time)
                {
                    if (Health > 0)
                    {
                        HealPlayer(starveAmt);

                        GameObject painFade = (GameObject)Instantiate(painFadeObj);
                        painFade.GetComponent<PainFade>().FadeIn(PainColor, 0.75f);

                        // HealPlayer has no death check of its own, so death from starving is
                        // detected here.
                        if (Health < 1)
                        {
                            Die();
                        }

                        // Starving counts as damage, so it also postpones health regeneration.
                        timeLastDamaged = Time.time;
                        lastStarveTime = Time.time;
                    }
                }
            }
        }

        if (usePlayerThirst)
        {
            if (lastThirstTime + thirstInterval < Time.time)
            {
                UpdateThirst(1);
            }

            // Same scheme as hunger: thirst damage every thirstDamInterval seconds once thirst is
            // clamped at its maximum.
            if (thirstPoints == maxThirstPoints)
            {
                if (lastThirstDamTime + thirstDamInterval < Time.time)
                {
                    if (Health > 0)
                    {
                        HealPlayer(thirstDamAmt);

                        GameObject painFade = (GameObject)Instantiate(painFadeObj);
                        painFade.GetComponent<PainFade>().FadeIn(PainColor, 0.75f);

                        if (Health < 1)
                        {
                            Die();
                        }

                        timeLastDamaged = Time.time;
                        lastThirstDamTime = Time.time;
                    }
                }
            }
        }

    }


    /// <summary>
    /// This function checks player input for zooming and shows crosshair crosshair. Also if the player's sights are in range of
    /// a weapon pickup, it enables the weapon pickup crosshair if that function is enable.
    /// </summary>
    void FixedUpdate()
    {
				Debug.DrawRay (transform.position, Vector3.up * 100, Color.cyan);
        Ironsights ironscript = GetComponent<Ironsights>();
        FPSRigidBodyWalker motor = GetComponent<FPSRigidBodyWalker>();
        PlayerWeapons playerWeapons = weaponObj.GetComponent<PlayerWeapons>();
        // The current weapon's behaviour drives zoom, crosshair and pickup handling below.
        WeaponBehavior currentWeaponBehavior = playerWeapons.weaponOrder[playerWeapons.currentWeapon].GetComponent<WeaponBehavior>();

        // handle zoom
        if (Input.GetKey(zoom) && currentWeaponBehavior.canZoom && !motor.hideWeapon)
        {
            if (!zoomStartState)
            {
                zoomStart = Time.time;
                zoomStartState = true;
                zoomEndState = false;

                // catch toggle mode
                if (zoomEnd - zoomStart < zoomDelay * Time.timeScale)
                {
                    if (!zoomed)
                    {
                        zoomed = true;
                    }
                    else
                    {
                        zoomed = false;
                    }
                }
            }
        }
        else
        {
            if (!zoomEndState)
            {
                zoomEnd = Time.time;
                zoomEndState = true;
                zoomStartState = false;

                // Releasing after holding longer than zoomDelay ends the zoom, which gives hold
                // behaviour. In toggle mode 999 is never exceeded, so release never unzooms.
                if (zoomEnd - zoomStart > zoomDelay * Time.timeScale)
                {
                    zoomed = false;
                }
            }
        }

        if (zoomed)
        {
            zoomBtnState = false;
        }
        else
        {
            if (!zoomBtnState)
            {
                zoomStopTime = Time.time;
                zoomBtnState = true;
            }
        }


        if (ironscript.reloading || zoomed)
        {
            if ((currentWeaponBehavior.meleeSwingDelay == 0 && !currentWeaponBehavior.unarmed)
                 && crosshairVisibleState)
            {
                CrosshairGuiObjInstance.GetComponent<GUITexture>().enabled = false;
                crosshairVisibleState = false;
            }
        }
        else
        {
            // While a partial reload is still in progress, the crosshair stays hidden.
            if (currentWeaponBehavior.bulletsPerClip != currentWeaponBehavior.bulletsToReload && currentWeaponBehavior.reloadLastStartTime + currentWeaponBehavior.reloadLastTime < Time.time ||
                currentWeaponBehavior.bulletsPerClip == currentWeaponBehavior.bulletsToReload)
            {
                // Waits 0.2 seconds after zoom ends before showing the crosshair again.
                if (!crosshairVisibleState && zoomStopTime + 0.2f < Time.time)
                {
                    CrosshairGuiObjInstance.GetComponent<GUITexture>().enabled = true;
                    crosshairVisibleState = true;
                }
            }
        }

        // check for crosshair enabled
        if (crosshairEnabled && Health > 0)
        {
            // check for sight on need
            if (currentWeaponBehavior.showAimingCrosshair)
            {
                reticleColor.a = 0.25f;
                CrosshairGuiObjInstance.GetComponent<GUITexture>().color = reticleColor;
            }
            else
            {
                reticleColor.a = 0;
                CrosshairGuiObjInstance.GetComponent<GUITexture>().color = reticleColor;
            }
        }
        else
        {
            reticleColor.a = 0;
            CrosshairGuiObjInstance.GetComponent<GUITexture>().color = reticleColor;
        }

        // ignore ray look if player is reloading or swapping weapons
        if (!ironscript.reloading && !currentWeaponBehavior.lastReload && !playerWeapons.switching)
        {
            // ignore ray look if player is sprinting
            if (!motor.canRun || motor.inputY == 0)
            {
                // change crosshair with a slight delay after player has stopped sprinting so raycast will have less chance of failing do to moving sights
                if (motor.sprintStopTime + 0.4f < Time.time)
                {
                    // check for something in front of player
                    RaycastHit hit;
                    // The direction reduces to the camera's forward vector. Range grows with
                    // playerHeightMod.
                    if (Physics.Raycast(mainCamTransform.position, (mainCamTransform.position + mainCamTransform.forward * (5 + motor.playerHeightMod * 0.25f) - mainCamTransform.position).normalized, out hit, 7.1f + motor.playerHeightMod, rayMask))
                    {
                        Debug.DrawRay(mainCamTransform.position, (mainCamTransform.position + mainCamTransform.forward * (5 + motor.playerHeightMod * 0.25f) - mainCamTransform.position).normalized, Color.red);
                        // check for collision on usable
                        if (hit.collider.gameObject.tag == "Usable" && !hit.collider.gameObject.GetComponent<Trap>() && !hit.collider.gameObject.GetComponent<Flesh>())
                        {
                            CrossPlatformInputManager.SetAxisPositive("useActivator");
                            CrossPlatformInputManager.SetAxisPositive("useFocus");

                            // pickUpBtnState is set false at the end of a fixed step in which
                            // "use" registered a press, so the next step skips pickup handling.
                            if (pickUpBtnState)
                            {
                                // check for user input the item
									if (CrossPlatformInputManager.GetButtonDown("use"))
                                {
                                    CrossPlatformInputManager.SetAxisNegative("useActivator");
                                    CrossPlatformInputManager.SetAxisNegative("useFocus");
                                    CrossPlatformInputManager.SetAxisPositive("NextInstruction");

									if ((bool)hit.collider.gameObject.GetComponent<HealthPickup>()) {
										HealthPickup currentPickup = hit.collider.gameObject.GetComponent<HealthPickup> ();

										// Health pickups are refused at 99 health or more, with a
										// warning. The early return also skips the button-state
										// update at the end of this method.
										if (Health < 99) {
										} else {
											OnScreenWarningObj alert1 = new OnScreenWarningObj ("Health is\n already Full", true, 1);
											slate.WarnUser (alert1);
											return;
										}
									} else if ((bool)hit.collider.gameObject.GetComponent<AmmoPickup> ()) {
										AmmoPickup weaponPickup = hit.collider.gameObject.GetComponent<AmmoPickup> ();
										WeaponBehavior pickupBehavior = playerWeapons.weaponOrder [hit.collider.gameObject.GetComponent<AmmoPickup> ().weaponNumber].GetComponent<WeaponBehavior> ();
										// Ammo pickups go ahead only if the total would stay
										// strictly under maxAmmo. Exactly reaching maxAmmo is
										// refused.
										if (pickupBehavior.ammo + weaponPickup.ammoToAdd < pickupBehavior.maxAmmo) {
										} else {
											OnScreenWarningObj alert1 = new OnScreenWarningObj ("Already picked maximum\n bullets for this gun", true, 1);
											slate.WarnUser (alert1);
											return;
										}

									}
									// SendMessageUpwards lets components on parent objects handle
									// the pickup. DontRequireReceiver avoids errors when none do.
									hit.collider.SendMessageUpwards ("PickUpItem", SendMessageOptions.DontRequireReceiver);
									hit.collider.SendMessageUpwards ("ActivateObject", SendMessageOptions.DontRequireReceiver);
                                    pickUpBtnState = false;
                                    motor.cancelSprint = true;
                                }

                                if (pickUpBtnState)
                                {
                                    // check for weapon pickup object and use correct reticle for player weapon situation
                                    if ((bool)hit.collider.gameObject.GetComponent<WeaponPickup>())
                                    {
                                        WeaponBehavior pickupBehavior = playerWeapons.weaponOrder[hit.collider.gameObject.
                                                                            GetComponent<WeaponPickup>().weaponNumber].GetComponent<WeaponBehavior>();
                                        WeaponPickup weaponPickup = hit.collider.gameObject.GetComponent<WeaponPickup>();

                                        if (playerWeapons.totalWeapons == playerWeapons.maxWeapons && pickupBehavior.addsToTotalWeaps)
                                        {
                                            // check if player can drop a weapon if they pickup a new one
                                            if (!pickupBehavior.haveWeapon && !pickupBehavior.dropWillDupe)
                                            {
                                                // if player cannot drop, use swap reticle if user wants it
                                                if (!useSwapReticle)
                                                {
                                                    if (weaponPickup.weaponPickupReticle)
                                                    {
                                                        pickupTex = weaponPickup.weaponPickupReticle;
                                                    }
                                                    else
                                                    {
                                                        pickupTex = pickupReticle;
                                                    }
                                                }
                                                else
                                                {
                                                    pickupTex = swapReticle;
                                                }
                                            }
                                            else
                                            {
                                                // if player cannot pickup the weapon. Use no pickup reticle
                                                if (!weaponPickup.removeOnUse)
                                                {
                                                    pickupTex = noPickupReticle;
                                                }
                                                else
                                                {
                                                    // if player can pickup weapon
                                                    if (weaponPickup.weaponPickupReticle)
                                                    {
                                                        pickupTex = weaponPickup.weaponPickupReticle;
                                                    }
                                                    else
                                                    {
                                                        pickupTex = pickupReticle;
                                                    }
                                                }
                                            }
                                        }
                                        // if player can pickup weapon
                                        else if (!pickupBehavior.haveWeapon && !pickupBehavior.dropWillDupe ||
                                                weaponPickup.removeOnUse)
                                        {
                                            if (weaponPickup.weaponPickupReticle)
                                            {
                                                pickupTex = weaponPickup.weaponPickupReticle;
                                            }
                                            else
                                            {
                                                pickupTex = pickupReticle;
                                            }
                                        }
                                        else
                                        {
                                            // if player cannot pickup the weapon. Use no pickup reticle
                                            pickupTex = noPickupReticle;
                                        }
                                        UpdateReticle(false);
                                    }
                                // check for health pickup object
                                else if ((bool)hit.collider.gameObject.GetComponent<HealthPickup>())
                                    {
                                        HealthPickup healthPickup = hit.collider.gameObject.GetComponent<HealthPickup>();
                                    }
                                // check for ammo pickup object
                                else if ((bool)hit.collider.gameObject.GetComponent<AmmoPickup>())
                                    {
                                        AmmoPickup ammoPickup = hit.collider.gameObject.GetComponent<AmmoPickup>();
                                        WeaponBehavior pickupBehavior = playerWeapons.weaponOrder[hit.collider.gameObject.
                                                                            GetComponent<AmmoPickup>().weaponNumber].GetComponent<WeaponBehavior>();
                                    }
                                }
                            }
                        }
                        else if (hit.collider.CompareTag("water") &&
                                Vector3.Distance(hit.point, gameObject.transform.position) < 1.0 &&
                                    Time.time > lastTimeWarning + 2)
                        {
                                OnScreenWarningObj textWarningWater = new OnScreenWarningObj(
                               "You can not go into water.", true, 1);

                                textWarningWater.id = "watertext";
                                lastTimeWarning = Time.time;
                                slate.WarnUser(textWarningWater);

                        }
                        else if ((bool)hit.collider.gameObject.GetComponent<Trap>() && hit.collider.gameObject.GetComponent<Trap>().Mystate.Equals(Trap.TrapState.Open) == true)
                        {
                            CrossPlatformInputManager.SetAxisPositive("useActivator");
                            CrossPlatformInputManager.SetAxisPositive("useFocus");

                            // check for user input the item
                            if (CrossPlatformInputManager.GetButtonDown("use"))
                            {

                                CrossPlatformInputManager.SetAxisNegative("useActivator");
                                CrossPlatformInputManager.SetAxisNegative("useFocus");
                                CrossPlatformInputManager.SetAxisPositive("NextInstruction");
                                // A trap must also carry an AmmoPickup whose weaponObj has a
                                // WeaponBehavior. Traps are counted as ammo for that weapon.
                                if (hit.collider.gameObject.GetComponent<AmmoPickup>().weaponObj.GetComponent<WeaponBehavior>().ammo + hit.collider.gameObject.GetComponent<AmmoPickup>().ammoToAdd < hit.collider.gameObject.GetComponent<AmmoPickup>().weaponObj.GetComponent<WeaponBehavior>().maxAmmo)
                                {
                                }
                                else
                                {
                                    OnScreenWarningObj alert1 = new OnScreenWarningObj("Already picked maximum\n traps", true, 1);
                                    slate.WarnUser(alert1);
                                    return;
                                }
                                hit.collider.SendMessageUpwards("PickUpItem", SendMessageOptions.DontRequireReceiver);
                                hit.collider.SendMessageUpwards("ActivateObject", SendMessageOptions.DontRequireReceiver);
                                pickUpBtnState = false;
                                motor.cancelSprint = true;
                            }

                        }
                        else if ((bool)hit.collider.gameObject.GetComponent<Flesh>() && !hit.collider.gameObject.GetComponent<Flesh>().Useless)
                        {
                            CrossPlatformInputManager.SetAxisPositive("useActivator");
                            CrossPlatformInputManager.SetAxisPositive("useFocus");

                            // check for user input the item
                            if (CrossPlatformInputManager.GetButtonDown("use"))
                            {

                                CrossPlatformInputManager.SetAxisNegative("useActivator");
                                CrossPlatformInputManager.SetAxisNegative("useFocus");
                                CrossPlatformInputManager.SetAxisPositive("NextInstruction");
                                // Meat uses the same AmmoPickup ammo-cap check as traps.
                                if (hit.collider.gameObject.GetComponent<AmmoPickup>().weaponObj.GetComponent<WeaponBehavior>().ammo + hit.collider.gameObject.GetComponent<AmmoPickup>().ammoToAdd < hit.collider.gameObject.GetComponent<AmmoPickup>().weaponObj.GetComponent<WeaponBehavior>().maxAmmo)
                                {
                                }
                                else
                                {
                                    OnScreenWarningObj alert1 = new OnScreenWarningObj("Already picked maximum \nmeat", true, 1);
                                    slate.WarnUser(alert1);
                                    return;
                                }
                                hit.collider.SendMessageUpwards("PickUpItem", SendMessageOptions.DontRequireReceiver);
                                hit.collider.SendMessageUpwards("ActivateObject", SendMessageOptions.DontRequireReceiver);
                                pickUpBtnState = false;
                                motor.cancelSprint = true;
                            }
                        }
                        else if ((bool)hit.collider.gameObject.GetComponent<AtlasCam>())
                        {
                            CrossPlatformInputManager.SetAxisPositive("useActivator");
                            CrossPlatformInputManager.SetAxisPositive("useFocus");

                            // check for user input the item
							if (CrossPlatformInputManager.GetButtonDown("use")) 
                            {

                                CrossPlatformInputManager.SetAxisNegative("useActivator");
                                CrossPlatformInputManager.SetAxisNegative("useFocus");
                                CrossPlatformInputManager.SetAxisPositive("NextInstruction");
                                // Cameras use the same AmmoPickup ammo-cap check.
                                if (hit.collider.gameObject.GetComponent<AmmoPickup>().weaponObj.GetComponent<WeaponBehavior>().ammo + hit.collider.gameObject.GetComponent<AmmoPickup>().ammoToAdd < hit.collider.gameObject.GetComponent<AmmoPickup>().weaponObj.GetComponent<WeaponBehavior>().maxAmmo)
                                {
                                }
                                else
                                {
                                    OnScreenWarningObj alert1 = new OnScreenWarningObj("Already picked maximum\n Cams", true, 1);
                                    slate.WarnUser(alert1);
                                    return;
                                }
                                if ((bool)hit.collider.gameObject.GetComponent<AtlasCam>())
                                {
                                    // A picked-up camera is removed from the viewer's current list
                                    // before the pickup messages are sent.
                                    if ((bool)FindObjectOfType<AtlasViewer>())
                                    {
                                        if (FindObjectOfType<AtlasViewer>().CurrentAtlasCams.Contains(hit.collider.gameObject.GetComponent<AtlasCam>()))
                                        {
                                            FindObjectOfType<AtlasViewer>().CurrentAtlasCams.Remove(hit.collider.gameObject.GetComponent<AtlasCam>());
                                        }
                                    }
                                }
                                hit.collider.SendMessageUpwards("PickUpItem", SendMessageOptions.DontRequireReceiver);
                                hit.collider.SendMessageUpwards("ActivateObject", SendMessageOptions.DontRequireReceiver);
                                pickUpBtnState = false;
                                motor.cancelSprint = true;
                            }
                        }
                        else
                        {
                            // check for if player can pickup
                            if (crosshairTextureState)
                            {
                                UpdateReticle(true);
                            }

                        }
                        
                    }
                    else
                    {
                        CrossPlatformInputManager.SetAxisNegative("useActivator");
                        CrossPlatformInputManager.SetAxisNegative("useFocus");
                        // check for if player can pickup
                        if (crosshairTextureState)
                        {
                            UpdateReticle(true);
                        }
                      


                    }
                }
                else
                {
                    if (crosshairTextureState)
                    {
                        UpdateReticle(true);
                    }
                }
            }
            else
            {
                if (crosshairTextureState)
                {
                    UpdateReticle(true);
                }
            }
        }
        else
        {
            if (crosshairTextureState)
            {
                UpdateReticle(true);
            }
            
        }

        // Runs every fixed step, so the pickup lock lasts only until the next step without a new
        // "use" press.
        if (CrossPlatformInputManager.GetButtonDown("use"))
        {
            pickUpBtnState = false;
        }
        else
        {
            pickUpBtnState = true;
        }
    }

    /// <summary>
    /// This function updates the crosshair gui texture
    /// </summary>
    void UpdateReticle(bool reticleType)
    {
        // if false update reticle to pickupreticle.
        if (!reticleType)
        {
            CrosshairGuiObjInstance.GetComponent<GUITexture>().texture = pickupTex;
            CrosshairGuiObjInstance.GetComponent<GUITexture>().color = pickupReticleColor;
            crosshairTextureState = true;
        }
        else
        {
            CrosshairGuiObjInstance.GetComponent<GUITexture>().texture = aimingReticle;
            CrosshairGuiObjInstance.GetComponent<GUITexture>().color = reticleColor;
            crosshairTextureState = false;
        }
    }


    /// <summary>
    /// Heal player up to their maximum health
    /// </summary> 
    public void HealPlayer(float healAmt)
    {
        // Dead players (health under 1) are never healed. This also stops a negative "heal" from
        // being applied again after death.
        if (Health < 1)
        {
            return;
        }
        // Caps health at maximumHitPoints. There is no lower clamp, so negative amounts can push
        // health below zero.
        if (Health + healAmt > maximumHitPoints)
        {
            Health = maximumHitPoints;
        }
        else
        {
            Health = Health + healAmt;
        }

		if (Health <= 25) {
		} else if (Health <= 40) {
		}

    }

    /// <summary>
    /// Update player's hunger gui level
    /// </summary> 
    public void UpdateHunger(float hungerAmt)
    {
        // Hunger stops advancing once the player is dead.
        if (Health < 1)
        {
            return;
        }
        HungerText hungerText = hungerGuiObjInstance.GetComponent<HungerText>();
        HungerText[] hungerText2 = hungerGuiObjInstance.GetComponentsInChildren<HungerText>();

        // Hunger is clamped at maxHungerPoints so the starvation equality check in Update can
        // match.
        if (hungerPoints + hungerAmt > maxHungerPoints)
        {
            hungerPoints = maxHungerPoints;
        }
        else
        {
            hungerPoints = hungerPoints + hungerAmt;
        }

        hungerText.hungerGui = Mathf.Round((hungerPoints));

        // update second text as well
        hungerText2[1].hungerGui = Mathf.Round((hungerPoints));

        // change hunger color
        if (hungerPoints <= 65)
        {
            hungerText.GetComponent<GUIText>().material.color = hungerText.textColor;
        }
        else if (hungerPoints <= 85)
        {
            hungerText.GetComponent<GUIText>().material.color = Color.yellow;
        }
        else
        {
            hungerText.GetComponent<GUIText>().material.color = Color.red;
        }

        // Restarts the interval, so hunger rises by one point per hungerInterval seconds.
        lastHungerTime = Time.time;
    }

    /// <summary>
    /// Update player's thirst gui level
    /// </summary> 
    public void UpdateThirst(float thirstAmt)
    {
        // Thirst stops advancing once the player is dead.
        if (Health < 1)
        {
            return;
        }

        ThirstText thirstText = thirstGuiObjInstance.GetComponent<ThirstText>();
        ThirstText[] thirstText2 = thirstGuiObjInstance.GetComponentsInChildren<ThirstText>();

        if (thirstPoints + thirstAmt > maxThirstPoints)
        {
            thirstPoints = maxThirstPoints;
        }
        else
        {
            thirstPoints = thirstPoints + thirstAmt;
        }

        thirstText.thirstGui = Mathf.Round((thirstPoints));

        // update second text as well
        thirstText2[1].thirstGui = Mathf.Round((thirstPoints));

        // change thirst color
        if (thirstPoints <= 65)
        {
            thirstText.GetComponent<GUIText>().material.color = thirstText.textColor;
        }
        else if (thirstPoints <= 85)
        {
            thirstText.GetComponent<GUIText>().material.color = Color.yellow;
        }
        else
        {
            thirstText.GetComponent<GUIText>().material.color = Color.red;
        }

        lastThirstTime = Time.time;
    }

    // Damages the user
    public void ApplyDamage(float damage)
    {
        FPSRigidBodyWalker motor = GetComponent<FPSRigidBodyWalker>();

        // Further hits after death are ignored, so Die runs only once per death.
        if (Health < 1)
        {
            return;
        }

        timeLastDamaged = Time.time;

        Health = Health - damage;

        // add fade effect
        GameObject painFade = (GameObject)Instantiate(painFadeObj);
        painFade.GetComponent<PainFade>().FadeIn(PainColor, 0.75f);

        if (!motor.holdingBreath)
        {
            // gotHitTimer spaces pain sounds 0.5 to 0.75 seconds apart, so rapid hits do not stack
            // audio.
            if (Time.time > gotHitTimer && painBig && painLittle)
            {
                // if health is close to 25 or given damage is big, play the big player hurt wav
                if (Health < 40 || damage > 30)
                {
                    AudioSource.PlayClipAtPoint(painBig, mainCamTransform.position);
                    gotHitTimer = Time.time + Random.Range(0.5f, 0.75f);
                }
                else
                {
                    AudioSource.PlayClipAtPoint(painLittle, mainCamTransform.position);
                    gotHitTimer = Time.time + Random.Range(0.5f, 0.75f);
                }
            }
        }
        else
        {
            // if the player is holding breath, play a drowning sound
            if (Time.time > gotHitTimer && painDrown)
            {
                AudioSource.PlayClipAtPoint(painDrown, mainCamTransform.position);
                gotHitTimer = Time.time + Random.Range(0.5f, 0.75f);
            }
        }

        // Random.Range with int bounds given high-to-low still returns a value between them.
        // Values with magnitude under 50 are pushed out to plus or minus 50, so the kick is never
        // tiny. A 0 roll is left as is and gives no kick on that axis.
        int yRot = Random.Range(100, -100);
        if (yRot < 50 && yRot > 0)
        {
            yRot = 50;
        }
        if (yRot < 0 && yRot > -50)
        {
            yRot = -50;
        }
        int xRot = Random.Range(100, -100);
        if (xRot < 50 && xRot > 0)
        {
            xRot = 50;
        }
        if (xRot < 0 && xRot > -50)
        {
            xRot = -50;
        }
        Quaternion kickRot = Quaternion.Euler(mainCamTransform.localRotation.eulerAngles - new Vector3(xRot, yRot, 0));

        float kickTime;
        if (zoomed)
        {
            // Example: damage 10 with painScreenKickAmt 0.016 gives 10 / 0.16 = 62.5, or about
            // 20.8 when zoomed. The clamp below caps both at 0.15, so small kick amounts saturate
            // almost at once.
            kickTime = (float)damage / (painScreenKickAmt * 10) / 3;

        }
        else
        {
            kickTime = (float)damage / (painScreenKickAmt * 10);
        }
        // Used as the Slerp fraction, so the camera turns at most 15% of the way toward the kick
        // rotation per hit.
        kickTime = Mathf.Clamp(kickTime, 0, 0.15f);

        mainCamTransform.localRotation = Quaternion.Slerp(mainCamTransform.localRotation, kickRot, kickTime);

        if (Health < 1)
        {
            Die();
        }
    }

    // Kills the user
    void Die()
    {
        FPSRigidBodyWalker motor = GetComponent<FPSRigidBodyWalker>();
        // Clearing bullet time lets Update bring timeScale back toward 1 during the death fade.
        bulletTimeActive = false;

        if (!motor.drowning)
        {
            AudioSource.PlayClipAtPoint(die, mainCamTransform.position);
        }
        else
        {
            AudioSource.PlayClipAtPoint(dieDrown, mainCamTransform.position);
        }

        // stop player from moving
        motor.inputX = 0;
        motor.inputY = 0;
        motor.cancelSprint = true;

		// fade out
		GameObject fadeOut = (GameObject)Instantiate(levelLoadFadeObj);
		fadeOut.GetComponent<LevelLoadFade>().FadeAndLoadLevel(Color.black, 2, false);
		// Needs a UIManager in the scene. FindObjectOfType returns null when none exists.
		FindObjectOfType<UIManager>().FailtheGame();
		// adManager is only looked up in Start when the crosshair is disabled. Otherwise it must
		// be assigned in the inspector before death.
		this.adManager.GetComponent<adManager>().ShowInterstitial();
    }
}
