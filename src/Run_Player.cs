/*
 * Drives a three-lane runner character. Each frame, unless dead, it reads the game manager's state
 * and builds a per-frame moveDirection from forward speed, queued lane shifts, flying or gravity,
 * then passes it to the CharacterController. Input (keys in the editor, swipes elsewhere) feeds
 * Jump, Down and LaneChange. These set shared flags and the lane queue, which Gaming consumes on
 * later frames. Pickups from trigger contacts become timed PropActivate entries that hold the
 * magnet, jet, superman, double-score and reversed flags until Update expires them. Delegate
 * fields broadcast jumps, landings, lane changes, hits and prop changes to the animation, audio
 * and effect components.
 */
using UnityEngine;
using System.Collections.Generic;

public  class Run_Player : MonoBehaviour {

	public enum   PlayerStatus
	{
		Wait,
		Runing,
		StartSuperMan,
		SuperMan,
		Death,
	}

	/// <summary>
	/// One queued lane shift. Only its direction is stored, because MoveToLane computes the target
	/// x from currentRoadID when it processes the entry.
	/// </summary>
	public class  LaneChangeData
	{
		public  bool    leftMove;
	}

	public delegate void    OnDown();
	public delegate void    OnFalling();
	public delegate void    OnGrounded();
	public delegate void    OnHit(Vector3 hitPosition);
	public delegate void    OnJump();
	public delegate void    OnLaneChangeEnd();
	public delegate void    OnLaneChangeStart();
	public delegate void    OnPropActivateAdd(PropActivate addActivate);
	public delegate void    OnPropActivateRemove(PropActivate removeActivate);
	public delegate void    OnPropsEffectStop(Run_PropsType type);
	public delegate void    OnPropsGet(Run_PropsType type);



	/// <summary>
	/// Multicast callbacks that other components join with +=. Every raise site checks for null
	/// first, so having no listener is fine.
	/// </summary>
	public  OnJump    onJump;
	public  OnDown    onDown;
	public  OnFalling    onFalling;
	public  OnGrounded    onGrounded;
	public  OnLaneChangeStart    onLaneChangeStart;
	public  OnLaneChangeEnd    onLaneChangeEnd;
	public  OnHit    onHit;
	public  OnPropsGet    onPropsGet;
	public  OnPropsEffectStop    onPropsEffectStop;
	public  OnPropActivateAdd    onPropActivateAdd;
	public  OnPropActivateRemove    onPropActivateRemove;

	private void    OnJumpEvent()
	{
		Debug.Log("OnJump");
	}

	private void    OnFallingEvent()
	{
		Debug.Log("OnFalling");
	}

	private void    OnGroundedEvent()
	{
		Debug.Log("OnGrounded");
	}

	public  GameObject    playerUIModel;

	/// <summary>
	/// This class checks only Death, which stops Update and blocks further obstacle handling; other
	/// values are just stored.
	/// </summary>
	public  PlayerStatus    playerStatus;

	/// <summary>
	/// When true, trigger and collider contacts are ignored, so this player never picks up props or
	/// gets hit.
	/// </summary>
	public  bool    isAI;

	/// <summary>
	/// Forward speed in units per second. Move scales it by 1.3 with jet cans and by 1.5 with
	/// superman.
	/// </summary>
	public  float   speed = 12.0f;

	/// <summary>
	/// Initial upward speed in units per second that Jump gives to verticalSpeed, not a height.
	/// </summary>
	public  float   jumpHeight = 12.0f;

	public  float   gravity = 20.0f;

	/// <summary>
	/// Lane spacing. A lane's x is currentRoadID times this value, so -4, 0 or 4 with the default.
	/// </summary>
	public  float   roadWidth = 4.0f;

	/// <summary>
	/// Ceiling y for Fly. Pickups set it to 3.5 for jet cans or 12 for superman.
	/// </summary>
	private float   flyHeight = 3;

	private bool    _isMagnet;

	private bool    _isJetCans;

	private bool    _isSuperman;

	private bool    _isScoreX2;

	private bool    _isOperationReversed;

