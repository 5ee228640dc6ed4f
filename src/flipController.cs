/*
 * Runs one gymnast's attempt from setup through a jump and in-air tricks to either a held landing
 * or a ragdoll fall. numberTouch is the stage counter, and each touchTheScreen call moves it on by
 * one. Touches set flags and animator bools. Update then pins the hero's foot or finger to a
 * recorded point while the crouch and stand-up animations play, counts flips and runs the twist.
 * FixedUpdate swings the body on the bar, or rotates it on the ground at a growing rate until the
 * player jumps or it falls. onHandOn judges the landing angle and either starts the final pose or
 * calls ragdollOn, and both outcomes report to levelManager.
 */
using UnityEngine;

public class flipController : MonoBehaviour 
{
    public bool finalState;
    public bool finalFall;
    private int finalStateTimer;
    /// <summary>
    /// Set by finalAnimationEnded; until it is true, the onFinal branch of Update keeps easing the
    /// pose and pinning the foot.
    /// </summary>
    private bool finalAnimEnded;
    public Vector3 handBarDot;
	public pkflightdll.flipOptions currentFlipOptions;
	public Animator heroAnimator;
	public Transform tazHero;
	public Transform headHero;
	public Transform rightPalecHero;
	public Transform rightStopaHero;
	public Transform[] transformPart = new Transform[23];
    public Transform[] transformPartRagdoll = new Transform[23];
	public Rigidbody[] rigidbodyPartRagdoll = new Rigidbody[11];
	public Rigidbody rigidbodyTaz;
    public float targetOnGandY;
	/// <summary>
	/// Multiplier for the ground rotation before the jump. FixedUpdate grows it by 6% each step,
	/// and reaching 500 forces a fall.
	/// </summary>
	private float speedRotate = 1.1f;
	/// <summary>
	/// Degrees the bar swing advances per FixedUpdate step.
	/// </summary>
	private float speedRotateBar = 3.9f;
	/// <summary>
	/// Reference point the foot is pinned to. Start sets it and onHandOn moves it to the landing
	/// height; the Update corrections shift the hero by the foot's offset from it.
	/// </summary>
	private Vector3 prevRightStopaVec;
    private Vector3 prevRightFingerVec;
    public Transform rightFingerTransform;
	/////
	private bool jumpPos;
	private float timerToRotate;
	private bool rotatePos;
	private bool jump;
	public bool inFall;
	public bool inFly;
	/// <summary>
	/// Stage counter moved by touchTheScreen: 0 before any touch, 1 crouching or swinging, 2
	/// launched, 3 first trick, 4 second trick, 5 out and waiting to land.
	/// </summary>
	public byte numberTouch;
	public bool inOut;
	private bool onFinal;
	/// <summary>
	/// Target orientation. It is captured at the first touch, eased toward in the final pose, and
	/// swapped between preset values on each half turn of a twist.
	/// </summary>
	public Quaternion basicQuartion;
	public Vector3 startPositionHero;
	public bool inFlip;
	/// <summary>
	/// blockTimer and blockLimit count Update frames while this is set; when blockTimer reaches
	/// blockLimit both reset and the flag clears.
	/// </summary>
	private bool blockTouch;
	private byte blockTimer;
	private byte blockLimit;
	public bool fail;
	/// <summary>
	/// Flips counted during flight and reported by onHandOn.
	/// </summary>
	private byte angleFlip;
	/// <summary>
	/// Latch that makes angleFlip count once per rotation; see the inFly branch of Update.
	/// </summary>
	private bool flipCalc;
	private Vector3 rotationDotBar;
	private bool isRotateBar;
    public bool blockRotate;
	/// <summary>
	/// True when rotateDirection has a z component. In that case Z position is frozen and the
	/// pinning corrections adjust x instead of z.
	/// </summary>
	private bool xzDir;
    private cameraController cameraControllerScript;
    [HideInInspector]
    public levelManager levelManagerScript;
	/// <summary>
	/// Highest y the hero has reached, raised every frame in Update; onHandOn uses it for the fall
	/// height.
	/// </summary>
	private float startHeightPosition;
	private SkinnedMeshRenderer bodyMeshRenderer;
	private SkinnedMeshRenderer topMeshRenderer;
	private SkinnedMeshRenderer bottomMeshRenderer;
	private SkinnedMeshRenderer footMeshRenderer;
	private MeshRenderer hairMeshRenderer;
	private float twistAngle;
	private bool inTwist;
	private bool siddownAnim;
	private bool standUpAnim;
	private bool addForceFront;
	private byte timerToAddForce;
	/// <summary>
	/// Velocity sampled each FixedUpdate, so ragdollOn can hand the last motion to every ragdoll
	/// body.
	/// </summary>
	private Vector3 forceVector;

