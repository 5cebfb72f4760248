/*
 * Drives a single-shot flare gun from the cross-platform "fire" and "reload" buttons, and ignores
 * both while any animation on the object is playing. The ammo counts live on a WeaponBehavior
 * component on the same object. A shot spends one round from bulletsLeft, and a reload moves one
 * spare from ammo into the chamber only when it is empty. Each shot also plays a sound and spawns
 * a physics flare and muzzle effect. It then dispatches a loud hearable sound whose source is the
 * FPSPlayer.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class flaregun : MonoBehaviour {

	public Rigidbody flareBullet;
	
	public Transform barrelEnd;
	
	public GameObject muzzleParticles;
	
	
	public AudioClip flareShotSound;
	public AudioClip noAmmoSound;
	public AudioClip reloadSound;
	
	
	public int bulletSpeed=2000;
	
	void Start () 
	{
		
	}
	

	void Update () 
	{
	
		// The isPlaying check stops input while the Shoot, Reload or noAmmo clip runs, so shots
		// and reloads can't overlap.
		if (CrossPlatformInputManager.GetButtonDown("fire") && !GetComponent<Animation>().isPlaying) 
		{
		  
		      if (GetComponent<WeaponBehavior>().bulletsLeft> 0)
		      {
		           Shoot();
		
		           
		      }
		     else
		      {
		             //No Ammo
		                     GetComponent<Animation>().Play("noAmmo");
		                    GetComponent<AudioSource>().PlayOneShot(noAmmoSound);
		      }
		}
		
				if (CrossPlatformInputManager.GetButtonDown("reload") && !GetComponent<Animation>().isPlaying)  
		{
		Reload();
		}
	}
	
	void Shoot () 
	{	
		GetComponent<WeaponBehavior>().bulletsLeft--;
		
		if (GetComponent<WeaponBehavior>().bulletsLeft<=0)
		{
		
			GetComponent<WeaponBehavior>().bulletsLeft=0;
		}
		
	
		
	GetComponent<Animation>().CrossFade("Shoot");
		
		
	HearableSound soundHeardByEnemies= new HearableSound();
	//Chosing some loud soundvalues
		soundHeardByEnemies.HearablesounArea=200;
		soundHeardByEnemies.hearingSoundType=HearingSoundTypes.Fire;
		soundHeardByEnemies.HearableSoundOrign=transform.position;
		soundHeardByEnemies.HearableSoundName="FireSound";
		soundHeardByEnemies.LengthOfSound=flareShotSound.length;
		soundHeardByEnemies.SoundLatencyFactor=0.15f;
		
			// Lets find the Playertransform to put it in the "Source of Sound" Field
		soundHeardByEnemies.Source=FindObjectOfType<FPSPlayer>().transform;
			//Dispatch the Sound	
		StartCoroutine(HearingDispatcher.Ispoke(soundHeardByEnemies));
		
		
			GetComponent<AudioSource>().PlayOneShot(flareShotSound);
			
				Rigidbody bulletInstance; 
	       		bulletInstance = Instantiate(flareBullet, barrelEnd.position, barrelEnd.rotation)as Rigidbody; 
	      	 	// The force is added once, along the barrel's forward axis and scaled by
	      	 	// bulletSpeed.
	      	 	bulletInstance.AddForce(barrelEnd.forward*bulletSpeed); 
	      	 	Instantiate(muzzleParticles, barrelEnd.position, barrelEnd.rotation); 
	}
	
	
	void Reload ()
	{
		//Check if there is any spare ammo and if the magazine is empty
		
		if (GetComponent<WeaponBehavior>().ammo>=1 && GetComponent<WeaponBehavior>().bulletsLeft == 0)
		{
			GetComponent<AudioSource>().PlayOneShot(reloadSound);
			GetComponent<WeaponBehavior>().ammo--;
			GetComponent<WeaponBehavior>().bulletsLeft++;
			GetComponent<Animation>().CrossFade("Reload");
		}
		
	}	
}
