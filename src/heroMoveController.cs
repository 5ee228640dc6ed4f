/*
 * Drives a third-person hero that runs relative to the camera, stops at walls, and climbs onto or
 * drops off obstacles found by raycasts. Input arrives through setStateRun and jumpOnCollider.
 * While the hero is free, Update calls checkActiveAction each frame; it probes ahead, picks a jump
 * kind and target, and sets the letJump and letFlip flags through the level manager. A jump then
 * runs as a chain of timed phases. setState sets Animator parameters, an Invoke of setNextState
 * ends each phase, and while a phase lasts Update shifts the whole body so that a foot or the
 * hands stay fixed in world space. The string fields state, jumpUnlocked, stopPositionAround and
 * xyStandUp carry the current phase from one frame to the next.
 */
using pkflightdll;
using UnityEngine;

public class heroMoveController : MonoBehaviour
{
	/// <summary>
	/// Name of the last state passed to setState; other methods compare it with "stay" and "run" to
	/// decide whether a new state has to be set.
	/// </summary>
	[HideInInspector] public string state = "stay";
	[HideInInspector] public moveHeroStats stats;
	[HideInInspector] public flipPositionOptions flipPositionOptions;
	/// <summary>
	/// Set by checkActiveAction from the obstacle hit, then raised and stepped onto the top in
	/// Update's stand-up phase.
	/// </summary>
	[HideInInspector] public Vector3 targetJump;//на каком расстоянии от препятствия герой остановится в моменте прыжка.
	public float speedRun;
	/// <summary>
	/// Body points used as world anchors: index 0 is pinned in the footLeft phase, index 1 in
	/// footRight and landing, and index 2 in hands. Indexes 0 and 1 also carry box colliders that
	/// are enabled only while dropping off an edge.
	/// </summary>
	public Transform[] transformPart = new Transform[3];

	/// <summary>
	/// Stays true for the length of the current phase; each phase sets it and schedules
	/// setNextState, and Update moves on once it turns false.
	/// </summary>
	bool nextState;//разрешение на смену стейта с задержкой
	cameraController cameraControllerScript;
	Transform cameraTransform;
	Animator currentAnimator;
	/// <summary>
	/// Jump kind chosen by checkActiveAction: empty, "low", "high", "very high" or "bottomJump".
	/// During a very high climb, Update rewrites it to "high".
	/// </summary>
	string jumpUnlocked;
	float speedJump;//скорость передвижения при прыжке в сторону target
	bool jump;//герой в моменте прыжка
	Rigidbody currentRigidbody;
	/// <summary>
	/// Which body point Update keeps fixed: "footLeft", "footRight", "hands" or empty. The glide to
	/// targetJump runs only while it is empty.
	/// </summary>
	string stopPositionAround;
	/// <summary>
	/// World position the pinned point must keep; it is captured when a phase starts.
	/// </summary>
	Vector3 prevStopPositionAround;
	int timerToRotate;
	GameObject lookDot;//направление к объекту препятствия.
	/// <summary>
	/// True once the hands phase has switched to the stand-up animation. It selects the second
	/// hands branch and, on the next arrival at targetJump, the foot landing instead of another
	/// hang.
	/// </summary>
	bool standUp;
	string xyStandUp;//перемещение при приземлении(хваты снизу).
	bool vh;//доп. позиционирование при прыжке на препятствия очень высоко.
	bool waitForAction;//ожидание анимации для выполнения прыжка.
	Vector3 vergeTarget;//кординаты края препятствия.
	public string moveDirection;//текущее направление бега(пусто - стоп).
	bool waitForStayEnded;//возможность выполнения прыжка только после анимации "stay"
	string prevRunDirection;//направление бега в предыдущем кадре, для избежания повторного входа в стейт.
	/// <summary>
	/// Shared by every raycast in the class; each use overwrites it.
	/// </summary>
	RaycastHit hit;
	Ray raycast;
	bool landing;//приземляется после прыжка вниз.
	bool landingAnimate;//анимация приземления.
	Collider currentColliderLanding;//препятствие, с которого выполняется прыжок вниз.

	/// <summary>
	/// waitForStayEnded starts true, so a first jump needs no idle wait. lookDot is an empty child
	/// object used only as a LookAt target when turning toward a point.
	/// </summary>
	void Start()
	{
		waitForStayEnded = true;	
		cameraTransform = Camera.main.transform;
		currentAnimator = GetComponent<Animator>();
		currentRigidbody = GetComponent<Rigidbody>();
		cameraControllerScript = Camera.main.GetComponent<cameraController>();
		lookDot = new GameObject();
		lookDot.transform.parent = transform;
	}