	void Start()
	{
		cameraControllerScript = Camera.main.GetComponent<cameraController> ();
		// Bar setup: cache the renderers so they can be hidden for 0.05 s, start the hanging
		// animation, and disable the bar collider until letFlyFunc re-enables it after launch.
		if (currentFlipOptions.isHorizontalBar)
		{
			bodyMeshRenderer = transform.GetChild(1).GetComponent<SkinnedMeshRenderer>();
			topMeshRenderer = transform.GetChild(5).GetComponent<SkinnedMeshRenderer>();
			bottomMeshRenderer = transform.GetChild(3).GetComponent<SkinnedMeshRenderer>();
			footMeshRenderer = transform.GetChild(2).GetComponent<SkinnedMeshRenderer>();
			hairMeshRenderer = transformPart[20].GetChild(1).GetComponent<MeshRenderer>();
            heroAnimator.SetBool("barStay", true);
            rotationDotBar = currentFlipOptions.horizontalBarRotateDot;
            // A zero startAngle leaves the yaw below unchanged, selects the non-negated axis in
            // the FixedUpdate bar swing, and triggers the torque sign flip further down.
            currentFlipOptions.startAngle = 0;
            currentFlipOptions.horizontalbarTransform.GetComponent<BoxCollider>().enabled = false;
            if (currentFlipOptions.isMoon)
            {
                // The moon variant swings the other way round the bar; FixedUpdate's RotateAround
                // uses this negated axis.
                currentFlipOptions.rotateDirection = -currentFlipOptions.rotateDirection;
            }
            hideMeshOnStart();
		}
		// Add startAngle degrees of yaw to the root; for example, 180 faces the opposite way.
		transformPart [0].eulerAngles = new Vector3 (transformPart [0].eulerAngles.x, 
			transformPart [0].eulerAngles.y + currentFlipOptions.startAngle, transformPart [0].eulerAngles.z);
		// Hands start: turn the root upside down with +180 on z and disable the colliders on parts
		// 14 and 17 until letFlyFunc enables them.
		if (currentFlipOptions.isHandStay)
		{
            bodyMeshRenderer = transform.GetChild(1).GetComponent<SkinnedMeshRenderer>();
            topMeshRenderer = transform.GetChild(5).GetComponent<SkinnedMeshRenderer>();
            bottomMeshRenderer = transform.GetChild(3).GetComponent<SkinnedMeshRenderer>();
            footMeshRenderer = transform.GetChild(2).GetComponent<SkinnedMeshRenderer>();
            hairMeshRenderer = transformPart[20].GetChild(1).GetComponent<MeshRenderer>();
            basicQuartion = tazHero.rotation;
			transformPart [0].eulerAngles = new Vector3 (transformPart [0].eulerAngles.x, 
			                                              transformPart [0].eulerAngles.y, transformPart [0].eulerAngles.z + 180);
			heroAnimator.SetBool("onHandStay", true);
			transformPart [14].GetComponent<BoxCollider>().enabled = false;
			transformPart [17].GetComponent<BoxCollider>().enabled = false;
            hideMeshOnStart();
		}
		// Detach the ragdoll root so it no longer moves with this object; ragdollOn later copies
		// the pose onto it.
		transformPartRagdoll [0].parent = null;
		// Below 179 degrees the flip torque sign is inverted, so a start of 0 (always the case on
		// the bar by this point) spins the opposite way from a start of 180.
		if (currentFlipOptions.startAngle < 179)
		{
			currentFlipOptions.rotateFlipDirection = - currentFlipOptions.rotateFlipDirection;
		}
		// With a z component beyond ±0.1 the Z position is frozen, otherwise X is. Y rotation is
		// frozen in both cases, and xzDir records the choice for the position corrections in
		// Update.
		if (currentFlipOptions.rotateDirection.z < -0.1f || currentFlipOptions.rotateDirection.z > 0.1f)
		{
			rigidbodyTaz.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationY;
			xzDir = true;
		}
		else
		{
			rigidbodyTaz.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezeRotationY;
			xzDir = false;
		}
		// Initial pin reference for the foot. The peak-height tracker starts from the hero's
		// current height.
		prevRightStopaVec = rightStopaHero.position;
		startHeightPosition = tazHero.position.y;
	
	}

    /// <summary>
    /// Hides the five renderers cached in Start and schedules showMesh by name 0.05 s later, so it
    /// requires all five to be assigned first.
    /// </summary>
    private void hideMeshOnStart()
    {
        bodyMeshRenderer.enabled = false;
        topMeshRenderer.enabled = false;
        bottomMeshRenderer.enabled = false;
        footMeshRenderer.enabled = false;
        hairMeshRenderer.enabled = false;
        Invoke("showMesh",0.05f);
    }