	/// <summary>
	/// FIFO of pending lane shifts. MoveToLane works on the head, and AddLaneChangeData may replace
	/// the tail.
	/// </summary>
	private List<LaneChangeData>    laneChangeData = new List<LaneChangeData>();

	/// <summary>
	/// Timed prop effects in force. Gold is never added, and a type appears at most once because a
	/// repeat pickup refreshes the existing entry.
	/// </summary>
	private List<PropActivate>       propActivate = new List<PropActivate>();

	/// <summary>
	/// Per-frame displacement handed to controller.Move, not a velocity; Gaming zeroes it at the
	/// start of each frame.
	/// </summary>
	private Vector3  moveDirection = Vector3.zero;

	/// <summary>
	/// Remembers whether the previous Gravity call saw the player airborne, so takeoff and landing
	/// can be detected as edges.
	/// </summary>
	private bool    inTheAir;

	private bool    isJump;

	/// <summary>
	/// True from a touch press until its first recognized swipe, so each press yields at most one
	/// action.
	/// </summary>
	private bool    playerInputing;

	private float   inTheAirTime;

	private float   verticalSpeed;

	/// <summary>
	/// Buffered jump. It is set when Jump is pressed but cannot start, and Gaming consumes it on a
	/// later grounded frame.
	/// </summary>
	private bool    groundAutoJump;

	private bool    isDown;

	private float   downTimeNote;

	/// <summary>
	/// Controller shape saved in Start so CancelDown can restore it after Down shrinks it.
	/// </summary>
	private float   controllerHeight;

	private Vector3 controllerCenter;

	/// <summary>
	/// The head of the lane queue seen last frame. A different head means a new shift, which raises
	/// onLaneChangeStart.
	/// </summary>
	private LaneChangeData  curLaneChaneData;

	/// <summary>
	/// Target lane, from -1 (left) to 1 (right). LaneChange updates it as soon as a shift is
	/// queued, before the player arrives.
	/// </summary>
	private int     currentRoadID;

	private CharacterController controller;

	private Run_PlayerAnimator  playerAnimator;

	private Vector2     mouseButtonDownPos;

	public  bool    isMagnet
	{
		get
		{
			return  _isMagnet;
		}
	}

	public  bool    isJetCans
	{
		get
		{
			return  _isJetCans;
		}
	}

	public  bool    isSuperMan
	{
		get
		{
			return  _isSuperman;
		}
	}
	
	public	bool    isScoreX2
	{
		get
		{
			return  _isScoreX2;
		}
	}

	public  bool	isOperationReversed
	{
		get
		{
			return  _isOperationReversed;
		}
	}

	/// <summary>
	/// Reads the controller cached in Start, so it is not usable before Start has run.
	/// </summary>
	public  bool    isGrounded
	{
		get
		{
			return  controller.isGrounded;
		}
	}

	/// <summary>
	/// Only Runing triggers an animation (run); other statuses are just stored.
	/// </summary>
	public  void    SetPlayerStatus(PlayerStatus    setStatus)
	{
		playerStatus = setStatus;

		if (setStatus == PlayerStatus.Runing)
		{
			playerAnimator.Play(Run_PlayerAnimator.AnimationType.run);
		}
	}

	void Awake()
	{
		// Hooks logging handlers. Other components add their own handlers with += alongside these.
		onJump += OnJumpEvent;
		onFalling += OnFallingEvent;
		onGrounded += OnGroundedEvent;
	}

	void    Start()
	{
		controller          = GetComponent<CharacterController>();
		playerAnimator      = GetComponent<Run_PlayerAnimator>();

		controllerHeight    = controller.height;
		controllerCenter    = controller.center;
	}