	/// <summary>
	/// Both setters store the flag in stats and notify the level manager on every call, including
	/// the calls from checkActiveAction on each free frame where the value may not change.
	/// </summary>
	public void setLetFlip(bool target)
	{
		stats.letFlip = target;
		levelManager.currentLevelManager.changeLetFlipCallback();
	}

	public void setLetJump(bool target)
	{
		stats.letJump = target;
		levelManager.currentLevelManager.changeLetJumpCallback();
	}

	/// <summary>
	/// Translates a state name into Animator parameters and records it in state. Nothing at all
	/// happens while no Animator was found, and a name with no case still updates state.
	/// </summary>
	public void setState(string stateName)
	{
		if (currentAnimator != null) 
		{
			switch(stateName)
			{
					// Stopping clears the run direction and every jump flag. It also closes the
					// jump gate for 0.15 s until waitForTransitionToStayEnded runs, so a jump does
					// not start mid-transition into the idle pose.
					case "stay":
						moveDirection = string.Empty;
						prevRunDirection = string.Empty;
						currentAnimator.SetInteger("movePosition", 0);
						currentAnimator.SetBool("landing", false);
						currentAnimator.SetBool("bottomJump", false);
						currentAnimator.SetBool("standUp", false);
						currentAnimator.SetBool("lowJump", false);
						currentAnimator.SetBool("handUp0",false);
						waitForStayEnded = false;
						Invoke("waitForTransitionToStayEnded",0.15f);
						break;
					// movePosition codes: 0 idle, 1 front, 2 front_right, 3 front_left, 4 right, 5
					// left, 6 back_right, 7 back_left, 8 back. An empty or unknown direction
					// leaves the previous code in place.
					case "run":
						waitForStayEnded = false;
						switch (moveDirection)
						{
							case "front": 
							currentAnimator.SetInteger("movePosition", 1);
							break;
							case "front_right":
							currentAnimator.SetInteger("movePosition", 2);
							break;
							case "front_left":
							currentAnimator.SetInteger("movePosition", 3);
							break;
							case "back_right":
							currentAnimator.SetInteger("movePosition", 6);
							break;
							case "back_left":
							currentAnimator.SetInteger("movePosition", 7);
							break;
							case "back":
							currentAnimator.SetInteger("movePosition", 8);
							break;
							case "right":
							currentAnimator.SetInteger("movePosition", 4);
							break;
							case "left":
							currentAnimator.SetInteger("movePosition", 5);
							break;
						}
						break;
					case "lowJump":
						currentAnimator.SetBool("lowJump", true);
						break;
					case "highJump":
						currentAnimator.SetBool("jump", true);
						break;
					case "veryHighJump":		
						currentAnimator.SetBool("veryHighJump",true);
						break;
					// handUp clears jump and handUp0 clears veryHighJump, so each hang replaces
					// the takeoff flag that led to it; standUp in turn clears handUp.
					case "handUp":
						currentAnimator.SetBool("jump", false);
						currentAnimator.SetBool("handUp", true);
						break;
					case "handUp0":
						currentAnimator.SetBool("veryHighJump", false);
						currentAnimator.SetBool("handUp0",true); 
						break;
					case "standUp":
						currentAnimator.SetBool("handUp", false);
						currentAnimator.SetBool("standUp", true);
						break;
					case "bottomJump":
						currentAnimator.SetBool("bottomJump", true);
						break;
					// Landing reopens the same 0.15 s gate as stay.
					case "landing":
						currentAnimator.SetBool("landing", true);
						waitForStayEnded = false;
						Invoke("waitForTransitionToStayEnded",0.15f);
						break;
			}
			state = stateName;
		}
	}

	/// <summary>
	/// Takes the input's run-or-stop flag and ignores it during a jump, a deferred jump or a
	/// landing. Run is re-entered only when moveDirection differs from the direction last applied,
	/// so a held direction does not restart the animation each frame. Stay clears prevRunDirection,
	/// so the same direction works again after a stop.
	/// </summary>
	public void setStateRun(bool localState)
	{
		if (!jump && !waitForAction && !landing && !landingAnimate) 
		{
			if(localState)
			{
				if (moveDirection != prevRunDirection)
				{
					setState("run");
					prevRunDirection = moveDirection;
				}
			}
			else if (state != "stay")
			{
				setState("stay");
			}
		}
	}

	/// <summary>
	/// Runs 0.15 s after stay or landing. A jumpOnCollider press made during that window was
	/// deferred through waitForAction and is replayed here, and it still needs letJump to be true
	/// at that moment.
	/// </summary>
	void waitForTransitionToStayEnded ()
	{
		waitForStayEnded = true;
		if (waitForAction)
		{
			waitForAction = false;
			jumpOnCollider();	
		}
	}	