	/// <summary>
	/// Replaces the body's spin with one impulse chosen by stage (1 uses firstTrick, 2 uses
	/// twoTrick), trick name, flip side and apparatus.
	/// </summary>
	void addTorque(byte numberTrick)
	{
		string currentTrick = string.Empty;
		// Zeroing first makes the impulse set the spin instead of adding to leftover rotation, so
		// a trick name with no case leaves the body with no spin.
		rigidbodyTaz.angularVelocity = Vector3.zero;
        float currentFlipStartSide = 0;
        // Sign of the spin: -1 on the bar and +1 otherwise, reversed for back flips. A back moon
        // on the bar becomes -(-1) × 0.7 = 0.7.
        if (currentFlipOptions.isHorizontalBar)
        {
            currentFlipStartSide = -1;
        }
        else
        {
            currentFlipStartSide = 1;
        }
        if (currentFlipOptions.flipSide == "back")
        {
            currentFlipStartSide = -currentFlipStartSide;
            if (currentFlipOptions.isHorizontalBar && currentFlipOptions.isMoon)
            {
                currentFlipStartSide = currentFlipStartSide * 0.7f;
            }
        }
		// The tutorial value 1.4833333 equals 1.4 + 1/12, the same result a flipSpeed of 1 gives
		// below; flipSpeed 6 gives 1.9. For example, a forward floor basicGroup gets
		// rotateFlipDirection × 1 × 55 × 1.4833 ≈ 81.6.
		float abilityControl = 1.4833333f;
        if (levelManagerScript.tutorialManagerLocal == null)
        {
		abilityControl = 1.4f + globalManager.localPlayerStats.heroSkills.flipSpeed / 12f;
        }
		switch(numberTrick)
		{
		case 1:
			currentTrick = currentFlipOptions.firstTrick;
            switch (currentTrick)
    {
    case "basicGroup":
	rigidbodyTaz.AddTorque(currentFlipOptions.rotateFlipDirection * currentFlipStartSide * 55 * abilityControl, 
	                       ForceMode.Impulse);
    break;
    case "blansh":
    if (currentFlipOptions.isHandStay)
    {
	rigidbodyTaz.AddTorque(currentFlipOptions.rotateFlipDirection * currentFlipStartSide * 15 * abilityControl, 
	ForceMode.Impulse);
    }
    else if (currentFlipOptions.flipSide == "back")
    {
    rigidbodyTaz.AddTorque(currentFlipOptions.rotateFlipDirection * currentFlipStartSide * 25 * abilityControl, 
    ForceMode.Impulse);
	}
    else
    {
		rigidbodyTaz.AddTorque(currentFlipOptions.rotateFlipDirection * currentFlipStartSide * 20 * abilityControl, 
		ForceMode.Impulse);
    }
    break;
    case "open":
			if (currentFlipOptions.flipSide == "back")
			{
				rigidbodyTaz.AddTorque(currentFlipOptions.rotateFlipDirection * currentFlipStartSide * 15 * abilityControl, 
				                       ForceMode.Impulse);
			}
			else if (currentFlipOptions.isHorizontalBar)
			{
				rigidbodyTaz.AddTorque(currentFlipOptions.rotateFlipDirection * currentFlipStartSide * 10 * abilityControl, 
				ForceMode.Impulse);
			}
			else
			{
				rigidbodyTaz.AddTorque(currentFlipOptions.rotateFlipDirection * currentFlipStartSide * 15 * abilityControl, 
				ForceMode.Impulse);
			}
			break;
    case "pike":
			if (currentFlipOptions.flipSide == "back")
			{
				rigidbodyTaz.AddTorque(currentFlipOptions.rotateFlipDirection * currentFlipStartSide * 30 * abilityControl, 
				ForceMode.Impulse);
			}
			else
			{
				rigidbodyTaz.AddTorque(currentFlipOptions.rotateFlipDirection * currentFlipStartSide * 18 * abilityControl, 
				ForceMode.Impulse);
			}
			break;
    case "twist":
			if (currentFlipOptions.flipSide == "back")
			{
				rigidbodyTaz.AddTorque(currentFlipOptions.rotateFlipDirection * currentFlipStartSide * 18 * abilityControl, 
				ForceMode.Impulse);
			}
			else if (currentFlipOptions.isHorizontalBar)
			{
				rigidbodyTaz.AddTorque(currentFlipOptions.rotateFlipDirection * currentFlipStartSide * 10 * abilityControl, 
				ForceMode.Impulse);
			}
			else
			{
				rigidbodyTaz.AddTorque(currentFlipOptions.rotateFlipDirection * currentFlipStartSide * 18 * abilityControl, 
				ForceMode.Impulse);
			}
			break;
			}
			break;
		case 2:
			currentTrick = currentFlipOptions.twoTrick;
			// Second-stage impulses are smaller. For blansh and pike they also depend on the flip
			// side and on whether the first trick was basicGroup.
			switch (currentTrick)
			{
			case "basicGroup":
                rigidbodyTaz.AddTorque(currentFlipOptions.rotateFlipDirection * currentFlipStartSide * 45 * abilityControl,
                    ForceMode.Impulse);
				break;
			case "blansh":
				if (currentFlipOptions.flipSide == "back")
				{
					rigidbodyTaz.AddTorque(currentFlipOptions.rotateFlipDirection * currentFlipStartSide * 9 * abilityControl, 
					ForceMode.Impulse);
				}
				else if (currentFlipOptions.firstTrick == "basicGroup")
					{
					rigidbodyTaz.AddTorque(currentFlipOptions.rotateFlipDirection * currentFlipStartSide * 7 * abilityControl, 
					ForceMode.Impulse);
				}
				else
				{
					rigidbodyTaz.AddTorque(currentFlipOptions.rotateFlipDirection * currentFlipStartSide * 9 * abilityControl, 
					ForceMode.Impulse);
				}
				break;
			case "open":
				rigidbodyTaz.AddTorque(currentFlipOptions.rotateFlipDirection * currentFlipStartSide * 5 * abilityControl, 
				                       ForceMode.Impulse);
				break;
			case "pike":
				if (currentFlipOptions.flipSide == "back")
				{
					rigidbodyTaz.AddTorque(currentFlipOptions.rotateFlipDirection * currentFlipStartSide * 25 * abilityControl, 
					ForceMode.Impulse);
				}
				else if (currentFlipOptions.firstTrick == "basicGroup")
				{
					rigidbodyTaz.AddTorque(currentFlipOptions.rotateFlipDirection * currentFlipStartSide * 9 * abilityControl, 
					ForceMode.Impulse);
				}
				else
				{
					rigidbodyTaz.AddTorque(currentFlipOptions.rotateFlipDirection * currentFlipStartSide * 19 * abilityControl, 
					ForceMode.Impulse);
				}
				break;
			}
			break;
		
		}
	}

