/*
 * A trap that acts only while Open and not pickable. On a trigger entry by a collider whose tag is
 * in TagsToDetect, it closes, retags itself Usable, fires the Close animation trigger and damages
 * the target. A Character receives a Damage of DamageItCause; an FPSPlayer without a Character
 * takes DamageItCause times three, which is 45 with the default 15. Since Mystate starts Close,
 * the trap ignores entries until something sets it Open. Start sizes a SphereCollider to
 * TrapRadius.
 */
using System.Collections.Generic;
using UnityEngine;

public class Trap : MonoBehaviour {

    public bool isPickable;
    public enum TrapState
    {
        Open,
        Close
    }

    public float TrapRadius = 1.5f;
    public int TrappedDuration = 3;
    public List<string> TagsToDetect = new List<string>();
    public TrapState Mystate = TrapState.Close;
    public int DamageItCause = 15;
    // Use this for initialization
    void Start () {
        SetColliderRadius(TrapRadius);
    }

    private void OnTriggerEnter(Collider col)
    {
        if (isPickable)
            return;
        if (Mystate.Equals(TrapState.Open))
        {
            if (TagsToDetect.Contains(col.tag))
            {
                affect(col.transform);
                GetComponentInChildren<Animator>().SetTrigger("Close");
            }
        }
    }
    void affect(Transform obj)
    {
        print("GotHurt");
        Mystate = TrapState.Close;
        gameObject.tag = "Usable";
       
       Damage damage = new Damage(DamageItCause, false, transform, 0, transform.position,Vector3.up, Vector3.up, true, "trap");
        if (obj.GetComponent<Character>())
        {
            obj.GetComponent<Character>().TakeDamage(damage);
        }
        else if (obj.GetComponent<FPSPlayer>())
        {
            obj.GetComponent<FPSPlayer>().ApplyDamage(DamageItCause*3);
        }
    }
    public void SetColliderRadius(float radius)
    {
        SphereCollider coll = GetComponent<SphereCollider>();
        // Without a SphereCollider the radius is left unchanged.
        if (coll)
        {
            coll.radius = radius;
        }
    }
}
