/*
 * Follows the player during the StartGame and Gaming states, easing its height and sideways
 * position while holding depth at a fixed offset, and plays shake or landing clips on player
 * events. Once its yaw reaches straight ahead it sets isGamingView, which Run_GameManger waits for
 * before entering Gaming.
 */
using UnityEngine;

public class Run_Camera : Cyvotor_ComponentSingletonObject<Run_Camera> {

    public Transform startView;

    public float hight;
    public float distance;
    public Vector3 angle;

    bool _isGamingView;
    public bool isGamingView { get { return _isGamingView; } }

    Run_Player player;

    Vector3 playerPos;

    Animation animation;

    // Use this for initialization
    void Start () {
        animation = GetComponent<Animation>();
        player = Run_GameManger.instance.player;
        transform.position = startView.position;
        transform.eulerAngles = startView.eulerAngles;

        player.onHit += OnPlayerHit;
        player.onGrounded += OnPlayerGrounded;
	}

    /// <summary>
    /// Runs in LateUpdate so it reads the player's position after this frame's movement.
    /// </summary>
    void LateUpdate()
    {
        switch (Run_GameManger.instance.gameStatus)
        {
            case Run_GameManger.GameStatus.Wait:
                break;
            case Run_GameManger.GameStatus.StartGame:
            case Run_GameManger.GameStatus.Gaming:
                playerPos = player.transform.position;
                UpdateCamera();
                break;
        }
    }

    private void UpdateCamera()
    {
        var playerHight = transform.position.y;


        // The height target stays at the camera's own height while the player is in the air, so
        // ordinary jumps don't move it. It follows when the player is grounded, is using a
        // power-up, or is more than 4 units away vertically, using half the hight offset during
        // power-ups.
        if (player.isGrounded || player.isJetCans || player.isSuperMan || Mathf.Abs(player.transform.position.y - transform.position.y) > 4)
        {
            playerHight = playerPos.y + hight;

            if (player.isJetCans || player.isSuperMan)
                playerHight = playerPos.y + hight * 0.5f;
        }

        var cameraHight = transform.position.y;
        // Eases toward the target, e.g. a camera at 10 with target 13 and deltaTime 0.02 moves to
        // 10 + 3 * 0.08 = 10.24.
        cameraHight += (playerHight - cameraHight) * Time.deltaTime * 4;

        var x = transform.position.x;
        x += (playerPos.x - transform.position.x) * Time.deltaTime * 7;

        // playerPos is reused here to hold the new camera position; z is not eased but set
        // directly to the player's z plus distance.
        playerPos = new Vector3(x, cameraHight, playerPos.z + distance);
        transform.position = playerPos;

        // While yaw is more than 0.2 degrees from 0, the camera aims at a point 2 units up at x 0
        // and the player's z; once inside that band, isGamingView becomes true.
        if (transform.eulerAngles.y > 0.2f && transform.eulerAngles.y < 359.8f)
            transform.LookAt(new Vector3(0, 0, player.transform.position.z) + Vector3.up * 2);
        else
            _isGamingView = true;
    }

    private void OnPlayerHit(Vector3 hitPosition)
    {
        animation.Play("CameraShake");
    }

    private void OnPlayerGrounded()
    {
        animation.Play("CameraGround");
    }

    [ContextMenu("SaveSetting")]
    public void SaveSetting()
    {
        // Captures the current pose; distance stores the absolute z, which UpdateCamera later adds
        // to the player's z.
        hight = transform.position.y;
        distance = transform.position.z;
        angle = transform.eulerAngles;
    }

    [ContextMenu("SetToSetting")]
    public void SetToSetting()
    {
        // Zeroes the target so one UpdateCamera step places the camera relative to the origin.
        playerPos = Vector3.zero;
        UpdateCamera();
    }
}