	public void sleepRigidbody()
	{

        rigidbodyTaz.Sleep();
		
	}

    /// <summary>
    /// Ends the onFinal phase: on its next frame Update sees this flag, sets finalState and
    /// notifies the level manager.
    /// </summary>
    public void finalAnimationEnded()
    {
        finalAnimEnded = true;
    }

    /// <summary>
    /// Invoked by name from hideMeshOnStart, so renaming it breaks that string call.
    /// </summary>
    void showMesh()
    {
        bodyMeshRenderer.enabled = true;
        topMeshRenderer.enabled = true;
        bottomMeshRenderer.enabled = true;
        footMeshRenderer.enabled = true;
        hairMeshRenderer.enabled = true;
    }

    /// <summary>
    /// Invoked by name 0.65 s after the first touch. Clearing the flag stops the crouch pinning in
    /// Update and, for a standing start, starts the rotation phase.
    /// </summary>
    void setSiddownAnim()
    {
        siddownAnim = false;
    }

    /// <summary>
    /// Invoked by name 0.0833 s after the jump touch. Once the flag clears, Update stops pinning
    /// and calls addForce.
    /// </summary>
    void setStandUpAnim()
    {
        standUpAnim = false;
    }
	
	void Update () 
	{
		// Track the peak height for the fall-height figure in onHandOn.
		if (tazHero.position.y > startHeightPosition)
		{
			startHeightPosition = tazHero.position.y;
		}
		// Crouch phase after the first touch. While the animation plays, the hero is moved by
		// minus the foot's (on hands, the finger's) offset from its reference, so the contact
		// point stays put. For example, a foot 0.1 below its reference lifts the hero by 0.1.
		if (jumpPos)
		{
            if (siddownAnim)
            {
                if (!xzDir)
                {
                    if (!currentFlipOptions.isHandStay)
                    {
                        tazHero.position = new Vector3(tazHero.position.x,tazHero.position.y -
                            (rightStopaHero.position.y - prevRightStopaVec.y),
                            tazHero.position.z - (rightStopaHero.position.z - prevRightStopaVec.z));
                    }
                    else
                    {
                        tazHero.position = new Vector3(tazHero.position.x, tazHero.position.y -
                                    (rightFingerTransform.position.y - prevRightFingerVec.y),
                                    tazHero.position.z - (rightFingerTransform.position.z - prevRightFingerVec.z));
                    }
                }
                else
                {
                    if (!currentFlipOptions.isHandStay)
                    {
                        tazHero.position = new Vector3(tazHero.position.x - (rightStopaHero.position.x - prevRightStopaVec.x), tazHero.position.y +
                            (prevRightStopaVec.y - rightStopaHero.position.y), tazHero.position.z);
                    }
                    else
                    {
                        tazHero.position = new Vector3(tazHero.position.x - (rightFingerTransform.position.x - prevRightFingerVec.x), tazHero.position.y -
                                    (rightFingerTransform.position.y - prevRightFingerVec.y),
                                    tazHero.position.z);
                    }
                }
                // On hands this phase lasts one frame: rotation starts at once instead of waiting
                // for setSiddownAnim.
                if (currentFlipOptions.isHandStay)
                {
                    rotatePos = true;
                    jumpPos = false;
                }
            }
            else
            {
                // Standing start: the crouch is over, so control passes to the growing rotation in
                // FixedUpdate.
                rotatePos = true;
                jumpPos = false;
            }
		}
		// Stand-up after the jump touch. The same pinning runs until setStandUpAnim clears
		// standUpAnim, then the body is launched; on hands standUpAnim is never set, so the launch
		// comes on the first frame.
		if (jump)
		{
			if (!xzDir)
			{
				if (!currentFlipOptions.isHandStay)
				{
				tazHero.position = new Vector3(tazHero.position.x,tazHero.position.y +
				                               (prevRightStopaVec.y - rightStopaHero.position.y),
				                               tazHero.position.z - (rightStopaHero.position.z - prevRightStopaVec.z));
				}
				else
				{
				                           
                    tazHero.position = new Vector3(tazHero.position.x, tazHero.position.y -
                                    (rightFingerTransform.position.y - prevRightFingerVec.y),
                                    tazHero.position.z - (rightFingerTransform.position.z - prevRightFingerVec.z));
				}
			}
			else
			{
                if (!currentFlipOptions.isHandStay)
                {
                    tazHero.position = new Vector3(tazHero.position.x - (rightStopaHero.position.x - prevRightStopaVec.x), tazHero.position.y +
                        (prevRightStopaVec.y - rightStopaHero.position.y), tazHero.position.z);
                }
                else
                {
                    tazHero.position = new Vector3(tazHero.position.x - (rightFingerTransform.position.x - prevRightFingerVec.x), tazHero.position.y -
                                    (rightFingerTransform.position.y - prevRightFingerVec.y),
                                    tazHero.position.z);
                }
			}
			if (!standUpAnim)
			{
				jump = false;
				addForce();
			}
		}
		// Final pose: ease the rotation toward basicQuartion by 3 × deltaTime per frame, and keep
		// the foot on the landing point set in onHandOn until the animation reports its end.
		if (onFinal)
		{
			if (!finalAnimEnded)
			{
                tazHero.rotation = Quaternion.Lerp(tazHero.rotation, basicQuartion, 3 * Time.deltaTime);
                if (!xzDir)
                {
                    tazHero.position = new Vector3(tazHero.position.x, tazHero.position.y - (rightStopaHero.position.y - prevRightStopaVec.y),
                    tazHero.position.z - (rightStopaHero.position.z - prevRightStopaVec.z));
                }
                else
                {
                    tazHero.position = new Vector3(tazHero.position.x - (rightStopaHero.position.x - prevRightStopaVec.x), tazHero.position.y -
                                   (rightStopaHero.position.y - prevRightStopaVec.y), tazHero.position.z);
                }
            }
            else
            {
                onFinal = false;
                finalState = true;
                levelManager.currentLevelManager.changeFinalStateCallback();
            }
		}
		// Flip counting: a flip is added while z is between 0 and 25 degrees and the latch is
		// clear. flipCalc re-arms only after z passes 25 with the hero above the foot, so hovering
		// near the threshold counts once.
		if (inFly)
		{
			if (tazHero.eulerAngles.z > 0)
			{
				if (tazHero.eulerAngles.z < 25 && !flipCalc)
				{
					angleFlip += 1;
					flipCalc = true;
				}
			}
			if (tazHero.eulerAngles.z > 25)
			{
					if (tazHero.position.y > rightStopaHero.position.y && flipCalc)
					{
						flipCalc = false;
					}
			}
		}
		// Twist during stage 3: spin 400 degrees per second about local Y. Every 180 degrees
		// (about 0.45 s) the landing target moves to the preset matching the new half turn, and
		// any pending touch is acted on.
		if (numberTouch == 3 && currentFlipOptions.firstTrick == "twist")
		{
			tazHero.transform.Rotate(new Vector3(0, 1, 0), 400 * Time.deltaTime);
			twistAngle += 400 * Time.deltaTime;	
			if (twistAngle/180 >= 1)
			{
				// Subtracting instead of zeroing keeps the overshoot, so half turns stay 180
				// degrees apart.
				twistAngle -= 180;
                // needCalcNext allows at most one preset swap per half turn, since a swapped value
                // could match a later test. For example, with rotateDirection.z > 0, (-1,0,0,0)
                // becomes (0,0,-1,0), and the next half turn turns it back.
                bool needCalcNext = false;
                if (currentFlipOptions.rotateDirection.z > 0)
                {
                    if (basicQuartion.x < -0.99f && !needCalcNext)
                    {
                        basicQuartion = new Quaternion(0, 0, -1, 0);
                        needCalcNext = true;
                    }
                    if (basicQuartion.z < -0.99f && !needCalcNext)
                    {
                        basicQuartion = new Quaternion(-1, 0, 0, 0);
                        needCalcNext = true;
                    }
                }
                else
                {
                    if (basicQuartion.x < 0.01f && basicQuartion.x > -0.01f && basicQuartion.z < -0.99f
                        && basicQuartion.z > -1.01f && !needCalcNext)
                    {
                        basicQuartion = new Quaternion(1, 0, 0, 0);
                        needCalcNext = true;
                    }
                    if (basicQuartion.x > 0.99f && basicQuartion.x < 1.01f && basicQuartion.z < 0.01f
                        && basicQuartion.z > -0.01f && !needCalcNext)
                    {
                        basicQuartion = new Quaternion(0, 0, -1, 0);
                        needCalcNext = true;
                    }
                }
                if (currentFlipOptions.rotateDirection.x < 0)
                {
                    if (basicQuartion.x < -0.69f && basicQuartion.x > -0.71f && basicQuartion.z < -0.69f
                        && basicQuartion.z > -0.71f && !needCalcNext)
                    {
                        basicQuartion = new Quaternion(0.7f, 0, -0.7f, 0);
                        needCalcNext = true;
                    }
                    if (basicQuartion.x > 0.69f && basicQuartion.x < 0.71f && basicQuartion.z < -0.69f
                        && basicQuartion.z > -0.71f && !needCalcNext)
                    {
                        basicQuartion = new Quaternion(-0.7f, 0, -0.7f, 0);
                        needCalcNext = true;
                    }
                }
                else
                {
                    if (basicQuartion.x < -0.69f && basicQuartion.x > -0.71f && basicQuartion.z > 0.69f
                        && basicQuartion.z < 0.71f && !needCalcNext)
                    {
                        basicQuartion = new Quaternion(-0.7f, 0, -0.7f, 0);
                        needCalcNext = true;
                    }
                    if (basicQuartion.x < -0.69f && basicQuartion.x > -0.71f && basicQuartion.z < -0.69f
                        && basicQuartion.z > -0.71f && !needCalcNext)
                    {
                        basicQuartion = new Quaternion(-0.7f, 0, 0.7f, 0);
                        needCalcNext = true;
                    }
                }
				// A touch during the twist only set inTwist. The move to the second trick or to
				// out is applied here, at a half-turn boundary, with the same effects
				// touchTheScreen uses otherwise.
				if (inTwist)
				{
					if (currentFlipOptions.twoTrick != "none")
					{
						addTorque(2);
						heroAnimator.SetBool(currentFlipOptions.firstTrick, false);
						heroAnimator.SetBool(currentFlipOptions.twoTrick, true);
						numberTouch = 4;
						blockTouch = true;
						blockLimit = 3;
					}
					else
					{
						rigidbodyTaz.angularVelocity = rigidbodyTaz.angularVelocity * 0.35f;
						heroAnimator.SetBool("out", true);
						inOut = true;
						numberTouch = 5;
					}
					inTwist = false;
				}
			}

		
		}
		// This counts frames, not seconds: blockTouch stays set for blockLimit + 1 Update calls,
		// for example 4 frames for a limit of 3.
		if (blockTouch)
		{
			if (blockTimer < blockLimit)
			{
				blockTimer += 1;
			}
			else
			{
			blockTimer = 0;
			blockTouch = false;
			}
		}
	}

