/*
 * Maps the player's movement requests and events onto an Animator found in a child object.
 * Run_Player calls Play for state changes and the magnet layer. Awake also subscribes to the
 * player's falling, grounding and prop delegates, so those change animation without direct calls.
 * Play records the requested type and time, and Update uses them to end a jump after 0.3 s.
 */
using UnityEngine;

public class Run_PlayerAnimator : MonoBehaviour {

	public  enum    AnimationType
	{
		idle = 0,
		run,
		leftMove,
		rightMove,
		jumpUp,
		jumpDown,
		downMove,
		cancelDown,
		death,
	}

	public  RuntimeAnimatorController   animatorController;

	private Animator            animator;

	private Run_Player          player;

	private float               time;

	private AnimationType       animationType;

	/// <summary>
	/// Needs a Run_Player on the same object. The controller asset is assigned only when a child
	/// Animator exists.
	/// </summary>
	void    Awake()
	{
		animator   = GetComponentInChildren<Animator>();
		player     = GetComponent<Run_Player>();

		if (animator != null)
		{
			animator.runtimeAnimatorController   = animatorController;
		}

		player.onFalling    += OnFalling;
		player.onGrounded   += OnGrounded;
		player.onPropsGet   += OnPropsGet;
		player.onPropsEffectStop += OnPropsStop;
	}

	void    Start()
	{
		
	}
	
	// Update is called once per frame
	void    Update()
	{
		switch (animationType)
		{
		case AnimationType.idle:
			break;
		case AnimationType.run:
			break;
		case AnimationType.leftMove:
			break;
		case AnimationType.rightMove:
			break;
		case AnimationType.jumpUp:
			// After 0.3 s the jump returns to run. jumpDown sets no parameter, so only the run
			// call changes the Animator, and animationType ends as run.
			if (Time.time - time   > 0.3f)
			{
				Play(AnimationType.jumpDown);
				Play(AnimationType.run);
			}
			break;
		case AnimationType.jumpDown:
			break;
		case AnimationType.downMove:
			break;
		default:
			break;
		}

	}

	public  void    Play(AnimationType  type)
	{
		switch (type)
		{
		case AnimationType.idle:
			break;
		case AnimationType.run:
			animator.SetBool("Run", true);
			break;
		case AnimationType.leftMove:
			// Side-step clips play only on the ground; a lane change in the air keeps the current
			// clip.
			if (player.isGrounded)
			{
				animator.Play("LeftMove");
			}
			break;
		case AnimationType.rightMove:
			if (player.isGrounded)
			{
				animator.Play("RightMove");
			}
			break;
		case AnimationType.jumpUp:
			int jumpId = Random.Range(0, 1);
			animator.SetInteger("JumpID", jumpId);
			animator.SetTrigger("Jump");
			break;
		case AnimationType.jumpDown:
			break;
		case AnimationType.downMove:
			animator.SetBool("Down", true);
			animator.Play("DownMove");
			break;
		case AnimationType.cancelDown:
			animator.SetBool("Down", false);
			break;
		case AnimationType.death:
			animator.Play("death");
			break;
		default:
			break;
		}

		animationType      = type;
		time               = Time.time;
	}

	public  void    PlayMagnet()
	{
		// Layer 1 carries the magnet pose: weight 1 shows it and weight 0 hides it.
		animator.SetLayerWeight(1, 1);
	}

	public  void    StopMagnet()
	{
		animator.SetLayerWeight(1, 0); 
	}

	private void    OnFalling()
	{
		animator.SetTrigger("OnFalling");
	}

	private void    OnGrounded()
	{
		animator.SetTrigger("OnGround");
	}

	private void    OnPropsGet(Run_PropsType    getType)
	{
		switch (getType)
		{
		// Jet cans on pickup, and both flying props on expiry, reuse the falling trigger.
		case Run_PropsType.JetCans:
			animator.SetTrigger("OnFalling");
			break;

		case Run_PropsType.Superman:
			animator.Play("Superman");
			break;
		default:
			break;
		}
	}

	private void    OnPropsStop(Run_PropsType   getType)
	{
		switch (getType)
		{
		case Run_PropsType.JetCans:
			animator.SetTrigger("OnFalling");
			break;

		case Run_PropsType.Superman:
			animator.SetTrigger("OnFalling");
			break;
		default:
			break;
		}
	}
}
