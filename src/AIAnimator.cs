/*
 * Drives an Animator from the AI state inherited from AIMotor. UpdateAnimator is the per-frame
 * entry point: it first snapshots the current state of the "Base Layer" and "FullBody" layers,
 * then runs locomotion, death, hit, attack and trapped handling. Those steps read that snapshot
 * and turn the FullBody layer weight on or off around specific clips. One-shot request flags such
 * as gotHit and attacked are cleared here once they have been turned into Animator triggers.
 */
using UnityEngine;

public class AIAnimator : AIMotor
{
		/// <summary>
		/// Both layer indices are looked up by name on every access, so they follow whatever layers
		/// the controller actually has.
		/// </summary>
		private int baseLayer { get { return animator.GetLayerIndex("Base Layer"); } }
		
		private int FullBodyLayer { get { return animator.GetLayerIndex("FullBody"); } }
		/// <summary>
		/// Refreshed by LayerControl at the start of each UpdateAnimator; every later step in the
		/// same frame reads these copies.
		/// </summary>
		public AnimatorStateInfo baseLayerInfo, FullBodyLayerInfo;
		/// <summary>
		/// Set when the current swing has dealt its damage, so each attack hurts the target once;
		/// cleared when the next attack starts.
		/// </summary>
		public bool hashurt=false;
 		/// <summary>
 		/// If animator is still null when UpdateAnimator runs, that method returns without doing
 		/// anything.
 		/// </summary>
 		public void  InitAnimator (){
		animator = GetComponent<Animator>();
	}
	public void UpdateAnimator(float _speed, float _direction)
    {
        if (animator == null || !animator.enabled)
            return;

        // LayerControl must run first because every following step tests FullBodyLayerInfo for the
        // clip that is playing this frame.
        LayerControl();
        LocomotionAnimation(_speed, _direction);
        DeadAnimation();
        HitReactionAnim();
        AttackingAnimation();
        TrappedReactionAnimation();
    }
	void  LayerControl (){
		baseLayerInfo = animator.GetCurrentAnimatorStateInfo(baseLayer);
		FullBodyLayerInfo = animator.GetCurrentAnimatorStateInfo(FullBodyLayer);
	}

	
	void  HitReactionAnim (){
		if (gotHit) {
						gotHit = false;
						// A hit is consumed even when it is ignored: while attack 1 or 3 is chosen
						// or playing, no HitReaction trigger fires and isAttacking stays set, so
						// those two attacks cannot be interrupted.
						if ((!FullBodyLayerInfo.IsName ("Attack3")&& !FullBodyLayerInfo.IsName ("Attack1"))&&(Attack_Id!=1&&Attack_Id!=3)) {
								isAttacking = false;
								animator.SetTrigger ("HitReaction");
						}
			 
				}
		// The full-body layer takes over for the first 75% of the Damage clip and is released
		// after that; at exactly 0.75 neither branch runs and the weight is left as it was.
		if (FullBodyLayerInfo.IsName("Damage") && FullBodyLayerInfo.normalizedTime<0.75) {
			animator.SetLayerWeight(FullBodyLayer, 1);
			HitReaction = true;
		}
		if (FullBodyLayerInfo.IsName("Damage") && FullBodyLayerInfo.normalizedTime>0.75) {
			animator.SetLayerWeight(FullBodyLayer, 0);
			HitReaction = false;
		}
	}

	  
	void TrappedReactionAnimation(  ){
		// Copied every frame so the Animator bool always matches Trapped; the Shout clip then gets
		// the same 75% layer-weight window as Damage.
		animator.SetBool("trapped",Trapped);
		if (FullBodyLayerInfo.IsName("Shout") && FullBodyLayerInfo.normalizedTime<0.75) {
			animator.SetLayerWeight(FullBodyLayer, 1);
		}
		if (FullBodyLayerInfo.IsName("Shout") && FullBodyLayerInfo.normalizedTime>0.75) {
			animator.SetLayerWeight(FullBodyLayer, 0);
		}

	}
	/// <summary>
	/// Runs on every frame while isDead is set, so the layer weight, zero velocity and Dead flag
	/// are reapplied each time and DisableActions is called repeatedly.
	/// </summary>
	void  DeadAnimation (){
		if (!isDead)
			return;
		animator.SetLayerWeight(FullBodyLayer, 1);
		_rigidbody.velocity = Vector3.zero;
		if (deathBy == Character.DeathBy.Animation) {
			animator.SetBool("Dead", true);
			}
		else if (deathBy == Character.DeathBy.AnimationWithRagdoll) {
			animator.SetBool("Dead", true);
			// DontRequireReceiver lets the message go out without error when no component on this
			// object handles ActivateRagdoll.
			SendMessage("ActivateRagdoll", SendMessageOptions.DontRequireReceiver);
			}
		else if (deathBy == Character.DeathBy.Ragdoll) {
			SendMessage("ActivateRagdoll", SendMessageOptions.DontRequireReceiver);
			}
		DisableActions();
	}

 
    public int getBestPossibleAttack()
    {
        int Atk_Id = -1;

        // The integer overload of Random.Range excludes the maximum, so the result is 0 to 3, one
        // value for each case of the switch in AttackingAnimation and each Attack0 to Attack3
        // state.
        Atk_Id = Random.Range(0, 4);

        return Atk_Id;
    }