	/// <summary>
	/// Runs 0.25 s after addForce (invoked by name). It restores the colliders disabled at setup
	/// and marks the body as flying, which enables flip counting, a successful landing and
	/// ragdollOn.
	/// </summary>
	void letFlyFunc()
	{
		transformPart [14].GetComponent<BoxCollider>().enabled = true;
		transformPart [17].GetComponent<BoxCollider>().enabled = true;
		if (currentFlipOptions.isHorizontalBar)
		{
			currentFlipOptions.horizontalbarTransform.GetComponent<BoxCollider>().enabled = true;
		}
		inFly = true;
	}

	/// <summary>
	/// Moves the attempt on by one stage per call. The checks run from the highest stage down, so a
	/// stage set by one branch is not matched again by a later branch in the same call.
	/// </summary>
	public void touchTheScreen()
	{
		// Stage 4 to 5: cut the spin to 35% and play the out animation. onHandOn accepts a landing
		// only after this, through inOut.
		if (numberTouch == 4 && !inTwist)
		{
            audioEffects.effectOn(5,1);
			numberTouch = 5;
			rigidbodyTaz.angularVelocity = rigidbodyTaz.angularVelocity * 0.35f;
			heroAnimator.SetBool("out", true);
			inOut = true;
		}
		// Stage 3: start twoTrick with a new impulse, or go straight to out when it is "none". For
		// a twist first trick the touch is only recorded, and Update applies it at the next half
		// turn.
		if (numberTouch == 3 && !inTwist)
		{
            audioEffects.effectOn(5, 1);
            if (currentFlipOptions.firstTrick != "twist")
			{
				if (currentFlipOptions.twoTrick != "none")
				{
					addTorque(2);
					heroAnimator.SetBool(currentFlipOptions.firstTrick, false);
					heroAnimator.SetBool(currentFlipOptions.twoTrick, true);
					numberTouch = 4;
					blockTouch = true;
					blockLimit = 3;
				}
				else
				{
					rigidbodyTaz.angularVelocity = rigidbodyTaz.angularVelocity * 0.35f;
					heroAnimator.SetBool("out", true);
					inOut = true;
					numberTouch = 5;
				}
			}
			else
			{
				inTwist = true;
			}
		}
		// Stage 2 to 3: first trick impulse and animation.
		if (numberTouch == 2)
		{
            audioEffects.effectOn(5, 1);
            blockTouch = true;
			blockLimit = 2;
			numberTouch = 3;
			addTorque(1);
			heroAnimator.SetBool(currentFlipOptions.firstTrick, true);
			inFlip = true;
		}
		// Stage 1 to 2, the launch. On the bar the force is applied now; otherwise the stand-up
		// phase in Update calls addForce once its delay has passed.
		if (numberTouch == 1)
		{
            audioEffects.effectOn(5, 1);
            numberTouch = 2;
			blockTouch = true;
			blockLimit = 8;
			if (currentFlipOptions.isHorizontalBar)
			{
                isRotateBar = false;
				heroAnimator.SetBool("barJump", true);
				addForce();
			}
			else
			{
                // Clearing rotatePos ends the growing rotation, so FixedUpdate can no longer force
                // a fall.
                rotatePos = false;
                jump = true;
				jumpPos = false;
				if (!currentFlipOptions.isHandStay)
				{
                    standUpAnim = true;
                    Invoke("setStandUpAnim",0.0833f);
					heroAnimator.SetBool("jumpBack", true);
				}
				else
				{
					heroAnimator.SetBool("barJump", true);
				}
			}
		}
		// Stage 0 to 1: on the bar, start the swing in FixedUpdate; on the floor or hands, start
		// the crouch and the pinning in Update.
		if (numberTouch == 0)
		{
			if (currentFlipOptions.isHorizontalBar)
			{
				numberTouch = 1;
				basicQuartion = tazHero.rotation;
				heroAnimator.SetBool("rotateBar", true);
				isRotateBar = true;
			}
			else
			{
				numberTouch = 1;
				if (!currentFlipOptions.isHandStay)
				{
					blockTouch = true;
					blockLimit = 25;
					basicQuartion = tazHero.rotation;
					if (currentFlipOptions.flipSide == "back")
					{
						heroAnimator.SetBool("jumpPosBack", true);
					}
					else
					{
						heroAnimator.SetBool("jumpPosForward", true);
					}
				}
				else
				{
					heroAnimator.SetBool("prepareJumpWithHands", true);
				}
                siddownAnim = true;
                Invoke("setSiddownAnim", 0.65f);
				// Only the finger reference is recorded here; the foot reference is the one Start
				// took.
				prevRightFingerVec = rightFingerTransform.position;
				jumpPos = true;
			}

		}
	}

