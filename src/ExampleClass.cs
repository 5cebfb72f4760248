/*
 * Draws debug lines and converts the fixed point (5,0,1) into target's local frame, storing its
 * heading in degrees.
 */
using UnityEngine;

public class ExampleClass : MonoBehaviour
{   

     public Transform target;
     public float direction = 0;
     public Vector3 velocity;

     void Update()
     {
         Debug.DrawLine(transform.position,new Vector3(5,0,1),Color.red);
         velocity = Quaternion.Inverse(target.rotation) * new Vector3(5,0,1);
         Debug.DrawLine(transform.position,velocity,Color.green);
         // With an identity target rotation, velocity is (5,0,1) and atan2(1,5) is about 0.197
         // rad, about 11.3 degrees.
         direction = Mathf.Atan2(velocity.z, velocity.x) * 180 / 3.14159f;
         Debug.DrawRay(transform.position, transform.rotation * Vector3.forward *10, Color.black);
         Debug.DrawRay(transform.position, transform.forward *5, Color.cyan);
     }
}
