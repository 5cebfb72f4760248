/*
 * Opens and closes a camera-picker overlay. Opening blanks the main camera, shows the Atlas panel,
 * creates one button per camera in CurrentAtlasCams, switches all of them off and then activates
 * the first. Each button is named after its camera plus the camera's list index, and Update polls
 * input buttons with that same name to switch cameras. Closing restores the main camera's culling
 * mask, returns the rain effect to it and destroys the buttons.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using DigitalRuby.RainMaker;

 

public class AtlasViewer : MonoBehaviour
{

    public GameObject Atlas;
    public AtlasCam ActiveAtlasCam;
    public List<AtlasCam> CurrentAtlasCams = new List<AtlasCam>();

    public GameObject buttonCam;
    public Transform ParentContainer;
    public Camera maincam;
    
    public LayerMask cullingMaskOfMainCamera;
    // Start is called before the first frame update
    void Start()
    {

       
    }

    // Update is called once per frame
    void Update()
    {

        if (CrossPlatformInputManager.GetButtonDown("AtlasViewer"))
        {
            // The mask is saved before it is zeroed so CloseAtlas can put it back.
            cullingMaskOfMainCamera = maincam.cullingMask;
            maincam.cullingMask = 0;
            Atlas.SetActive(true);

            for (int i = 0; i < CurrentAtlasCams.Count; i++)
            {
                // Every pass assigns element 0, so after the loop the first camera in the list is
                // the one that gets activated.
                ActiveAtlasCam = CurrentAtlasCams[0];

                // Buttons are instantiated on every open; closing destroys them.
                GameObject B1 = Instantiate(buttonCam, ParentContainer);
                
                // The index suffix keeps names unique when two cameras share a GameObject name,
                // and the same string is polled below.
                B1.GetComponent<ButtonHandler>().Name = CurrentAtlasCams[i].gameObject.name+i;

                 print("Namme of Button"+ CurrentAtlasCams[i]. gameObject.name+i);

                CurrentAtlasCams[i].DeactivateIt();
            }
           
                  if (ActiveAtlasCam)
                  {
                ActiveAtlasCam.ActivateIt();
                  }


            
        }
        if (CrossPlatformInputManager.GetButtonDown("CloseAtlas"))
        {
            if (ActiveAtlasCam)
            {
                ActiveAtlasCam.DeactivateIt();
            }
            Atlas.SetActive(false);
            maincam.cullingMask = cullingMaskOfMainCamera;

            if (FindObjectOfType<RainScript>())
            {
                FindObjectOfType<RainScript>().CameraSerialized = maincam;
            }

            for (int i = 0; i < ParentContainer.childCount; i++)
            {
                Destroy(ParentContainer.GetChild(i).gameObject);
            }

        }

        for (int i = 0; i < CurrentAtlasCams.Count; i++)
        {


            // The previous camera is switched off before the new one is switched on, so only one
            // AtlasCam has Active set at a time.
            if (CrossPlatformInputManager.GetButtonDown(CurrentAtlasCams[i].gameObject.name + i))
            {
                print("Activating cam" + CurrentAtlasCams[i].gameObject.name + i);

               
                ActiveAtlasCam.DeactivateIt();
                ActiveAtlasCam = CurrentAtlasCams[i];
                ActiveAtlasCam.ActivateIt();
            }
        }

    }


}