	void FixedUpdate()
	{
	    // Sample velocity every physics step for ragdollOn.
	    forceVector = rigidbodyTaz.velocity;
        // Bar swing: rotate the animator's object about the bar point by speedRotateBar degrees
        // per step. The rotateBar bool turns on at 45–50 degrees and off at 280–285 (130–140 and
        // 270–280 for the moon), and the GetBool checks write it only when it changes.
        if (isRotateBar && !blockRotate)
        {
            if (!currentFlipOptions.isMoon)
            {
                if (heroAnimator.transform.localEulerAngles.z > 45)
                {
                    if (heroAnimator.transform.localEulerAngles.z < 50)
                    {
                        if (!heroAnimator.GetBool("rotateBar"))
                        {
                            heroAnimator.SetBool("rotateBar", true);
                        }
                    }
                }
                if (heroAnimator.transform.localEulerAngles.z > 280)
                {
                    if (heroAnimator.transform.localEulerAngles.z < 285)
                    {
                        if (heroAnimator.GetBool("rotateBar"))
                        {
                            heroAnimator.SetBool("rotateBar", false);
                        }
                    }
                }
            }
            else
            {
                if (heroAnimator.transform.localEulerAngles.z > 130)
                {
                    if (heroAnimator.transform.localEulerAngles.z < 140)
                    {
                        if (!heroAnimator.GetBool("rotateBar"))
                        {
                            heroAnimator.SetBool("rotateBar", true);
                        }
                    }
                }
                if (heroAnimator.transform.localEulerAngles.z > 270)
                {
                    if (heroAnimator.transform.localEulerAngles.z < 280)
                    {
                        if (heroAnimator.GetBool("rotateBar"))
                        {
                            heroAnimator.SetBool("rotateBar", false);
                        }
                    }
                }
            }
		// A start angle away from zero reverses the swing axis.
		if (currentFlipOptions.startAngle > 1 || currentFlipOptions.startAngle < -1)
		{
            heroAnimator.transform.RotateAround(rotationDotBar,
                    -currentFlipOptions.rotateDirection,
                    speedRotateBar);
		}
		else
		{
            heroAnimator.transform.RotateAround(rotationDotBar,
                    currentFlipOptions.rotateDirection,
                    speedRotateBar);
		}
        }
		// Before the jump touch, rotate the hero about rotateAroundVector by 0.01 × speedRotate
		// degrees, with speedRotate growing 6% per step. From 1.1 it passes 500 on the 106th step
		// (about 2.1 s at a 0.02 s step), and inFly is set first so ragdollOn then makes the hero
		// fall.
		if (rotatePos && !blockRotate)
		{
			speedRotate += speedRotate * 0.06f;
			transform.RotateAround (currentFlipOptions.rotateAroundVector, currentFlipOptions.rotateDirection, 
			                        0.01f * speedRotate);
			if (speedRotate >= 500)
			{
				rotatePos = false;
				inFly = true;
				ragdollOn();
			}
		}
	}



