/*
 * Runs a first-run tutorial as a state machine on StepNumber, which Update advances one step at a
 * time. Step 0 waits for a trackpad press. Steps 1 to 5 each wait until pickedups holds one item
 * name, and meanwhile animate the hand pointer toward that item's pickup. Step 6 shows a closing
 * message and stores the "Tutorial" PlayerPrefs key. Start checks that key and removes the
 * component when it is already set, so a finished tutorial is skipped on later runs. The hand
 * RectTransform, _initialPosition and the shared viewport-point field carry the animation state
 * from frame to frame.
 */
using System.Collections.Generic;
using UnityEngine;

using ControlFreak2;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class Tutorial : MonoBehaviour
{
    public WeaponBehavior wb;
    public TouchTrackPad touchpad;
    public SmoothMouseLook smoothCamera;
    public Camera mainCam;
    /// <summary>
    /// Screen-space pointer. It is moved toward the current pickup and snapped back to
    /// _initialPosition so the gesture loops.
    /// </summary>
    public RectTransform hand;

    public RectTransform CanvasRect;
    /// <summary>
    /// Start point of the hand's loop. It is re-recorded each time the hand is shown or hidden, so
    /// each loop starts from wherever the hand was at that moment.
    /// </summary>
    public Vector3 _initialPosition;
    public GameObject TargetPickup1, TargetPickup2, TargetPickup3, TargetPickup4, TargetPickup5;
    /// <summary>
    /// TargetPickup1ViewportPoint is reused by every step for its current target. It holds viewport
    /// coordinates first and is then overwritten with screen coordinates.
    /// </summary>
    public Vector3 TargetPickup1ViewportPoint, TargetPickup2ViewportPoint;

    /// <summary>
    /// Update has cases for 0 to 6. Step 6 moves on to 7, and Start sets 10 for a completed
    /// tutorial; neither value has a case, so Update does nothing once either is reached.
    /// </summary>
    public int StepNumber;
    public Vector3 direction;
    /// <summary>
    /// Distance per frame, not scaled by deltaTime. It is used both for MoveTowards in screen units
    /// and for shifting anchoredPosition. With the default 0.25, a 400-unit move takes 1600 frames.
    /// </summary>
    public float horizontalAngle, speed = 0.25f;
    public bool right;
    public float VerticalAngle;
    public bool Up;
    /// <summary>
    /// Item names collected so far. Each of steps 1 to 5 advances only once its expected name
    /// appears.
    /// </summary>
    public List<string> pickedups;
    void Start()
    {   
        pickedups = new List<string>();
        // The warning is shown on every start, before the tutorial key is checked.
        FindObjectOfType<OnScreenWarning>().WarnUser(new OnScreenWarningObj("Pick bullets, traps, meat and other stuff before hunting!", true, 10));
        if (PlayerPrefs.HasKey("Tutorial"))
        {
            // Destroy only takes effect after the current frame's updates, so Update may still run
            // once. Setting 10 first makes that run match no case.
            StepNumber = 10;
            Destroy(this);
        }
    }
  
    /// <summary>
    /// Each case ends in a break, so at most one step runs per frame, and a step change is acted on
    /// the next frame.
    /// </summary>
    private void Update()
    {
       switch(StepNumber)
        {
            case 0:
                // Step 0 requires the hand to start hidden. The first trackpad press shows it and
                // captures its resting position as the loop start.
                if(!hand.gameObject.activeSelf)
                {
                    if(touchpad.JustPressed())
                    {
                        hand.gameObject.SetActive(true);
                        _initialPosition = hand.position;
                        StepNumber++;
                    }
                }
                break;
            case 1:
                // The advance check runs before any pointer movement. On the frame the item
                // appears, the hand is hidden and no animation is applied.
                if (pickedups.Contains("shotgunammo"))
                {                   
                    StepNumber++;
                    hand.gameObject.SetActive(false);
                    _initialPosition = hand.position;
                    break;
                }else
                {
                    // Re-shows the hand whenever it is hidden, including the frame after a
                    // useActivator press below. The hint therefore stays visible until the pickup
                    // is actually recorded.
                    if(!hand.gameObject.activeSelf)
                    {
                        hand.gameObject.SetActive(true);
                        _initialPosition = hand.position;
                    }
                }
                
                // Unit vector from the camera to the target pickup. Its components feed the side
                // and angle tests below.
                direction = TargetPickup1.transform.position - smoothCamera.transform.position;
                direction = direction.normalized;

                
                // Angle in the horizontal plane between the camera's view direction and the target
                // direction, from 0 to 180 degrees.
                horizontalAngle = Vector3.Angle(new Vector3(smoothCamera.transform.forward.x, 0, smoothCamera.transform.forward.z), new Vector3(direction.x, 0, direction.z));
                // The sign of the cross product's y gives the side. Forward (0,0,1) crossed with
                // direction (1,0,0) gives (0,1,0), so right is true. A target to the left gives a
                // negative y, and a target straight behind gives 0, which counts as left.
                right = Vector3.Cross(new Vector3(smoothCamera.transform.forward.x, 0, smoothCamera.transform.forward.z), new Vector3(direction.x, 0, direction.z)).y > 0;

                
                // Same test in the Y-Z plane for the vertical offset. Forward (0,0,1) crossed with
                // direction (0,1,0) gives (-1,0,0), so Up is true for a target above.
                VerticalAngle = Vector3.Angle(new Vector3(0, smoothCamera.transform.forward.y, smoothCamera.transform.forward.z), new Vector3(0, direction.y, direction.z));
                Up = Vector3.Cross(new Vector3(0, smoothCamera.transform.forward.y, smoothCamera.transform.forward.z), new Vector3(0, direction.y, direction.z)).x < 0;

                // Inside the view, viewport x and y lie between 0 and 1, and z is the depth in
                // front of the camera. Requiring z > 0 rejects points behind the camera, which can
                // also map into that range.
                TargetPickup1ViewportPoint = mainCam.WorldToViewportPoint(TargetPickup1.transform.position);
                if (TargetPickup1ViewportPoint.x > 0 && TargetPickup1ViewportPoint.x < 1 && TargetPickup1ViewportPoint.y < 1 && TargetPickup1ViewportPoint.y > 0 && TargetPickup1ViewportPoint.z > 0)
                {
                    // Switches to pixel coordinates so the screen-space hand can move straight
                    // toward the pickup.
                    TargetPickup1ViewportPoint = mainCam.WorldToScreenPoint(TargetPickup1.transform.position);
                    // MoveTowards moves at most speed units per frame and lands exactly on the
                    // target. The equality test relies on that exact landing to restart the swipe.
                    hand.position = Vector3.MoveTowards(hand.position, TargetPickup1ViewportPoint, speed);
                    if (hand.position == TargetPickup1ViewportPoint)
                        hand.position = _initialPosition;
                    // Hides the hand while the activate input is held. The branch above shows it
                    // again next frame unless the pickup has been recorded.
                    if(CrossPlatformInputManager.GetAxisRaw("useActivator") > 0)
                    {
                        hand.gameObject.SetActive(false);
                        _initialPosition = hand.position; 
                    }
                }
                else if (right)
                {
                    // The target is off screen, so the hand drifts in anchored UI units toward the
                    // side found by the cross product.
                    hand.anchoredPosition = new Vector2(hand.anchoredPosition.x + speed, hand.anchoredPosition.y);
                    // Once the hand's position is more than 400 units right of where it started,
                    // it jumps back, repeating the drift as a hint to turn.
                    if (hand.position.x > _initialPosition.x + 400)
                        hand.position = _initialPosition;
                }
                else
                {
                    // Mirror of the right-side drift, used for targets to the left or straight
                    // behind.
                    hand.anchoredPosition = new Vector2(hand.anchoredPosition.x - speed, hand.anchoredPosition.y);
                    if (hand.position.x < _initialPosition.x - 400)
                        hand.position = _initialPosition;
                }
                break;
            // Steps 2 to 5 repeat step 1 and differ only in the target pickup and the item name
            // they wait for.
            case 2:
                if(pickedups.Contains("flaregunammo"))
                {
                    StepNumber++;
                    hand.gameObject.SetActive(false);
                    _initialPosition = hand.position; break;
                }
                else
                {
                    if (!hand.gameObject.activeSelf)
                    {
                        hand.gameObject.SetActive(true);
                        _initialPosition = hand.position;
                    }
                }
                direction = TargetPickup2.transform.position - smoothCamera.transform.position;
                direction = direction.normalized;


                horizontalAngle = Vector3.Angle(new Vector3(smoothCamera.transform.forward.x, 0, smoothCamera.transform.forward.z), new Vector3(direction.x, 0, direction.z));
                right = Vector3.Cross(new Vector3(smoothCamera.transform.forward.x, 0, smoothCamera.transform.forward.z), new Vector3(direction.x, 0, direction.z)).y > 0;


                VerticalAngle = Vector3.Angle(new Vector3(0, smoothCamera.transform.forward.y, smoothCamera.transform.forward.z), new Vector3(0, direction.y, direction.z));
                Up = Vector3.Cross(new Vector3(0, smoothCamera.transform.forward.y, smoothCamera.transform.forward.z), new Vector3(0, direction.y, direction.z)).x < 0;

                TargetPickup1ViewportPoint = mainCam.WorldToViewportPoint(TargetPickup2.transform.position);
                if (TargetPickup1ViewportPoint.x > 0 && TargetPickup1ViewportPoint.x < 1 && TargetPickup1ViewportPoint.y < 1 && TargetPickup1ViewportPoint.y > 0 && TargetPickup1ViewportPoint.z > 0)
                {
                    TargetPickup1ViewportPoint = mainCam.WorldToScreenPoint(TargetPickup2.transform.position);
                    hand.position = Vector3.MoveTowards(hand.position, TargetPickup1ViewportPoint, speed);
                    if (hand.position == TargetPickup1ViewportPoint)
                        hand.position = _initialPosition;
                    if (CrossPlatformInputManager.GetAxisRaw("useActivator") > 0)
                    {
                        hand.gameObject.SetActive(false);
                        _initialPosition = hand.position;
                    }
                }
                else if (right)
                {
                    hand.anchoredPosition = new Vector2(hand.anchoredPosition.x + speed, hand.anchoredPosition.y);
                    if (hand.position.x > _initialPosition.x + 400)
                        hand.position = _initialPosition;
                }
                else
                {
                    hand.anchoredPosition = new Vector2(hand.anchoredPosition.x - speed, hand.anchoredPosition.y);
                    if (hand.position.x < _initialPosition.x - 400)
                        hand.position = _initialPosition;
                }
                break;
            case 3:
                // Waits for "camera" while pointing at TargetPickup3.
                if (pickedups.Contains("camera"))
                {
                    StepNumber++;
                    hand.gameObject.SetActive(false);
                    _initialPosition = hand.position;
                    break;
                }
                else
                {
                    if (!hand.gameObject.activeSelf)
                    {
                        hand.gameObject.SetActive(true);
                        _initialPosition = hand.position;
                    }
                }
                direction = TargetPickup3.transform.position - smoothCamera.transform.position;
                direction = direction.normalized;


                horizontalAngle = Vector3.Angle(new Vector3(smoothCamera.transform.forward.x, 0, smoothCamera.transform.forward.z), new Vector3(direction.x, 0, direction.z));
                right = Vector3.Cross(new Vector3(smoothCamera.transform.forward.x, 0, smoothCamera.transform.forward.z), new Vector3(direction.x, 0, direction.z)).y > 0;


                VerticalAngle = Vector3.Angle(new Vector3(0, smoothCamera.transform.forward.y, smoothCamera.transform.forward.z), new Vector3(0, direction.y, direction.z));
                Up = Vector3.Cross(new Vector3(0, smoothCamera.transform.forward.y, smoothCamera.transform.forward.z), new Vector3(0, direction.y, direction.z)).x < 0;

                TargetPickup1ViewportPoint = mainCam.WorldToViewportPoint(TargetPickup3.transform.position);
                if (TargetPickup1ViewportPoint.x > 0 && TargetPickup1ViewportPoint.x < 1 && TargetPickup1ViewportPoint.y < 1 && TargetPickup1ViewportPoint.y > 0 && TargetPickup1ViewportPoint.z > 0)
                {
                    TargetPickup1ViewportPoint = mainCam.WorldToScreenPoint(TargetPickup3.transform.position);
                    hand.position = Vector3.MoveTowards(hand.position, TargetPickup1ViewportPoint, speed);
                    if (hand.position == TargetPickup1ViewportPoint)
                        hand.position = _initialPosition;
                    if (CrossPlatformInputManager.GetAxisRaw("useActivator") > 0)
                    {
                        hand.gameObject.SetActive(false);
                        _initialPosition = hand.position;
                    }
                }
                else if (right)
                {
                    hand.anchoredPosition = new Vector2(hand.anchoredPosition.x + speed, hand.anchoredPosition.y);
                    if (hand.position.x > _initialPosition.x + 400)
                        hand.position = _initialPosition;
                }
                else
                {
                    hand.anchoredPosition = new Vector2(hand.anchoredPosition.x - speed, hand.anchoredPosition.y);
                    if (hand.position.x < _initialPosition.x - 400)
                        hand.position = _initialPosition;
                }
                break;
            case 4:
                // Waits for "flesh" while pointing at TargetPickup4.
                if (pickedups.Contains("flesh"))
                {
                    StepNumber++;
                    hand.gameObject.SetActive(false);
                    _initialPosition = hand.position;
                    break;
                }
                else
                {
                    if (!hand.gameObject.activeSelf)
                    {
                        hand.gameObject.SetActive(true);
                        _initialPosition = hand.position;
                    }
                }
                direction = TargetPickup4.transform.position - smoothCamera.transform.position;
                direction = direction.normalized;


                horizontalAngle = Vector3.Angle(new Vector3(smoothCamera.transform.forward.x, 0, smoothCamera.transform.forward.z), new Vector3(direction.x, 0, direction.z));
                right = Vector3.Cross(new Vector3(smoothCamera.transform.forward.x, 0, smoothCamera.transform.forward.z), new Vector3(direction.x, 0, direction.z)).y > 0;


                VerticalAngle = Vector3.Angle(new Vector3(0, smoothCamera.transform.forward.y, smoothCamera.transform.forward.z), new Vector3(0, direction.y, direction.z));
                Up = Vector3.Cross(new Vector3(0, smoothCamera.transform.forward.y, smoothCamera.transform.forward.z), new Vector3(0, direction.y, direction.z)).x < 0;

                TargetPickup1ViewportPoint = mainCam.WorldToViewportPoint(TargetPickup4.transform.position);
                if (TargetPickup1ViewportPoint.x > 0 && TargetPickup1ViewportPoint.x < 1 && TargetPickup1ViewportPoint.y < 1 && TargetPickup1ViewportPoint.y > 0 && TargetPickup1ViewportPoint.z > 0)
                {
                    TargetPickup1ViewportPoint = mainCam.WorldToScreenPoint(TargetPickup4.transform.position);
                    hand.position = Vector3.MoveTowards(hand.position, TargetPickup1ViewportPoint, speed);
                    if (hand.position == TargetPickup1ViewportPoint)
                        hand.position = _initialPosition;
                    if (CrossPlatformInputManager.GetAxisRaw("useActivator") > 0)
                    {
                        hand.gameObject.SetActive(false);
                        _initialPosition = hand.position;
                    }
                }
                else if (right)
                {
                    hand.anchoredPosition = new Vector2(hand.anchoredPosition.x + speed, hand.anchoredPosition.y);
                    if (hand.position.x > _initialPosition.x + 400)
                        hand.position = _initialPosition;
                }
                else
                {
                    hand.anchoredPosition = new Vector2(hand.anchoredPosition.x - speed, hand.anchoredPosition.y);
                    if (hand.position.x < _initialPosition.x - 400)
                        hand.position = _initialPosition;
                }
                break;
            case 5:
                // Waits for "trap" while pointing at TargetPickup5, the last pickup step.
                if (pickedups.Contains("trap"))
                {
                    StepNumber++;
                    hand.gameObject.SetActive(false);
                    _initialPosition = hand.position;
                    break;
                }
                else
                {
                    if (!hand.gameObject.activeSelf)
                    {
                        hand.gameObject.SetActive(true);
                        _initialPosition = hand.position;
                    }
                }
                direction = TargetPickup5.transform.position - smoothCamera.transform.position;
                direction = direction.normalized;


                horizontalAngle = Vector3.Angle(new Vector3(smoothCamera.transform.forward.x, 0, smoothCamera.transform.forward.z), new Vector3(direction.x, 0, direction.z));
                right = Vector3.Cross(new Vector3(smoothCamera.transform.forward.x, 0, smoothCamera.transform.forward.z), new Vector3(direction.x, 0, direction.z)).y > 0;


                VerticalAngle = Vector3.Angle(new Vector3(0, smoothCamera.transform.forward.y, smoothCamera.transform.forward.z), new Vector3(0, direction.y, direction.z));
                Up = Vector3.Cross(new Vector3(0, smoothCamera.transform.forward.y, smoothCamera.transform.forward.z), new Vector3(0, direction.y, direction.z)).x < 0;

                TargetPickup1ViewportPoint = mainCam.WorldToViewportPoint(TargetPickup5.transform.position);
                if (TargetPickup1ViewportPoint.x > 0 && TargetPickup1ViewportPoint.x < 1 && TargetPickup1ViewportPoint.y < 1 && TargetPickup1ViewportPoint.y > 0 && TargetPickup1ViewportPoint.z > 0)
                {
                    TargetPickup1ViewportPoint = mainCam.WorldToScreenPoint(TargetPickup5.transform.position);
                    hand.position = Vector3.MoveTowards(hand.position, TargetPickup1ViewportPoint, speed);
                    if (hand.position == TargetPickup1ViewportPoint)
                        hand.position = _initialPosition;
                    if (CrossPlatformInputManager.GetAxisRaw("useActivator") > 0)
                    {
                        hand.gameObject.SetActive(false);
                        _initialPosition = hand.position;
                    }
                }
                else if (right)
                {
                    hand.anchoredPosition = new Vector2(hand.anchoredPosition.x + speed, hand.anchoredPosition.y);
                    if (hand.position.x > _initialPosition.x + 400)
                        hand.position = _initialPosition;
                }
                else
                {
                    hand.anchoredPosition = new Vector2(hand.anchoredPosition.x - speed, hand.anchoredPosition.y);
                    if (hand.position.x < _initialPosition.x - 400)
                        hand.position = _initialPosition;
                }
                break;
            case 6:
                // Hides the hand if it is still showing, for example when step 5 advanced in the
                // same frame it was reactivated.
                if (hand.gameObject.activeSelf)
                {
                    hand.gameObject.SetActive(false);
                    _initialPosition = hand.position;
                }
                FindObjectOfType<OnScreenWarning>().WarnUser(new OnScreenWarningObj("Weapons Picked!\nNow find and hunt \nthe bigfoot", true, 5));
                // Persisting the key makes Start skip the tutorial on later runs.
                PlayerPrefs.SetInt("Tutorial", 1);
                // Moves to 7, which has no case, so the message and the save run once.
                StepNumber++;
                break;
        }

    }
}