	void	Update()
	{
		if (playerStatus    == PlayerStatus.Death)
		{
			return;
		}

		Run_GameManger.GameStatus   gameStatus  = Run_GameManger.instance.gameStatus;

		switch (gameStatus)
		{
		// Before the game starts, gravity runs so the player settles onto the ground, and no
		// forward speed is added.
		case Run_GameManger.GameStatus.Wait:
			Gravity();

			controller.Move(moveDirection);
			break;
		// During the start phase the player runs forward and falls but takes no input and makes no
		// lane shifts.
		case Run_GameManger.GameStatus.StartGame:
			Move();
			Gravity();

			controller.Move(moveDirection);
			break;
		case Run_GameManger.GameStatus.Gaming:
			Gaming();
			break;
		case Run_GameManger.GameStatus.GameOver:
			break;
		}

		// Expires timed props. For example, an entry picked up at 10 s with effectTime 5 stops on
		// the first frame after 15 s.
		for (int    i = 0; i < propActivate.Count; i++)
		{
			PropActivate    activate  = propActivate[i];

			if (Time.time - activate.getTime > activate.effectTime)
			{
				StopPropsActivate(activate);
			}
		}
	}

	private void    PlayerInput()
	{
		if (Application.isEditor)
		{
			if (Input.GetKeyDown(KeyCode.A))
			{
				LaneChange(true);
			}
			if (Input.GetKeyDown(KeyCode.D))
			{
				LaneChange(false);
			}
			if (Input.GetKeyDown(KeyCode.W))
			{
				Jump();
			}
			if (Input.GetKeyDown(KeyCode.S))
			{
				Down();
			}
		}
		else
		{
			if (Input.GetMouseButtonDown(0))
			{
				mouseButtonDownPos  = Input.mousePosition;
				playerInputing      = true;
			}

			// Swipe threshold is 2% of screen width on both axes, e.g. 21.6 px on a 1080 px wide
			// screen.
			float   distance        = Screen.width * 0.02f;

			if (Input.GetMouseButton(0))
			{
				if (playerInputing)
				{
					Vector2     pos = Input.mousePosition;

					// Horizontal swipes are tested before vertical ones, so a diagonal drag past
					// the threshold on both axes changes lane.
					if (pos.x     - mouseButtonDownPos.x > distance)
					{
						LaneChange(false);
						playerInputing = false;
					}
					else
						if (mouseButtonDownPos.x - pos.x  > distance)
					{
						LaneChange(true);
						playerInputing = false;
					}
					else
							if (pos.y - mouseButtonDownPos.y  > distance)
					{
						Jump();
						playerInputing = false;
					}
					else
								if (mouseButtonDownPos.y   - pos.y > distance)
					{
						Down();
						playerInputing = false;
					}
				}
			}
		}
	}

	private void    Gaming()
	{
		// Because each part below writes only its own axis, starting from zero means any axis
		// nobody sets stays still this frame.
		moveDirection   = Vector3.zero;
		Move();

		if (laneChangeData.Count  > 0)
		{
			MoveToLane();
		}

		PlayerInput();

		// A jump pressed in the air fires on a grounded frame after Gravity has registered the
		// landing and cleared isJump.
		if (groundAutoJump)
		{
			if (isGrounded && !isJump)
			{
				Jump();
			}
		}

		if (isDown)
		{
			// A crouch lasts 0.4 s unless a jump cancels it earlier.
			if (Time.time - downTimeNote  >= 0.4f)
			{
				CancelDown();
			}
		}

		// Flying replaces gravity, so verticalSpeed is left unchanged while either prop lasts.
		if (isJetCans)
		{
			Fly();
		}
		else
			if (isSuperMan)
		{
			Fly();
		}
		else
		{
			Gravity();
		}

		controller.Move(moveDirection);
	}

	private void    Fly()
	{
		// Rises at 7 units per second; at 50 fps each step is 0.14.
		float   moveY       = Time.deltaTime * 7;
		int     flyType     = 1;

		float   maxY        = flyHeight;
		float   toY         = flyType  * moveY + transform.position.y;

		bool    over        = false;

		// Once the next step would reach flyHeight, the player is snapped to it. moveDirection.y
		// then stays at the zero set by Gaming, so the player hovers.
		if (toY >= maxY)
		{
			over    = true;
		}

		if (over)
		{
			transform.position = new Vector3(transform.position.x, maxY, transform.position.z);
		}
		else
		{
			moveDirection.y = moveY * flyType;
		}
	}

