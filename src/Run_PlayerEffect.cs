/*
 * Shows visual feedback for the player. A shadow is visible only while grounded, one-off effects
 * spawn on landing and hits, and attached effects switch on and off as props are gained and
 * expire. Apart from the shadow, which is checked every frame, it reacts to Run_Player delegates
 * subscribed in Start rather than polling.
 */
using UnityEngine;

public class Run_PlayerEffect : MonoBehaviour {

	public  Run_Effect      groundEffect;

	public  Run_Effect      hitEffect;

	public  Run_Effect      getMagnetEffect;

	public  GameObject      shadow;

	public  Run_Effect      getGoldEffect;

	public  Run_Effect      jetCansEffect;

	public  Run_Effect      operationReversedEffect;

	public  Run_Effect      superManEffect;

	private Run_Player      player;

	void    Start()
	{
		player  = GetComponent<Run_Player>();
		player.onGrounded   += OnGrounded;
		player.onHit        += OnHit;
		player.onPropsGet   += OnPropsGet;
		player.onPropsEffectStop += OnPropsStop;
	}

	// Update is called once per frame
	void    Update()
	{
		if (player.isGrounded)
		{
			shadow.SetActive(true);
		}
		else
		{
			shadow.SetActive(false);
		}
	}

	/// <summary>
	/// Spawns a copy of the prefab at the given position and parents it to the player so it travels
	/// with the run; an empty slot is skipped.
	/// </summary>
	private void    AddEffect(Run_Effect addEffect, Vector3 addPosition)
	{
		if (addEffect   == null)
		{
			return;
		}
		GameObject   effObj  = GameObject.Instantiate(addEffect.gameObject, addPosition, Quaternion.identity) as GameObject;
		effObj.transform.parent = transform;
	}

	void    OnGrounded()
	{
		// The landing effect appears at the player's pivot, while hits use the contact point.
		AddEffect(groundEffect, transform.position);
	}

	void    OnHit(Vector3   hitPosition)
	{
		AddEffect(hitEffect, hitPosition);
	}

	void    OnPropsGet(Run_PropsType    getType)
	{
		switch (getType)
		{
		case Run_PropsType.Gold:
			if (getGoldEffect   != null)
			{
				getGoldEffect.Play();
			}
			break;
		case Run_PropsType.Magnet:
			if (getMagnetEffect != null)
			{
				getMagnetEffect.Play();
			}
			break;

		case Run_PropsType.JetCans:
			if (jetCansEffect   != null)
			{
				jetCansEffect.Play();
			}
			break;

		case Run_PropsType.OperationReversed:
			if (operationReversedEffect != null)
			{
				operationReversedEffect.Play();
			}
			break;

		case Run_PropsType.Superman:
			if (superManEffect != null)
			{
				superManEffect.Play();
			}
			break;
		}
	}

	void    OnPropsStop(Run_PropsType   stopType)
	{
		// Gold has no stop case because it never becomes a timed effect.
		switch (stopType)
		{
		case Run_PropsType.Magnet:
			if (getMagnetEffect != null)
			{
				getMagnetEffect.Hide();
			}
			break;
        
		case Run_PropsType.JetCans:
			if (jetCansEffect   != null)
			{
				jetCansEffect.Hide();
			}
			break;

		case Run_PropsType.OperationReversed:
			if (operationReversedEffect != null)
			{
				operationReversedEffect.Hide();
			}
			break;

		case Run_PropsType.Superman:
			if (superManEffect  != null)
			{
				superManEffect.Hide();
			}
			break;
		}
	}
}
