using UnityEngine;

public class Run_AIPlayer : MonoBehaviour {

    private Run_PlayerAnimator playerAnimator;

	// Use this for initialization
	void Start () {
        playerAnimator = GetComponent<Run_PlayerAnimator>();
        // Subscribes in Start, so Run_GameManger.instance must already be set by its Awake.
        Run_GameManger.instance.getPlayer.onJump += OnJump;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void OnJump()
    {
        playerAnimator.Play(Run_PlayerAnimator.AnimationType.jumpUp);
    }
}