	/// <summary>
	/// Runs three blocks in order each frame: free movement with obstacle probing, the glide toward
	/// targetJump, and the pinning of a body point for the current phase. The last two can both act
	/// in the same frame when a phase ends.
	/// </summary>
	void Update() 
	{
		if (!jump && !waitForAction && !landing && !landingAnimate)
		{
			checkActiveAction();

			if (state == "run")
			{
				// The hero yaws with the camera, and the model's front is -transform.right.
				// Diagonals use 0.7 on both axes, giving about 0.99 of speedRun (0.7 × √2).
				transform.localEulerAngles = new Vector3(0f, cameraControllerScript._rotY, 0f);
				switch (moveDirection)
				{
					case "front": 
						transform.position += -transform.right * speedRun * Time.deltaTime;
					break;
					case "front_right":
						transform.position += -transform.right * speedRun * 0.7f * Time.deltaTime;
						transform.position += transform.forward * speedRun * 0.7f  * Time.deltaTime;
					break;
					case "front_left":
						transform.position += -transform.right * speedRun * 0.7f * Time.deltaTime;
						transform.position += -transform.forward * speedRun * 0.7f * Time.deltaTime;
					break;
					case "back_right":
						transform.position += transform.right * speedRun * 0.7f * Time.deltaTime;
						transform.position += transform.forward * speedRun * 0.7f * Time.deltaTime;
					break;
					case "back_left":
						transform.position += transform.right * speedRun * 0.7f * Time.deltaTime;
						transform.position += -transform.forward * speedRun * 0.7f  * Time.deltaTime;
					break;
					case "back":
						transform.position += transform.right * speedRun * Time.deltaTime;
					break;
					case "right":
						transform.position += transform.forward * speedRun * Time.deltaTime;
					break;
					case "left":
						transform.position += -transform.forward * speedRun * Time.deltaTime;
					break;
				}
			}
		}

		// The glide runs only between phases. At speedJump 9, a target 1.8 units away is reached
		// in 0.2 s; on arrival, the jump kind picks the next phase.
		if (jump && stopPositionAround == string.Empty)
		{
			if (transform.position != targetJump)
			{
				transform.position = Vector3.MoveTowards(transform.position, targetJump, speedJump * Time.deltaTime);
			}
			else
			{
				switch (jumpUnlocked)
				{
					case "low":
						// A low jump ends on the feet: the right foot is pinned for 0.23 s, then
						// footRight hands the body back to physics.
						prevStopPositionAround = transformPart[1].position;
						nextState = true;
						Invoke("setNextState", 0.23f);
						stopPositionAround = "footRight";
						setState("stay");
						break;
					case "high":
						if (!standUp)
						{
							// targetJump.y is the top minus 0.175 here, so the hands hang at about
							// the top plus 0.095, with x and z taken from where the hands are.
							prevStopPositionAround = new Vector3(transformPart[2].position.x, targetJump.y + 0.27f, transformPart[2].position.z);
							nextState = true;
							Invoke("setNextState", 0.25f);
							stopPositionAround = "hands";
							setState("handUp");

						}
						else
						{
							standUp = false;
							prevStopPositionAround = transformPart[1].position;
							nextState = true;
							Invoke("setNextState", 0.23f);
							stopPositionAround = "footRight";
							setState("stay");
						}

						break;
					case "very high":
						if (!standUp)
						{
							// A very high hang pins the hands 0.1 above where they are on arrival.
							prevStopPositionAround = new Vector3(transformPart[2].position.x, transformPart[2].position.y + 0.1f, transformPart[2].position.z);
							nextState = true;
							Invoke("setNextState", 0.25f);
							stopPositionAround = "hands";
							setState("handUp0");
						}
						break;	
				}
				// Snap exactly to the target so the pinned point is captured from a fixed body
				// position.
				transform.position = targetJump;
			}
		}
		// After a drop off an edge, the right foot stays at the touch-down point for 0.666 s; then
		// the hero idles and physics takes over again.
		if (landingAnimate)
		{
			if (nextState) 
			{
				// Moving the body by how far the anchor has drifted from its saved point cancels
				// the animation's own motion of that part. For example, an anchor saved at (1,0,0)
				// that has drifted to (1.2,0.1,0) moves the hero by (-0.2,-0.1,0).
				transform.position = new Vector3(transform.position.x - (transformPart[1].position.x - prevStopPositionAround.x), 
				transform.position.y - (transformPart[1].position.y - prevStopPositionAround.y), 
				transform.position.z - (transformPart[1].position.z - prevStopPositionAround.z));
			}
			else 
			{
				setState("stay");
				landingAnimate = false;
				currentRigidbody.isKinematic = false;				
			}
		}
		switch (stopPositionAround)
		{
			case "footLeft":
				if (nextState) 
				{
					transform.position = new Vector3(transform.position.x - (transformPart[0].position.x - prevStopPositionAround.x), 
					transform.position.y - (transformPart[0].position.y - prevStopPositionAround.y), 
					transform.position.z - (transformPart[0].position.z - prevStopPositionAround.z));
				}
				else 
				{
					// Left-foot phase over. For an up jump, the glide starts next frame. For a
					// drop, the hero is handed to physics with an impulse of 3 along
					// -transform.right, toward the edge it faces, and rides on the foot box
					// colliders instead of the capsule until OnCollisionEnter restores it.
					stopPositionAround = string.Empty;

					if (jumpUnlocked == "bottomJump")
					{
						currentRigidbody.isKinematic = false;
						currentRigidbody.AddForce(-transform.right * 3f, ForceMode.Impulse);
						GetComponent<CapsuleCollider>().enabled = false;
						GetComponent<CapsuleCollider>().height = 2f;
						transformPart[1].GetComponent<BoxCollider>().enabled = true;
						transformPart[0].GetComponent<BoxCollider>().enabled = true;
					}
				}
				break;	
			case "footRight":
				if (nextState) 
				{
					transform.position = new Vector3(transform.position.x - (transformPart[1].position.x - prevStopPositionAround.x), 
					transform.position.y - (transformPart[1].position.y - prevStopPositionAround.y),
					transform.position.z - (transformPart[1].position.z - prevStopPositionAround.z));
				}
				else
				{
					// Up jump done: free movement and probing resume next frame.
					stopPositionAround = string.Empty;
					jump = false;
					currentRigidbody.isKinematic = false;
				}
				break;	
			case "hands":
				if (!standUp)
				{
					if (nextState) 
					{
						// While hanging, only the vertical axis and the axis toward the obstacle
						// are corrected; the other horizontal axis stays free.
						switch(xyStandUp)
						{
							 case "x+":
							 case "x-":
								transform.position = new Vector3(transform.position.x - (transformPart[2].position.x - prevStopPositionAround.x), 
								transform.position.y - (transformPart[2].position.y - prevStopPositionAround.y), 
								transform.position.z);
							 break;
							 case "z-":
							 case "z+":
								transform.position = new Vector3(transform.position.x, 
								transform.position.y - (transformPart[2].position.y - prevStopPositionAround.y), 	
								transform.position.z - (transformPart[2].position.z - prevStopPositionAround.z));
							break;	
						}
						
					}
					else
					{
						// Hang over: a high climb stands up for 0.75 s. A very high climb first
						// passes through one more hang of 0.3 s and continues as a high one, so
						// this branch runs twice for it.
						if (jumpUnlocked != "very high")
						{
							standUp = true;	
							nextState = true;
							Invoke("setNextState", 0.75f);													
							setState("standUp");						
						}
						else
						{
							setState("handUp");
							nextState =true;
							Invoke("setNextState", 0.3f);
							jumpUnlocked = "high";
						}			
					}
				}
				else
				{
					if (nextState) 
					{
						switch(xyStandUp)
						{
							 case"x+":
							 case"x-":
								transform.position = new Vector3(transform.position.x - (transformPart[2].position.x - prevStopPositionAround.x), 
								transform.position.y - (transformPart[2].position.y - prevStopPositionAround.y), 
								transform.position.z);
								break;
							 case"z-":
							 case"z+":
								transform.position = new Vector3(transform.position.x, 
								transform.position.y - (transformPart[2].position.y - prevStopPositionAround.y), 
								transform.position.z - (transformPart[2].position.z - prevStopPositionAround.z));
								break;		
						}
					}
					else
					{
						// Stand-up done: raise targetJump to standing height on the top and step
						// it 0.45 toward the obstacle's interior, then clear stopPositionAround so
						// the glide carries the hero there. For high, top minus 0.175 plus 1.85
						// gives top plus 1.675. For very high, top minus 1.095 plus 2.75 gives top
						// plus 1.655, close to low's top plus 1.69.
						float stepOffset = 0.45f;
						float climbHeight;
						if (vh)
						{
							climbHeight = 2.75f;
							vh = false;
						}
						else
						{
							climbHeight = 1.85f;
						}
						switch (xyStandUp)
						{
							case "x+":											
								targetJump = new Vector3(targetJump.x - stepOffset, targetJump.y + climbHeight, targetJump.z);
								break;
							case "x-":
								targetJump = new Vector3(targetJump.x + stepOffset, targetJump.y + climbHeight, targetJump.z);						
								break;
							case "z-":
								targetJump = new Vector3(targetJump.x, targetJump.y + climbHeight, targetJump.z + stepOffset);
								break;
							case "z+":
								targetJump = new Vector3(targetJump.x, targetJump.y + climbHeight, targetJump.z - stepOffset);
								break;
						}
						stopPositionAround = string.Empty;
					}
				}
				break;	
		}
	}