	private void    Gravity()
	{
		// verticalSpeed is in units/s; it falls by gravity each airborne frame, e.g.
		// 12 - 20*0.02 = 11.6.
		float   moveY = verticalSpeed * Time.deltaTime;
		moveDirection.y = moveY;

		//是否在地面

		if (!isGrounded)    //不在地面
		{
			//是否在空中
			if (!inTheAir)  //不在空中，进入空中
			{
				inTheAirTime = Time.time;
			}

			float   val = verticalSpeed - gravity * Time.deltaTime;

			// onFalling fires when vertical speed turns negative after a jump. It also fires on
			// the first airborne frame after walking off an edge, when speed is already -1 from
			// the ground.
			if (val < 0)
			{
				if (verticalSpeed < 0 && inTheAir)
				{
				}
				else
				{
					if (onFalling != null)
					{
						onFalling();
					}
				}
			}

			verticalSpeed = val;

			inTheAir = true;
		}
		else //在地面
		{
			if (inTheAir)
			{
				if (isJump)
				{
					isJump = false;
				}

				// A small downward speed keeps each Move pressing into the ground, so the
				// controller's isGrounded stays true on later frames.
				verticalSpeed = -1;
				inTheAir     = false;

				if (onGrounded != null)
				{
					onGrounded();
				}

				Debug.Log("Is Grounded!");
			}
		}
	}

	private void    Move()
	{
		// Superman is checked last, so with both props the 1.5 factor wins: 12 becomes 18 rather
		// than 15.6.
		float   targetSpeed = speed;

		if (isJetCans)
		{
			targetSpeed =  speed * 1.3f;
		}

		if (isSuperMan)
		{
			targetSpeed =  speed * 1.5f;
		}

		moveDirection.z = targetSpeed * Time.deltaTime;
	}

	private void    MoveToLane()
	{
		if (laneChangeData.Count <= 0)
		{
			return;
		}

		// When the opposite-direction rule replaces the in-progress head entry, it counts as a new
		// shift here and onLaneChangeStart fires again.
		if (curLaneChaneData != laneChangeData[0])
		{
			curLaneChaneData = laneChangeData[0];

			if (onLaneChangeStart != null)
			{
				onLaneChangeStart();
			}
		}

		float   adjustVal = Time.deltaTime * 7;
		int     moveType = curLaneChaneData.leftMove ? -1 : 1;

		// The target is the latest lane, not one step per entry. From lane 1, two quick lefts send
		// the first entry straight to x = -4, and the second entry finishes on its first frame.
		float   maxX = currentRoadID  * roadWidth;
		float   tagX = moveType * adjustVal + transform.position.x;

		bool    over = false;

		// The shift is done when this step would reach or pass the target; the player is then
		// snapped exactly onto it.
		if (curLaneChaneData.leftMove)
		{
			if (tagX <= maxX)
			{
				over = true;
			}
		}
		else
		{
			if (tagX >= maxX)
			{
				over = true;
			}
		}

		if (over)
		{
			laneChangeData.Remove(curLaneChaneData);
			curLaneChaneData = null;

			transform.position = new Vector3(maxX, transform.position.y, transform.position.z);

			if (onLaneChangeEnd != null)
			{
				onLaneChangeEnd();
			}
		}
		else
		{
			moveDirection.x = adjustVal * moveType;
		}
	}

	private void    Jump()
	{
		// A jump needs ground contact and no jump in progress. Otherwise the press is buffered,
		// except while flying.
		if (isJump == false && controller.isGrounded == true)
		{
			// Ends any crouch first so the jump starts with the full-height controller.
			CancelDown();
			verticalSpeed = jumpHeight;
			isJump = true;

			playerAnimator.Play(Run_PlayerAnimator.AnimationType.jumpUp);

			groundAutoJump = false;

			if (onJump != null)
			{
				onJump();
			}
		}
		else
		{
			if (!isSuperMan && !isJetCans)
			{
				groundAutoJump = true;
			}
		}
	}

