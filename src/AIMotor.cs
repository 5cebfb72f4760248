// The AI character's state that AIAnimator animates: current state, target, attacks, hits and traps.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class AIMotor : Character
{
    public enum AIStates
    {
        Idle,
        PatrolWaypoints,
        Chase,
        Attack,
        Injured,
        waitingtoAttack
    }

    [System.Serializable]
    public class Attack
    {
        public float Damage;
    }

    public Animator animator;
    public Rigidbody _rigidbody;
    public AIStates currentState = AIStates.Idle;
    public Transform target;
    // AIAnimator picks one of four attacks at random, so four entries are needed.
    public List<Attack> attacks = new List<Attack> { new Attack { Damage = 10 }, new Attack { Damage = 15 }, new Attack { Damage = 20 }, new Attack { Damage = 25 } };
    public int Attack_Id;
    public bool attacked;
    public bool isAttacking;
    public bool gotHit;
    public bool HitReaction;
    public bool Trapped;
    public bool onGround = true;
    public DeathBy deathBy = DeathBy.Animation;
    public float patrolSpeed = 0.5f;
    public float ChaseMoveSpeed = 1.5f;
    public float AttackingMoveSpeed = 0.5f;
    public float InjuredMoveSpeed = 0.5f;
    private Coroutine trappedRoutine;

    public void DisableActions()
    {
        NavMeshAgent agent = GetComponent<NavMeshAgent>();
        if (agent)
            agent.isStopped = true;
        attacked = false;
        isAttacking = false;
    }

    public override void TakeDamage(Damage damage)
    {
        base.TakeDamage(damage);
        gotHit = true;
        // A trap holds the character for its TrappedDuration; a new trap starts the hold again.
        if (damage.sender && damage.sender.GetComponent<Trap>())
        {
            if (trappedRoutine != null)
                StopCoroutine(trappedRoutine);
            trappedRoutine = StartCoroutine(HoldTrapped(damage.sender.GetComponent<Trap>().TrappedDuration));
        }
    }

    IEnumerator HoldTrapped(float seconds)
    {
        Trapped = true;
        NavMeshAgent agent = GetComponent<NavMeshAgent>();
        if (agent)
            agent.isStopped = true;
        yield return new WaitForSeconds(seconds);
        Trapped = false;
        trappedRoutine = null;
    }
}