	/// <summary>
	/// Probes in three steps. A short ray at foot height along the run direction stops the hero at
	/// walls. A downward ray just ahead finds a drop-off edge and, if one is found, sets up a
	/// bottom jump and returns. Otherwise, a ray pointing away from the camera classifies an
	/// obstacle by height or finds a horizontal bar. Both flags end up true only when the hero
	/// stands still.
	/// </summary>
	void checkActiveAction()
	{
		bool isHorBar = false;
		bool isJump = false;
		Vector3 jumpRayPosition;

		// Run direction in camera space, where an empty direction counts as front; only x and z
		// are used below.
		Vector3 runDirection = cameraTransform.forward;
		switch (moveDirection)
		{
				case "front_right":
					runDirection = cameraTransform.forward + cameraTransform.right;
				break;	
				case "front_left":	
					runDirection = cameraTransform.forward - cameraTransform.right;
				break;	
				case "back_right":
					runDirection = -cameraTransform.forward + cameraTransform.right;
				break;	
				case "back_left":
					runDirection = -cameraTransform.forward - cameraTransform.right;
				break;	
				case "back":
					runDirection = -cameraTransform.forward;
				break;	
				case "right": 
					runDirection = cameraTransform.right;
				break;	
				case "left":
					runDirection = -cameraTransform.right;
				break;	
		}

		// Ray starting 2.1 below the pivot, 0.7 long: any collider not tagged horizontalBar stops
		// a running hero.
		raycast = new Ray(new Vector3(transform.position.x, transform.position.y - 2.1f, transform.position.z) , new Vector3(runDirection.x, 0f,runDirection.z));
		if (Physics.Raycast(raycast, out hit, 0.7f)) 
		{
			if (hit.collider.gameObject.tag != "horizontalBar")
			{
				if (state != "stay") setState("stay");
			}		
		}
		else
		{
			// Nothing ahead, so look for a drop-off; the run direction is rebuilt the same way.
			flipPositionOptions.isHorizontalBar = false;				
			runDirection = cameraTransform.forward;
			switch (moveDirection)
			{
					case "front_right":
						runDirection = cameraTransform.forward + cameraTransform.right;
					break;	
					case "front_left":	
						runDirection = cameraTransform.forward - cameraTransform.right;
					break;	
					case "back_right":
						runDirection = -cameraTransform.forward + cameraTransform.right;
					break;	
					case "back_left":
						runDirection = -cameraTransform.forward - cameraTransform.right;
					break;	
					case "back":
						runDirection = -cameraTransform.forward;
					break;	
					case "right": 
						runDirection = cameraTransform.right;
					break;	
					case "left":
						runDirection = -cameraTransform.right;
					break;	
			}
			// Probe point 0.5 ahead at pivot height. No ground within 2.5 below it means an edge
			// lies ahead, provided the hero itself stands on something.
			jumpRayPosition = transform.position + runDirection * 0.5f;
			jumpRayPosition = new Vector3(jumpRayPosition.x, transform.position.y, jumpRayPosition.z);
			raycast = new Ray(jumpRayPosition, new Vector3(0f, -1f, 0f));
			jumpUnlocked = string.Empty;
			if (!Physics.Raycast(raycast, out hit, 2.5f))
			{
				if (Physics.Raycast (new Ray(transform.position, new Vector3(0f, -1f, 0f)), out hit, 2.5f)) 
				{
					// Finds the nearest face of the supporting collider's bounds, checking max x,
					// min x, min z and max z in that order; a later face wins only when strictly
					// closer. Example: hero at x 4.6, z 5 on bounds x 0..5, z 0..10 gives "right"
					// at 0.4.
					float distance = Mathf.Abs(transform.position.x - hit.collider.bounds.max.x);
					string edgeName = "right";
					if (Mathf.Abs(transform.position.x - hit.collider.bounds.min.x) < distance)
					{
						distance = Mathf.Abs(transform.position.x - hit.collider.bounds.min.x);
						edgeName = "left";
					}
					if (Mathf.Abs(transform.position.z - hit.collider.bounds.min.z) < distance)
					{
						distance = Mathf.Abs(transform.position.z - hit.collider.bounds.min.z);
						edgeName = "back";
					}
					if (Mathf.Abs(transform.position.z - hit.collider.bounds.max.z) < distance)
					{
						distance = Mathf.Abs(transform.position.z - hit.collider.bounds.max.z);
						edgeName = "forward";
					}

					// Within 0.75 of that face the hero is at an edge. facingEdge needs the probe
					// point on that side of the hero, and the landing point is put 1 unit beyond
					// the face.
					if (distance < 0.75f)
					{
						bool facingEdge = false;
						switch (edgeName)
						{
							case "right":
								if(jumpRayPosition.x > transform.position.x)
								{
									facingEdge = true;
								}
								jumpRayPosition = new Vector3(hit.collider.bounds.max.x + 1f, 
								transform.position.y, transform.position.z);
							break;
							case "left":
								if (jumpRayPosition.x < transform.position.x)
								{
									facingEdge = true;
								}
								jumpRayPosition = new Vector3(hit.collider.bounds.min.x - 1f, 
								transform.position.y, transform.position.z);
							break;
							case "back":
								if (jumpRayPosition.z < transform.position.z)
								{
									facingEdge = true;
								}
								jumpRayPosition = new Vector3(transform.position.x, 
								transform.position.y, hit.collider.bounds.min.z - 1f);
							break;
							case "forward":
								if (jumpRayPosition.z > transform.position.z)
								{
									facingEdge = true;
								}
								jumpRayPosition = new Vector3(transform.position.x, 
								transform.position.y, hit.collider.bounds.max.z + 1f);
							break;						
						}
						// vergeTarget is what jumpOnCollider turns the hero toward for the drop.
						vergeTarget = jumpRayPosition;
						
						if (facingEdge && state != "run" && moveDirection == string.Empty) 
						{
							setLetJump(true);
							setLetFlip(true);
						}
						else 
						{
							setLetJump(false);
							setLetFlip(false);
						}
						if (state != "stay") 
						{
							setState("stay");
						}
						// Marks a drop. currentColliderLanding lets OnCollisionEnter ignore the
						// block being left, and the flip options get the same landing point and
						// edge name.
						jumpUnlocked = "bottomJump";	
						currentColliderLanding = hit.collider;
						flipPositionOptions.position = jumpRayPosition;
						flipPositionOptions.direction = edgeName;
					}
				}
			}
		}

		if (jumpUnlocked == "bottomJump") return;
			
		// Obstacle probe: away from the camera, flattened to the ground plane, 1.8 long at foot
		// height. Horizontal bars are handled in the else branch.
		jumpRayPosition = Vector3.Normalize(transform.position - cameraTransform.position);
		jumpRayPosition = new Vector3(jumpRayPosition.x, 0f, jumpRayPosition.z);
		raycast = new Ray(new Vector3(transform.position.x, transform.position.y - 2.1f, transform.position.z), jumpRayPosition);
		if (Physics.Raycast(raycast, out hit, 1.8f)) 
		{		
			if (hit.collider.gameObject.tag != "horizontalBar")
			{	
				jumpUnlocked = string.Empty;
				float up = 0f;
				// h is the obstacle top minus (pivot y minus 2.39). h up to 2.6 is low, over 2.6
				// up to 4 is high, over 4 and under 5.2 is very high; taller obstacles give no
				// jump. Example: pivot y 2.39 and top 3 give h 3, a high jump with targetJump.y =
				// 3 + 2.39 - 2.565 = 2.825.
				if (hit.collider.bounds.max.y - (transform.position.y - 2.39f) <= 2.6f)
				{
					targetJump = new Vector3(hit.point.x, hit.collider.bounds.max.y + 2.39f - 0.7f, hit.point.z);
					up = 0.3f;
					jumpUnlocked = "low";
				}
				if (hit.collider.bounds.max.y - (transform.position.y - 2.39f)> 2.6f)
				{
					if (hit.collider.bounds.max.y - (transform.position.y - 2.39f) <= 4f)
					{
						targetJump = new Vector3(hit.point.x, hit.collider.bounds.max.y + 2.39f - 2.565f, hit.point.z);
						up = 0.55f;
						jumpUnlocked = "high";
					}
				}
				if (hit.collider.bounds.max.y - (transform.position.y - 2.39f)> 4f)
				{
					if (hit.collider.bounds.max.y - (transform.position.y - 2.39f) < 5.2f)
					{
						targetJump = new Vector3(hit.point.x, hit.collider.bounds.max.y + 2.39f - 3.485f, hit.point.z);
						up = 0.35f;
						vh = true;
						jumpUnlocked = "very high";
					}
				}
				// The obstacle must lie wholly on one side of the hero, with the hero inside its
				// extent on the other axis; standing off a corner gives no jump. The matching side
				// sets xyStandUp ("x-" when the obstacle lies toward +x), aligns targetJump with
				// the hero on the other axis, and pulls it back toward the hero by up.
				if (jumpUnlocked != string.Empty)
				{
					bool facingObstacle = false;
					if (hit.collider.bounds.min.x > transform.position.x)
					{
						if (transform.position.z > hit.collider.bounds.min.z)
						{
							if (transform.position.z < hit.collider.bounds.max.z)
							{
								targetJump = new Vector3(targetJump.x - up, targetJump.y, transform.position.z);
								xyStandUp = "x-";
								facingObstacle = true;
							}
						}
					}
					if(hit.collider.bounds.max.x < transform.position.x)
					{
						if (transform.position.z > hit.collider.bounds.min.z)
						{
							if (transform.position.z < hit.collider.bounds.max.z)
							{
								targetJump = new Vector3(targetJump.x + up, targetJump.y, transform.position.z);
								xyStandUp = "x+";
								facingObstacle = true;
							}
						}
					}
					if (hit.collider.bounds.max.z < transform.position.z)
					{
						if (transform.position.x > hit.collider.bounds.min.x)
						{
							if (transform.position.x < hit.collider.bounds.max.x)
							{
								targetJump = new Vector3(transform.position.x, targetJump.y, targetJump.z + up);
								xyStandUp = "z+";
								facingObstacle = true;
							}
						}
					}
					if (hit.collider.bounds.min.z > transform.position.z)
					{
						if(transform.position.x > hit.collider.bounds.min.x)
						{
							if(transform.position.x < hit.collider.bounds.max.x)
							{
								targetJump = new Vector3 (transform.position.x, targetJump.y, targetJump.z - up);
								xyStandUp = "z-";
								facingObstacle = true;
							}
						}
					}
					if (facingObstacle)
					{
						isJump = true;
					}
				}
			}
			else
			{
				// Bar hit: the flip options get the bar point with the hero's own coordinate along
				// the bar, kept 0.3 inside the bar collider's ends, and a direction from which
				// side of the bar the hero is on. With isZ the hero's x is used and clamped;
				// otherwise its z is.
				horizontalBar bar = hit.collider.gameObject.GetComponent<horizontalBar>();
				BoxCollider barCollider = hit.collider.gameObject.GetComponent<BoxCollider>();
				isHorBar = true;
				flipPositionOptions.position = bar.horizontalBarDot;
				flipPositionOptions.horizontalbarTransform = bar.horizontalBarTransf;	
				
				if(bar.isZ)
				{
					if (bar.horizontalBarDot.z > transform.position.z)
					{
						flipPositionOptions.direction = "back";
					}
					else
					{
						flipPositionOptions.direction = "forward";
					}					
					flipPositionOptions.position = new Vector3(transform.position.x, flipPositionOptions.position.y, flipPositionOptions.position.z);
					if (transform.position.x > barCollider.bounds.max.x)
					{
						flipPositionOptions.position = new Vector3(barCollider.bounds.max.x - 0.3f, flipPositionOptions.position.y, flipPositionOptions.position.z);
					}
					if (transform.position.x < barCollider.bounds.min.x)
					{
						flipPositionOptions.position = new Vector3(barCollider.bounds.min.x + 0.3f, flipPositionOptions.position.y, flipPositionOptions.position.z);
					}			
				}
				else
				{
					if (bar.horizontalBarDot.x > transform.position.x)
					{
						flipPositionOptions.direction = "left";
					}
					else
					{
						flipPositionOptions.direction = "right";
					}	
					flipPositionOptions.position = new Vector3(flipPositionOptions.position.x, flipPositionOptions.position.y, transform.position.z);
					if (transform.position.z > barCollider.bounds.max.z)
					{
						flipPositionOptions.position = new Vector3(flipPositionOptions.position.x, flipPositionOptions.position.y, barCollider.bounds.max.z - 0.3f);
					}
					if (transform.position.z < barCollider.bounds.min.z)
					{
						flipPositionOptions.position = new Vector3(flipPositionOptions.position.x, flipPositionOptions.position.y, barCollider.bounds.min.z + 0.3f);
					}		
				}
				flipPositionOptions.isHorizontalBar = true;
			}
		}
		else
		{
			isJump = false;
		}

		// Both flags require the hero to be idle: not running and no direction held.
		if (isJump && state != "run" && moveDirection == string.Empty)
		{
			setLetJump(true);
		}
		else
		{
			setLetJump(false);
		}

		if (isHorBar && state != "run"  && moveDirection == string.Empty) 
		{				
			setLetFlip(true);
		} 
		else 
		{
			setLetFlip(false);
		}
	}