	private void    Down()
	{
		// Crouching is refused while flying or already crouched. Starting a crouch clears any
		// buffered jump.
		if (isDown == false && !isSuperMan && !isJetCans)
		{
			groundAutoJump = false;
			isDown         = true;
			downTimeNote   = Time.time;

			playerAnimator.Play(Run_PlayerAnimator.AnimationType.downMove);
			// Shrinks the capsule to height 0.2 with center 0.1, so its bottom stays at the
			// object's origin while its top drops.
			controller.height = 0.2f;
			controller.center = new Vector3(0, 0.1f, 0);

			if (onDown != null)
			{
				onDown();
			}
		}
	}

	private void    CancelDown()
	{
		playerAnimator.Play(Run_PlayerAnimator.AnimationType.cancelDown);

		controller.height = controllerHeight;
		controller.center = controllerCenter;

		isDown = false;
	}

	private void    LaneChange(bool left)
	{
		// Any lane input cancels a buffered jump.
		groundAutoJump = false;

		// Reversed controls swap left and right before the lane bounds are checked.
		if (isOperationReversed == true)
		{
			left = !left;
		}

		if (left)
		{
			// Lanes run from -1 to 1. Input past the edge is ignored and queues nothing.
			if (currentRoadID > -1)
			{
				LaneChangeData    addData = new LaneChangeData();
				--currentRoadID;

				addData.leftMove = true;
				AddLaneChangeData(addData);

				playerAnimator.Play(Run_PlayerAnimator.AnimationType.leftMove);
			}
		}
		else
		{
			if (currentRoadID < 1)
			{
				LaneChangeData    addData = new LaneChangeData();
				++currentRoadID;

				addData.leftMove = false;
				AddLaneChangeData(addData);

				playerAnimator.Play(Run_PlayerAnimator.AnimationType.rightMove);
			}
		}
	}

	private void    AddLaneChangeData(LaneChangeData    addData)
	{
		// An opposite shift replaces the last pending one instead of queueing. From lane 0, a left
		// then a right leaves only the right, and currentRoadID is already back at 0, so the
		// player heads to the original lane.
		if (laneChangeData.Count > 0)
		{
			LaneChangeData    lastData = laneChangeData[laneChangeData.Count  - 1];

			if (lastData.leftMove == !addData.leftMove)
			{
				laneChangeData[laneChangeData.Count - 1] = addData;
			}
			else
			{
				laneChangeData.Add(addData);
			}
		}
		else
		{
			laneChangeData.Add(addData);
		}
	}

	private void    AddPropsActivate(Run_Props props)
	{
		// A repeat pickup of an active type only restarts its timer and returns, so onPropsGet is
		// not raised again.
		for (int    i = 0; i < propActivate.Count; i++)
		{
			if (propActivate[i].propsType == props.propsType)
			{
				propActivate[i].getTime = Time.time;
				return;
			}
		}

		if (onPropsGet != null)
		{
			onPropsGet(props.propsType);
		}
		
		bool    active  = false;

		//道具获得逻辑开始

		switch (props.propsType)
		{
		// Gold adds to the run's count and never becomes a timed effect.
		case Run_PropsType.Gold:
			Run_GameManger.instance.getGamingData.getGold += 1;
			break;
		case Run_PropsType.Magnet:
			playerAnimator.PlayMagnet();
			_isMagnet = true;
			Debug.Log("Get Props:Magnet");
			active = true;
			break;

		case Run_PropsType.JetCans:
			_isJetCans = true;
			// Superman's greater height holds while it lasts.
			if (!_isSuperman)
			{
				flyHeight = 3.5f;
			}
			Debug.Log("Get Props:JetCans");
			active = true;
			break;

		case Run_PropsType.Superman:
			_isSuperman = true;
			flyHeight = 12;
			Debug.Log("Get Props:SuperMan");
			active = true;
			break;
	
		case Run_PropsType.ScoreX2:
			_isScoreX2 = true;
			Debug.Log("Get Props:ScoreX2");
			active = true;
			break;

		case Run_PropsType.OperationReversed:
			_isOperationReversed = true;
			Debug.Log("GetProps:OperationReversed");
			active = true;
			break;
		}

		//道具获得逻辑结束

		if (active == true)
		{

			// Each timed prop gets an entry carrying the pickup time and duration, which Update
			// checks for expiry.
			PropActivate    getProps    = new PropActivate(props);
			propActivate.Add(getProps);

			if (onPropActivateAdd != null)
			{
				onPropActivateAdd(getProps);
			}
		}
	}

