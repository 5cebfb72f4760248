// The Bigfoot's brain: sees the player, chases it with its NavMeshAgent and attacks in range.
using UnityEngine;
using UnityEngine.AI;

public class AIController : AIAnimator
{
    public bool IsPeriodicAdsAllowed = true;
    public float sightRange = 30;
    public float attackRange = 2.5f;
    private NavMeshAgent agent;
    private bool deathReported;

    void Start()
    {
        InitAnimator();
        agent = GetComponent<NavMeshAgent>();
        _rigidbody = GetComponent<Rigidbody>();
    }

    void Update()
    {
        if (isDead)
        {
            // The death is reported once, so the next Bigfoot is spawned once.
            if (!deathReported)
            {
                deathReported = true;
                AmmorRegenration regenration = FindObjectOfType<AmmorRegenration>();
                if (regenration)
                    regenration.RegenrateBigfoot();
            }
            UpdateAnimator(0, 0);
            return;
        }

        FPSPlayer player = FindObjectOfType<FPSPlayer>();
        if (player && Vector3.Distance(transform.position, player.transform.position) <= sightRange)
            target = player.transform;

        if (Trapped)
        {
            agent.isStopped = true;
        }
        else if (target)
        {
            if (Vector3.Distance(transform.position, target.position) > attackRange)
            {
                currentState = AIStates.Chase;
                agent.isStopped = false;
                agent.SetDestination(target.position);
            }
            else
            {
                currentState = AIStates.Attack;
                agent.isStopped = true;
                // AIAnimator consumes attacked once per swing; the next swing waits until the
                // last clip has left the layer, or its tail would hurt again.
                if (!isAttacking && !FullBodyLayerInfo.IsName("Attack" + Attack_Id))
                    attacked = true;
            }
        }
        else
        {
            currentState = AIStates.Idle;
            agent.isStopped = true;
        }

        UpdateAnimator(agent.velocity.magnitude, 0);
    }
}
