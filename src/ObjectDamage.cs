using System.Collections.Generic;
using UnityEngine;

// example script for sending damage messages to the player
public class ObjectDamage : MonoBehaviour {
	
	// the damage that is sent
	public Damage damage;
	
	// check if the tranform belong to a certain tag
	[Tooltip("List of tags that can be hit")]
	public List<string> tags;
	
	// should the collision be a trigger/physics collision
	public bool useTrigger;
	public bool useCollision;
	
	// if physics based, use collision
	void OnCollisionEnter (Collision collision) {
		if(!useCollision)
			return;
		
		if(tags.Contains(collision.transform.tag))
		{
			// The same Damage object is changed and sent on every hit, so a receiver sees values
			// that later hits overwrite.
			damage.sender = transform;
			// The first contact point is used as the hit position.
			damage.hitPosition = collision.contacts[0].point;
			collision.transform.SendMessage("TakeDamage", damage, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	// if trigger based, use ontriggerenter
	void OnTriggerEnter (Collider col) {
		if(!useTrigger)
			return;
		
		if(tags.Contains(col.transform.tag))
		{
			damage.sender = transform;
			// A trigger gives no contact points, so this object's own position stands in as the
			// hit position.
			damage.hitPosition = transform.position;
			col.transform.SendMessage("TakeDamage", damage, SendMessageOptions.DontRequireReceiver);
		}
	}
}