	private void    StopPropsActivate(PropActivate    stopActivate)
	{
		// Entries already removed are ignored, so a stop is applied only once.
		if (propActivate.Contains(stopActivate))
		{
			//效果停止开始
			switch (stopActivate.propsType)
			{
			case Run_PropsType.Magnet:
				playerAnimator.StopMagnet();
				_isMagnet = false;
				break;
			case Run_PropsType.JetCans:
				_isJetCans = false;
				Debug.Log("Stop Props:JetCans");
				break;
			case Run_PropsType.Superman:
				_isSuperman = false;
				Debug.Log("Stop Props:Superman");
				break;
			case Run_PropsType.ScoreX2:
				_isScoreX2 = false;
				break;
			case Run_PropsType.OperationReversed:
				_isOperationReversed = false;
				break;
			default:
				break;
			}
			//效果停止结束

			propActivate.Remove(stopActivate);
			
			// Listeners run after the flag is cleared and the entry removed, so HaveProps already
			// returns false for that type.
			if (onPropActivateRemove != null)
			{
				onPropActivateRemove(stopActivate);
			}
			if (onPropsEffectStop != null)
			{
				onPropsEffectStop(stopActivate.propsType);
			}
		}
	}

	public  bool    HaveProps(Run_PropsType propsType)
	{
		for (int    i = 0; i < propActivate.Count; i++)
		{
			if (propActivate[i].propsType == propsType)
			{
				return true;
			}
		}

		return  false;
	}

	void    OnTriggerEnter(Collider other)
	{
		if (isAI)
		{
			return;
		}

		switch (other.tag)
		{
		case "Obstacle":
			break;
		// The prop is told it was collected after its effect is applied. IsGet hides it and plays
		// its pickup sound.
		case "Props":
			Run_Props   props       = other.GetComponent<Run_Props>();

			AddPropsActivate(props);
			Debug.Log("PropsHit");
			props.IsGet();
			break;
		default:
			break;

		}
	}

	void    OnControllerColliderHit(ControllerColliderHit hit)
	{
		if (isAI)
		{
			return;
		}
		
        switch (hit.collider.tag)
		{
		case "Obstacle":
			// After death, further obstacle contacts are ignored, so this path calls GameOver only
			// once.
			if (playerStatus    == PlayerStatus.Death)
			{
				return;
			}
			bool    hited   = false;

			Vector3 moveDir = hit.moveDirection;

			// Side hits push the player back the other way, also under reversed controls, which
			// LaneChange would otherwise swap; only a nearly head-on hit (normal within 10 degrees
			// of backward) kills.
			if (moveDir.x < 0)
			{
				LaneChange(isOperationReversed);
				hited   = true;
			}
			if (moveDir.x > 0)
			{
				LaneChange(!isOperationReversed);
				hited   = true;
			}

			if (moveDir.z > 0)
			{
				// Angle between the contact normal and -z. A flat wall facing the player gives 0
				// degrees; at 10 degrees or more the forward contact is not fatal.
				float   angle   = Vector3.Angle(Vector3.back, hit.normal.normalized);

				if (angle < 10)
				{
					playerAnimator.Play(Run_PlayerAnimator.AnimationType.death);

					Run_GameManger.instance.GameOver();
					SetPlayerStatus(PlayerStatus.Death);
					hited   = true;
				}
			}

			// The hit callback fires only for a side push or a death, and passes the contact
			// point.
			if (onHit != null)
			{
				if (hited)
				{
					onHit(hit.point);
				}
			}

			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Snapshot of one pickup. The type, time and duration are value copies taken from the
	/// Run_Props in the constructor.
	/// </summary>
	public  class   PropActivate
	{
		public  float   getTime;
		public  float   effectTime;
		public  Run_PropsType   propsType   = Run_PropsType.Magnet;

		public  PropActivate(Run_Props  props)
		{
			propsType   = props.propsType;
			getTime     = Time.time;
			effectTime  = props.effectTime;
		}
	}
}