	/// <summary>
	/// Hands the body to physics with a launch impulse and a fixed spin, then schedules letFlyFunc
	/// by name 0.25 s later.
	/// </summary>
	public void addForce()
	{
		rigidbodyTaz.isKinematic = false;

		// Bar release: push along -right with 70, or along +right with 75 for the moon, plus a
		// spin of 15 or 6 whose sign and size depend on flip side and moon.
		if (currentFlipOptions.isHorizontalBar)
		{
			if (!currentFlipOptions.isMoon)
			{
				
				rigidbodyTaz.AddForce(-tazHero.right * 70, ForceMode.Impulse);
			}
			else
			{
                rigidbodyTaz.AddForce(tazHero.right * 75, ForceMode.Impulse);
			}
			if (currentFlipOptions.flipSide == "back")
			{
				if (!currentFlipOptions.isMoon)
				{
					rigidbodyTaz.AddTorque(currentFlipOptions.rotateFlipDirection * 15, ForceMode.Impulse);
				}
				else
				{
					rigidbodyTaz.AddTorque(currentFlipOptions.rotateFlipDirection * 6, ForceMode.Impulse);
				}
			}
			else
			{
				if (!currentFlipOptions.isMoon)
				{
					rigidbodyTaz.AddTorque(-currentFlipOptions.rotateFlipDirection * 6, ForceMode.Impulse);
				}
				else
				{
					rigidbodyTaz.AddTorque(-currentFlipOptions.rotateFlipDirection * 15, ForceMode.Impulse);
				}
			}
		}
		else
		{
			if (!currentFlipOptions.isHandStay)
			{
                // Floor jump along -up scaled by jumpPower as 55 × (1 + jumpPower / 15), e.g. 66
                // for jumpPower 3. The tutorial uses 1.0666667, the value for a jumpPower of 1.
                if (levelManagerScript.tutorialManagerLocal == null)
                {
                    rigidbodyTaz.AddForce(-tazHero.up * 55 * (1 + globalManager.localPlayerStats.heroSkills.jumpPower / 15f), ForceMode.Impulse);
                }
                else
                {
				rigidbodyTaz.AddForce(-tazHero.up * 55 * 1.0666667f, 
				                          ForceMode.Impulse);
                }
			}
			else
			{
				// From the hands the push is along +up with a fixed scale.
				rigidbodyTaz.AddForce(tazHero.up * 35 * 1.0666667f, 
				                      ForceMode.Impulse);
			}
			// Floor and hands spin: 7 in a direction set by the flip side, independent of the
			// trick impulses that come later.
			if (currentFlipOptions.flipSide == "back")
			{
				rigidbodyTaz.AddTorque(-currentFlipOptions.rotateFlipDirection * 7, ForceMode.Impulse);
			}
			else
			{
				rigidbodyTaz.AddTorque(currentFlipOptions.rotateFlipDirection * 7, ForceMode.Impulse);
			}
		}
		Invoke("letFlyFunc", 0.25f);
	}

