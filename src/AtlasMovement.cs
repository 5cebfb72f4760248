/*
 * Each frame turns the one currently active atlas camera with horizontal input. getActiveAtlasCam
 * finds it by searching every AtlasCam in the scene for one whose Active flag is set.
 */
using System.Collections.Generic;
using UnityEngine;
 using UnityStandardAssets.CrossPlatformInput;

public class AtlasMovement : MonoBehaviour {

   
     
     public float sensitivityAmt = 3f;

     Quaternion rotationY;
     void Start () {
	
	}
	
     void Update ()
	{
     AtlasCam currentActiveCam =   getActiveAtlasCam();
       
        
        if (currentActiveCam!=null)

        {
            // Scaling by Time.timeScale stops rotation while the game is paused; with input 2,
            // sensitivity 3 and a timescale of 1, the camera turns 6 degrees that frame.
            Quaternion xQuat = Quaternion.AngleAxis(CrossPlatformInputManager.GetAxisRaw("Mouse XX") * sensitivityAmt * Time.timeScale, Vector3.up);

         // Multiplying on the right rotates about the camera's own up axis rather than the
         // world's.
         currentActiveCam.transform.rotation *= xQuat;

        }

    }

    public AtlasCam getActiveAtlasCam()
    {

 
       List<AtlasCam> ActiveAtlasCams = new List<AtlasCam>();
        ActiveAtlasCams.AddRange(FindObjectsOfType<AtlasCam>());

        if(ActiveAtlasCams.Count > 0)
        {
            // Cameras whose Active flag is false are removed, so only active ones remain, and the
            // first of them is returned.
            ActiveAtlasCams.RemoveAll(item =>
            {
               
                bool value=true;

                return item.Active != value;
            });
            
            if (ActiveAtlasCams.Count>0)
            {
                return ActiveAtlasCams[0];                
            }

            return null;
             
           
        }
        return null;
    }
    
}
