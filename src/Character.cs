// A creature with health that takes Damage and dies at 0.
using UnityEngine;

public class Character : MonoBehaviour
{
    public enum DeathBy
    {
        Animation,
        AnimationWithRagdoll,
        Ragdoll
    }

    public float health = 100;
    public bool isDead;

    public virtual void TakeDamage(Damage damage)
    {
        health -= damage.damageValue;
        if (health <= 0)
        {
            isDead = true;
        }
    }
}