	/// <summary>
	/// Landing check, where only the first contact counts (inFall). It succeeds if the body is
	/// flying, has done the out, and its z angle is between 130 and 205 degrees. Every other case
	/// goes to ragdollOn, which ignores contacts before flight.
	/// </summary>
	public void onHandOn()
	{
		if (!inFall)
		{
			if (inFly && inOut)
			{
				if (tazHero.eulerAngles.z > 130)
				{
					if (tazHero.eulerAngles.z < 205)
					{
                        audioEffects.effectOn(4, 0.0125f);
                        inFall = true;
						// Infinite drag plus kinematic freezes the body, so only the final-pose
						// code in Update moves it.
						rigidbodyTaz.drag = Mathf.Infinity;
						rigidbodyTaz.angularDrag = Mathf.Infinity;
						rigidbodyTaz.isKinematic = true;
						heroAnimator.SetBool("onHand", true);
                        // Pin the foot at the ground height plus 0.07 from here on.
                        prevRightStopaVec = new Vector3(rightStopaHero.position.x, targetOnGandY + 0.07f, rightStopaHero.position.z);
                        onFinal = true;
                        // Fall height is half the drop from the peak to the foot, rounded to one
                        // decimal through a string round-trip; a peak of 5.0 and a foot at 0.2
                        // give 2.4.
                        float fallDown = float.Parse(((Mathf.Abs(startHeightPosition - rightStopaHero.position.y))/2).ToString("0.0"));
                        levelManagerScript.notificFlipInfo(angleFlip,fallDown);
                        globalManager.gameStatistics.jumps += 1;
                        PlayerPrefs.SetInt("jumps", globalManager.gameStatistics.jumps);
                    }
					else
					{
						ragdollOn();
					}
				}
				else
				{
					ragdollOn();
				}
			}
			else
			{
				ragdollOn();
			}
		}
	}
	
	/// <summary>
	/// Swaps the animated hero for the physics ragdoll, only after flight has begun and at most
	/// once thanks to inFall. It copies the pose of 23 parts, frees 11 ragdoll bodies with the last
	/// sampled velocity, points the camera at the first one and records the fall.
	/// </summary>
	public void ragdollOn()
	{
		if (!inFall && inFly)
		{
            audioEffects.effectOn(6, 0.05f);
            finalFall = true;
            transformPartRagdoll [0].gameObject.SetActive (true);
			inFall = true;
			// The loops assume both ragdoll arrays hold at least 23 and 11 entries, as the field
			// initializers size them.
			for (byte i = 0; i < 23; i++)
			{
                transformPartRagdoll[i].position = transformPart[i].position;
                transformPartRagdoll[i].rotation = transformPart[i].rotation;
			}
			for (byte i = 0; i < 11; i++)
			{
				rigidbodyPartRagdoll[i].isKinematic = false;
				rigidbodyPartRagdoll[i].velocity = forceVector;
			}
			fail = true;
            cameraControllerScript.targetObject = rigidbodyPartRagdoll[0].transform;
            // Hiding the animated hero leaves only the ragdoll visible, and the saved jumps and
            // falls counts go up by one each.
            heroAnimator.gameObject.SetActive(false);
            levelManagerScript.notificFallInfo();
            globalManager.gameStatistics.jumps += 1;
            PlayerPrefs.SetInt("jumps", globalManager.gameStatistics.jumps);
            globalManager.gameStatistics.falls += 1;
            PlayerPrefs.SetInt("falls", globalManager.gameStatistics.falls);
            levelManager.currentLevelManager.changeFinalStateCallback();
        }
	}
}