	void  AttackingAnimation (){
		// A new attack clears hashurt before the id is picked, and the Atk_Id integer is set in
		// the same frame as the Attack trigger so the controller can choose the matching clip.
		if (attacked) {
			hashurt=false;
			Attack_Id = getBestPossibleAttack();
			attacked = false;
			isAttacking = true;
			animator.SetTrigger("Attack");
			animator.SetInteger("Atk_Id", Attack_Id);
		}
		

		// The attacks list is indexed by Attack_Id, so it needs at least four entries; a 2-second
		// clip takes the layer at once, deals damage on the first frame past 1.0 s and releases
		// the layer after 1.8 s.
		switch(Attack_Id){
			
		case 0:
			if (FullBodyLayerInfo.IsName("Attack0") && FullBodyLayerInfo.normalizedTime<0.9) {
				animator.SetLayerWeight(FullBodyLayer, 1);
				isAttacking = true;
			}
			// Damage lands once, past the midpoint of the clip, and only while the AI is still in
			// the Attack state; a target carrying more than one of FPSPlayer, Character and Flesh
			// receives it through each of them.
			if (FullBodyLayerInfo.IsName("Attack0") && FullBodyLayerInfo.normalizedTime>0.5 && currentState.Equals(AIStates.Attack)&&!hashurt) {
				if (target.GetComponent<FPSPlayer>())
					target.GetComponent<FPSPlayer>().ApplyDamage(attacks[Attack_Id].Damage);
				if (target.GetComponent<Character>())
					target.GetComponent<Character>().TakeDamage(new Damage(attacks[Attack_Id].Damage,false,transform,0,target.transform.position,target.transform.position,Vector3.up,true,"BigfootAttack"));
				if (target.GetComponent<Flesh>())
					target.GetComponent<Flesh>().ConsumeFlesh(new Damage(attacks[Attack_Id].Damage,false,transform,0,target.transform.position,target.transform.position,Vector3.up,true,"BigfootAttack"));
				hashurt=true;
				}
			if (FullBodyLayerInfo.IsName("Attack0") && FullBodyLayerInfo.normalizedTime>0.9) {
				animator.SetLayerWeight(FullBodyLayer, 0);
				isAttacking = false;
			}
			// A transition on layer index 2 while Attack0 is current ends the attack flag before
			// the 0.9 point is reached.
			if (FullBodyLayerInfo.IsName ("Attack0") && animator.IsInTransition (2)){
				isAttacking = false;
			}
			break;
		case 1:
			if (FullBodyLayerInfo.IsName("Attack1") && FullBodyLayerInfo.normalizedTime<0.9) {
				animator.SetLayerWeight(FullBodyLayer, 1);
				isAttacking = true;
			}
			if (FullBodyLayerInfo.IsName("Attack1") && FullBodyLayerInfo.normalizedTime>0.5 && currentState.Equals(AIStates.Attack)&&!hashurt) {
				if (target.GetComponent<FPSPlayer>())
					target.GetComponent<FPSPlayer>().ApplyDamage(attacks[Attack_Id].Damage);
				if (target.GetComponent<Character>())
					target.GetComponent<Character>().TakeDamage(new Damage(attacks[Attack_Id].Damage,false,transform,0,target.transform.position,target.transform.position,Vector3.up,true,"BigfootAttack"));
				if (target.GetComponent<Flesh>())
					target.GetComponent<Flesh>().ConsumeFlesh(new Damage(attacks[Attack_Id].Damage,false,transform,0,target.transform.position,target.transform.position,Vector3.up,true,"BigfootAttack"));
				hashurt=true;
				}
			if (FullBodyLayerInfo.IsName("Attack1") && FullBodyLayerInfo.normalizedTime>0.9) {
				animator.SetLayerWeight(FullBodyLayer, 0);
				isAttacking = false;
			}
			if (FullBodyLayerInfo.IsName ("Attack1") && animator.IsInTransition (2)){
				isAttacking = false;
			}
			break;
		case 2:
			if (FullBodyLayerInfo.IsName("Attack2") && FullBodyLayerInfo.normalizedTime<0.9) {
				animator.SetLayerWeight(FullBodyLayer, 1);
				isAttacking = true;
			}
			if (FullBodyLayerInfo.IsName("Attack2") && FullBodyLayerInfo.normalizedTime>0.5 && currentState.Equals(AIStates.Attack)&&!hashurt) {
				if (target.GetComponent<FPSPlayer>())
					target.GetComponent<FPSPlayer>().ApplyDamage(attacks[Attack_Id].Damage);
				if (target.GetComponent<Character>())
					target.GetComponent<Character>().TakeDamage(new Damage(attacks[Attack_Id].Damage,false,transform,0,target.transform.position,target.transform.position,Vector3.up,true,"BigfootAttack"));
				if (target.GetComponent<Flesh>())
					target.GetComponent<Flesh>().ConsumeFlesh(new Damage(attacks[Attack_Id].Damage,false,transform,0,target.transform.position,target.transform.position,Vector3.up,true,"BigfootAttack"));
				hashurt=true;
				}
			if (FullBodyLayerInfo.IsName("Attack2") && FullBodyLayerInfo.normalizedTime>0.9) {
				animator.SetLayerWeight(FullBodyLayer, 0);
				isAttacking = false;
			}
			if (FullBodyLayerInfo.IsName ("Attack2") && animator.IsInTransition (2)){
				isAttacking = false;
			}
			break;
		case 3:
			if (FullBodyLayerInfo.IsName("Attack3") && FullBodyLayerInfo.normalizedTime<0.9) {
				animator.SetLayerWeight(FullBodyLayer, 1);
				isAttacking = true;
			}
			if (FullBodyLayerInfo.IsName("Attack3") && FullBodyLayerInfo.normalizedTime>0.5 && currentState.Equals(AIStates.Attack)&&!hashurt) {
				if (target.GetComponent<FPSPlayer>())
					target.GetComponent<FPSPlayer>().ApplyDamage(attacks[Attack_Id].Damage);
				if (target.GetComponent<Character>())
					target.GetComponent<Character>().TakeDamage(new Damage(attacks[Attack_Id].Damage,false,transform,0,target.transform.position,target.transform.position,Vector3.up,true,"BigfootAttack"));
				if (target.GetComponent<Flesh>())
					target.GetComponent<Flesh>().ConsumeFlesh(new Damage(attacks[Attack_Id].Damage,false,transform,0,target.transform.position,target.transform.position,Vector3.up,true,"BigfootAttack"));
				hashurt=true;
				}
			if (FullBodyLayerInfo.IsName("Attack3") && FullBodyLayerInfo.normalizedTime>0.9) {
				animator.SetLayerWeight(FullBodyLayer, 0);
				isAttacking = false;
			}
			if (FullBodyLayerInfo.IsName ("Attack3") && animator.IsInTransition (2)){
				isAttacking = false;
			}
			break;
			
		};
	
	}

