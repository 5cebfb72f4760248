// One hit: how much damage, who sent it and where it landed.
using UnityEngine;

[System.Serializable]
public class Damage
{
    public float damageValue;
    public bool ignoreDefense;
    public Transform sender;
    public int recoil_id;
    public Vector3 hitPosition;
    public Vector3 hitPoint;
    public Vector3 direction;
    public bool activeRagdoll;
    public string attackName;

    // For a Damage set up in the inspector (ObjectDamage).
    public Damage()
    {
    }

    public Damage(float value, bool ignoreDefense, Transform sender, int recoil_id, Vector3 hitPosition, Vector3 hitPoint, Vector3 direction, bool activeRagdoll, string attackName)
    {
        this.damageValue = value;
        this.ignoreDefense = ignoreDefense;
        this.sender = sender;
        this.recoil_id = recoil_id;
        this.hitPosition = hitPosition;
        this.hitPoint = hitPoint;
        this.direction = direction;
        this.activeRagdoll = activeRagdoll;
        this.attackName = attackName;
    }
}