	void setNextState()
	{
		nextState = false;
	}

	/// <summary>
	/// Starts the prepared jump when letJump is set. If the 0.15 s idle gate is still closed, it
	/// stops the hero and defers the call through waitForAction to waitForTransitionToStayEnded.
	/// </summary>
	public void jumpOnCollider()
	{
		if (stats.letJump)
		{
			if (!waitForStayEnded)
			{
				if (state != "stay") setState("stay");
				waitForAction = true;
			}
			else
			{
				// Kinematic for the scripted move; letJump is cleared so a second press does
				// nothing.
				currentRigidbody.isKinematic = true;
				setLetJump(false);
				if (jumpUnlocked != "bottomJump")
				{		
					// If the hero has moved past targetJump toward the obstacle, it is put back
					// 0.01 short of it on that axis.
					switch(xyStandUp)
					{
						 case "x-":
						 	if (transform.position.x > targetJump.x)
							 {
							   transform.position = new Vector3(targetJump.x - 0.01f,  transform.position.y, transform.position.z);
							 }
						 break;
						 case "x+":
						 	if (transform.position.x < targetJump.x)
							 {
							   transform.position = new Vector3(targetJump.x + 0.01f,  transform.position.y, transform.position.z);
							 }
						 break;
						 case "z-":
						 	if (transform.position.z > targetJump.z)
							 {
							   transform.position = new Vector3(transform.position.x, transform.position.y, targetJump.z - 0.01f);
							 }
						 break;
						 case "z+":
						 	if (transform.position.z < targetJump.z)
							 {
							   transform.position = new Vector3(transform.position.x, transform.position.y, targetJump.z + 0.01f);
							 }
						 break;
					}
					// Snap the pivot to 2.37 above the ground found within 3 below, then face the
					// target. The +90 yaw after LookAt makes -transform.right, the model's front,
					// point at it.
					raycast = new Ray(transform.position , new Vector3 (0f, -1f, 0f));
					if (Physics.Raycast(raycast, out hit, 3f)) 
					{
						transform.position = new Vector3(transform.position.x, hit.point.y + 2.37f, transform.position.z);
					}
					lookDot.transform.position = new Vector3(targetJump.x, transform.position.y, targetJump.z);
					transform.LookAt(lookDot.transform);
					transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y + 90f, transform.localEulerAngles.z);
					// The takeoff phase pins the left foot: 0.333 s for low, 0.416 s for high and
					// very high.
					prevStopPositionAround = transformPart[0].position;
					stopPositionAround = "footLeft";
					speedJump = 9f;
					switch (jumpUnlocked)
					{
						case "low":
							nextState = true;
							Invoke("setNextState", 0.333f);
							setState("lowJump");
							break;
						case "high":
							nextState = true;
							Invoke("setNextState", 0.416f);
							setState("highJump");
							break;
						case "very high":
							nextState = true;
							Invoke("setNextState", 0.416f);
							setState("veryHighJump");
							break;
					}
					jump = true;
				}
				else 
				{
					// Drop off the edge: face vergeTarget, pin the left foot for 0.25 s, and raise
					// gravity to 25 until landing restores 9.81. jump stays false; landing tracks
					// this move instead.
					lookDot.transform.position = vergeTarget;
					transform.LookAt(lookDot.transform);
					transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y + 90f, transform.localEulerAngles.z);
					landing = true;
					prevStopPositionAround = transformPart[0].position;
					nextState = true;
					Invoke("setNextState", 0.25f);
					stopPositionAround = "footLeft";
					setState("bottomJump");
					speedJump = 9f;
					Physics.gravity = new Vector3(0f, -25f, 0f);
				}
			}
		}
	}

	/// <summary>
	/// Ends a drop on the first contact with any collider other than the starting block, and only
	/// through one of the hero's colliders tagged "succes".
	/// </summary>
	void OnCollisionEnter (Collision other)
	{
		if (jumpUnlocked == "bottomJump" && landing)
		{
			if (!other.collider.Equals(currentColliderLanding) && other.contacts[0].thisCollider.tag == "succes")
			{	
				audioEffects.effectOn(4, 0.0125f); 								
				// Pin point for the landing phase: the ground within 0.4 under the right foot plus
				// 0.05, or else where the foot is now.
				raycast = new Ray (transformPart[1].position, new Vector3 (0f, -1f, 0f));
				if (Physics.Raycast (raycast, out hit, 0.4f)) 
				{
					prevStopPositionAround = new Vector3(transformPart[1].position.x, hit.point.y + 0.05f, transformPart[1].position.z);
				}
				else 
				{
					prevStopPositionAround = transformPart[1].position;
				}
				currentRigidbody.isKinematic = true;
				landing = false;
				nextState = true;
				Invoke("setNextState", 0.666f);
				landingAnimate = true;
				jumpUnlocked = string.Empty;
				setState("landing");	
				// Undo the drop setup: normal gravity, foot boxes off, and the capsule back to
				// full height.
				Physics.gravity = new Vector3(0f, -9.81f, 0f); 
				transformPart[1].GetComponent<BoxCollider>().enabled = false;
				transformPart[0].GetComponent<BoxCollider>().enabled = false;
				GetComponent<CapsuleCollider>().height = 3.119289f;
				GetComponent<CapsuleCollider>().enabled = true;
			}
		}
	}

	/// <summary>
	/// Plays a clip by number through audioEffects, with a fixed second argument of 0.005.
	/// </summary>
	public void audioOnMoveHero (int numberAudioClip)
	{
		audioEffects.effectOn(numberAudioClip, 0.005f);
	}
}
