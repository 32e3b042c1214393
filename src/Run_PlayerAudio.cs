/*
 * Plays a sound for each player event, subscribing in Start to the Run_Player on the same object;
 * nothing is hooked if none is found. Every handler passes its clip to AudionManger.inter.Play
 * with the same fixed arguments, and the hit position goes unused.
 */
using UnityEngine;

public class Run_PlayerAudio : MonoBehaviour {

	public  AudioClip   jumpAudio;

	public  AudioClip   donwAudio;

	public  AudioClip   onGroundAudio;

	public  AudioClip   laneChangeAudio;

	public  AudioClip   hitAudio;

	private Run_Player  player;

	void    Start()
	{
		player  = GetComponent<Run_Player>();

		if (player  != null)
		{
			player.onJump           += OnJump;
			player.onDown           += OnDown;
			player.onGrounded       += OnGround;
			player.onLaneChangeStart+= OnLaneChange;
			player.onHit            += OnHit;
		}
	}

	// Update is called once per frame
	void    Update()
	{
		
	}

	void    OnJump()
	{
		AudionManger.inter.Play(jumpAudio, false, false, 0f);
	}

	void    OnDown()
	{
		AudionManger.inter.Play(donwAudio, false, false, 0f);
	}

	void    OnGround()
	{
		AudionManger.inter.Play(onGroundAudio, false, false, 0f);
	}

	void    OnLaneChange()
	{
		AudionManger.inter.Play(laneChangeAudio, false, false, 0f);
	}

	void    OnHit(Vector3   hitPosition)
	{
		AudionManger.inter.Play(hitAudio, false, false, 0f);
	}
}