    void LocomotionAnimation(float _speed, float _direction)
    {
        float locoSpeed = 0.001f;
        animator.SetBool("OnGround", onGround);
        // States not listed keep the 0.001 cap, which holds the Speed parameter close to zero.
        switch (currentState)
        {

            case AIStates.Idle:

                locoSpeed = 0.1f;
                break;
            case AIStates.PatrolWaypoints:
                locoSpeed = patrolSpeed;
                break;
            case AIStates.Chase:

                locoSpeed = ChaseMoveSpeed;
                break;
            case AIStates.Attack:

                locoSpeed = AttackingMoveSpeed;
                break;
            case AIStates.Injured:
			case AIStates.waitingtoAttack:

                locoSpeed = InjuredMoveSpeed;
                break;
        }


        // The cap limits both directions; for example in Idle a requested speed of 0.8 becomes 0.1
        // and -0.8 becomes -0.1.
        _speed = Mathf.Clamp(_speed, -locoSpeed, locoSpeed);

        // The damped overload eases the parameter toward the target over about 0.25 s, so a sudden
        // state change does not snap the blend.
        animator.SetFloat("Speed", _speed != 0 ? _speed : 0f, 0.25f, Time.deltaTime);

        animator.SetFloat("Direction", _direction, 0.10f, Time.deltaTime);

    }
}
