/*
 * Runs one level of a movement-and-flip game. At Start it reads the level and settings from
 * globalManager and spawns a running hero. Each frame it turns two on-screen joysticks into run
 * directions and camera rotation, and ticks a countdown. When flipping is allowed, setFlipButton
 * hides the running hero and instanceFlipHero spawns a flip hero with a ragdoll child; UI
 * callbacks then edit the shared currentFlipOptions, and finalTranslateHero or the fall path
 * respawn a running hero. Flips score trick points times count plus height times a combo bonus,
 * falls cost fifteen seconds, and levelEnd pays coins and saves statistics to PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using pkflightdll;

/// <summary>
/// Scene component; one active instance is published through currentLevelManager from Start until
/// OnDisable, and a tutorialManager in the inspector switches many branches into tutorial
/// behaviour.
/// </summary>
public class levelManager : MonoBehaviour
{
    /// <summary>
    /// current instance of levelManager
    /// </summary>
    public static levelManager currentLevelManager;
    
    /// <summary>
    /// Copied from globalManager settings in Start; when true, Update applies the camera joystick
    /// with reversed signs on both axes.
    /// </summary>
    private bool cameraInverted;
    /// <summary>
    /// Count of flips scored since the last fall: notificFlipInfo raises it before scoring,
    /// notificFallInfo resets it to 0, and each point adds 10% through calculateCombo.
    /// </summary>
    public int combo;

    /// <summary>
    /// water models array in level
    /// </summary>
    public GameObject[] levelWaters;

    #region Objects

    /// <summary>
    /// tutorial manager instance (if player tutorial mode)
    /// </summary>
    public tutorialManager tutorialManagerLocal;

    /// <summary>
    /// move hero prefab
    /// </summary>
    public GameObject moveHero;

    /// <summary>
    /// flip hero prefab
    /// </summary>
    public GameObject flipHero;

    /// <summary>
    /// allow jump panel in UI canvas
    /// </summary>
    public GameObject letJumpPanel;

    /// <summary>
    /// allow flip trick panel in UI canvas
    /// </summary>
    public GameObject letFlipPanel;

    /// <summary>
    /// level rotate camera joustick
    /// </summary>
    public joustick levelJoustick;

    /// <summary>
    /// level move hero joustick
    /// </summary>
    public joustick levelJoustickMove;

    /// <summary>
    /// level start instance point
    /// </summary>
    public Vector3 startInstancePoint;

    /// <summary>
    /// flip info notification panel
    /// </summary>
    public flipInfoNotificationPanel notificFlipPanel;

    /// <summary>
    /// game page object
    /// </summary>
    public GameObject gamePage;

    /// <summary>
    /// end lebel page object
    /// </summary>
    public GameObject endPage;

    /// <summary>
    /// slow transition image component
    /// </summary>
    public Image slowTransitionImage;

    /// <summary>
    /// is slow transition?
    /// </summary>
    private bool isSlowTransition;

    /// <summary>
    /// big button image object
    /// </summary>
    public Image bigButtonImage;

    /// <summary>
    /// is end level?
    /// </summary>
    private bool gameEnded;

    /// <summary>
    /// Level mode string read in Start; the value "free" turns off the countdown, score labels,
    /// flip scoring, fall penalty and combo panel.
    /// </summary>
    private string levelMode;

    /// <summary>
    /// current flip options
    /// </summary>
    private flipOptions currentFlipOptions;

    /// <summary>
    /// cameraControllerScript
    /// </summary>
    private cameraController cameraControllerScript;

    /// <summary>
    /// current move hero controller script
    /// </summary>
    private heroMoveController currentHeroMoveController;

    /// <summary>
    /// current flip hero controller script
    /// </summary>
    private flipController currentHeroController;

    /// <summary>
    /// current flip hero ragdoll controller
    /// </summary>
    [HideInInspector]
    public GameObject currentRagdollObject;

    /// <summary>
    /// float timer
    /// </summary>
    private float floatTimer;

    /// <summary>
    /// score reward panel
    /// </summary>
    public GameObject scoreRewardPanel;

    /// <summary>
    /// active UI canvas Scaler
    /// </summary>
    public CanvasScaler levelCanvasScaler;
    
    /// <summary>
    /// number of swaps for the hand position
    /// </summary>
    private byte swapSideNumber;

    /// <summary>
    /// time tracking for card (not score timer)
    /// </summary>
    private float timeTrackingCath;

    /// <summary>
    /// active in tutorial?
    /// </summary>
    public bool inTutorial;



    /// <summary>
    /// open small jump lock button component link (if not tutorial mode)
    /// </summary>
    public gameButton gameButtonSmallJump;

    /// <summary>
    /// set flip lock button component link (if not tutorial mode)
    /// </summary>
    public gameButton gameButtonSetFlip;

    /// <summary>
    /// open trick flip button component link (if not tutorial mode)
    /// </summary>
    public gameButton gameButtonBig;

    #endregion

    #region Score
    /// <summary>
    /// local score global manager variable copy
    /// </summary>
    private int localScore;

    /// <summary>
    /// text label score link
    /// </summary>
    public Text textScore;

    /// <summary>
    /// text label time tracking link
    /// </summary>
    public Text timerText;

    /// <summary>
    /// maximum game time in milliseconds
    /// </summary>
    public float maxTimer;

    /// <summary>
    /// game time variable
    /// </summary>
    private float gameTimer;

    /// <summary>
    /// alternate timer tracking touch variable
    /// </summary>
    private float deltaTimer;

    #endregion

    #region PhysPauseVars

    /// <summary>
    /// copy velocity in current flip hero
    /// </summary>
    private Vector3 forceMemory;

    /// <summary>
    /// copy angular velocity in current flip hero
    /// </summary>
    private Vector3 angularVelocityMemory;

    /// <summary>
    /// copy current move hero velocity value
    /// </summary>
    private Vector3 forceMemoryMove;

    /// <summary>
    /// copy angular velocity in current move hero
    /// </summary>
    private Vector3 angularVelocityMemoryMove;

    /// <summary>
    /// is kinematic move hero, before set pause?
    /// </summary>
    private bool iskinematicMemory;
    #endregion

    /// <summary>
    /// combo notification panel
    /// </summary>
    public GameObject comboNotificationPanel;

    #region NativeComponents
    /// <summary>
    /// big button sprites
    /// </summary>
    public Sprite[] bigButtonImages = new Sprite[9];

    /// <summary>
    ///  character skeleton body meshes
    /// </summary>
    public Mesh[] bodyMeshes = new Mesh[4];

    /// <summary>
    /// body gameObjects array
    /// </summary>
    public SkinnedMeshRenderer[] bodys = new SkinnedMeshRenderer[3];

    /// <summary>
    /// tops gameObjects array
    /// </summary>
    public SkinnedMeshRenderer[] tops = new SkinnedMeshRenderer[3];


    /// <summary>
    /// bottoms gameObjects array
    /// </summary>
    public SkinnedMeshRenderer[] bottoms = new SkinnedMeshRenderer[3];


    /// <summary>
    /// foots gameObjects arrays
    /// </summary>
    public SkinnedMeshRenderer[] foots = new SkinnedMeshRenderer[3];

    /// <summary>
    /// trick/flip button netive controll component array
    /// 2 - jump side Object
    /// 3 - flip side object
    /// 4 - first trick object
    /// 5 - two trick object
    /// </summary>
    public Image[] gamebuttonObjects = new Image[6];

    /// <summary>
    /// gamebuttonObjects 2 ojcet sprites
    /// 0 - fon side jump
    /// 1 - side jump
    /// 2 - on moon jump
    /// 3 - off moon jump
    /// </summary>
    public Sprite[] spriteSideJump = new Sprite[4];

    /// <summary>
    /// gamebuttonObjects 3 ojcet sprites
    /// 0 - front flip
    /// 1 - back flip
    /// </summary>
    public Sprite[] spriteSideFlip = new Sprite[2];

    /// <summary>
    /// gamebuttonObjects 4 and 5 ojcet sprites
    /// 0 - none flip
    /// 1 - basic group
    /// 2 - blansh
    /// 3 - open
    /// 4 - pike
    /// 5 - twist
    /// </summary>
    public Sprite[] spriteFlip = new Sprite[6];
    #endregion
    // Use this for initialization
    void Start()
    {
        // Publishes this instance for static access; OnDisable clears it again, so it is only
        // valid while this level is enabled.
        currentLevelManager = this;
        // An assigned tutorial manager alone decides tutorial mode; inTutorial is never set back
        // to false here.
        if (tutorialManagerLocal != null) //active tutorial mode
        {
            inTutorial = true;
        }
        //set options from manager
        levelMode = globalManager.selectedLevel.mode;
        // Both joysticks may be held at once (move and camera), which needs multi-touch input.
        Input.multiTouchEnabled = true;
        // Only the exact string "off" disables fog; any other value leaves the scene's fog setting
        // alone.
        if(globalManager.settings.renderFog == "off") //disable fog
        {
            RenderSettings.fog = false;
        }

        // Only the "low" texture quality setting turns off the colour correction effect on the
        // main camera.
        if(globalManager.settings.textureQuailityLevel == "low") //disable color correcting camera effect
        {
            Camera.main.GetComponent<ColorCorrectionCurves>().enabled = false;
        }

        // Read once; a settings change during the level has no effect until the next Start.
        cameraInverted = globalManager.settings.cameraInverted;
        // Starting value 1 for the hand-position cycle in swapSideFlip; with it, the first swap
        // gives startAngle 0 without hand stay.
        swapSideNumber = 1;
        // Default flip: basic group as first trick, no second trick, start angle 180, forward
        // rotation, side flip (not bar); UI callbacks change these later.
        currentFlipOptions.firstTrick = "basicGroup";
        currentFlipOptions.twoTrick = "none";
        currentFlipOptions.startAngle = 180f;
        currentFlipOptions.flipSide = "forward";
        currentFlipOptions.isHorizontalBar = false;
        //set local variable
        cameraControllerScript = Camera.main.GetComponent<cameraController>();
        // Restores normal speed, because instanceFlipHero sets the time scale to 1.3 and only the
        // two final-hero methods set it back.
        Time.timeScale = 1;
        Application.targetFrameRate = 60;
        // Blur is only for the pause and end pages; pauseOn and levelEnd turn it on, pauseOff
        // turns it off.
        cameraControllerScript.gameObject.GetComponent<Blur>().enabled = false;
        endPage.SetActive(false);
        gamePage.SetActive(true);
        setCloth();
        // gameTimer is still 0 here, so the label shows the full maxTimer; for example 90000 ms
        // reads "1:30".
        timerText.text = floatToTime(maxTimer - gameTimer);
        //set full bright slow transition image in start
        slowTransitionImage.color = new Color(slowTransitionImage.color.r, slowTransitionImage.color.g, slowTransitionImage.color.b, 1);
        slowTransitionImage.gameObject.SetActive(true);
        //instance move hero
        instanceHero(startInstancePoint);


        // Free mode hides the timer and score labels and the reward panel; Update and the scoring
        // callbacks also check levelMode.
        if (levelMode == "free")
        {
            timerText.transform.parent.gameObject.SetActive(false);
            textScore.transform.parent.gameObject.SetActive(false);
            scoreRewardPanel.SetActive(false);
        }

        // On tablets only the reference width grows to 2200; the height stays as set in the
        // inspector.
        if(deviceOptimizer.deviceType == DeviceTypeEnum.Tablet)
        {
            levelCanvasScaler.referenceResolution = new Vector2(2200, levelCanvasScaler.referenceResolution.y);

        }
    }

    /// <summary>
    /// disable link levelManager (used in switch level)
    /// </summary>
    void OnDisable()
    {
        // Clears the static reference so nothing reaches a disabled level through it.
        currentLevelManager = null;
    }

    /// <summary>
    /// setting clothes for hero forma in start
    /// </summary>
    void setCloth()
    {
        // Runs only when any top clothes exist; the bottom and foot arrays and the three selected
        // indices are then assumed valid.
        if (globalManager.topClothes.Length != 0)
        {
            // The body mesh depends on the size of the top and the bottom: small top with big
            // bottom uses bodyMeshes[0], big/big [1], big top with small bottom [2], small/small
            // [3].
            if (globalManager.topClothes[globalManager.localPlayerStats.topClothSelectedIndex].type == clothType.small && globalManager.bottomClothes[globalManager.localPlayerStats.bottomClothSelectedIndex].type == clothType.big)
            {
                bodys[0].sharedMesh = bodyMeshes[0];
                bodys[1].sharedMesh = bodyMeshes[0];
                bodys[2].sharedMesh = bodyMeshes[0];
            }
            if (globalManager.topClothes[globalManager.localPlayerStats.topClothSelectedIndex].type == clothType.big && globalManager.bottomClothes[globalManager.localPlayerStats.bottomClothSelectedIndex].type == clothType.big)
            {
                bodys[0].sharedMesh = bodyMeshes[1];
                bodys[1].sharedMesh = bodyMeshes[1];
                bodys[2].sharedMesh = bodyMeshes[1];
            }
            if (globalManager.topClothes[globalManager.localPlayerStats.topClothSelectedIndex].type == clothType.big && globalManager.bottomClothes[globalManager.localPlayerStats.bottomClothSelectedIndex].type == clothType.small)
            {
                bodys[0].sharedMesh = bodyMeshes[2];
                bodys[1].sharedMesh = bodyMeshes[2];
                bodys[2].sharedMesh = bodyMeshes[2];
            }
            if (globalManager.topClothes[globalManager.localPlayerStats.topClothSelectedIndex].type == clothType.small && globalManager.bottomClothes[globalManager.localPlayerStats.bottomClothSelectedIndex].type == clothType.small)
            {
                bodys[0].sharedMesh = bodyMeshes[3];
                bodys[1].sharedMesh = bodyMeshes[3];
                bodys[2].sharedMesh = bodyMeshes[3];
            }
            // Each of the three renderer copies gets the same mesh and material, so all three stay
            // in step.
            tops[0].sharedMesh = globalManager.topClothes[globalManager.localPlayerStats.topClothSelectedIndex].mesh;
            tops[0].material = globalManager.topClothes[globalManager.localPlayerStats.topClothSelectedIndex].material;
            tops[1].sharedMesh = globalManager.topClothes[globalManager.localPlayerStats.topClothSelectedIndex].mesh;
            tops[1].material = globalManager.topClothes[globalManager.localPlayerStats.topClothSelectedIndex].material;
            tops[2].sharedMesh = globalManager.topClothes[globalManager.localPlayerStats.topClothSelectedIndex].mesh;
            tops[2].material = globalManager.topClothes[globalManager.localPlayerStats.topClothSelectedIndex].material;
            bottoms[0].sharedMesh = globalManager.bottomClothes[globalManager.localPlayerStats.bottomClothSelectedIndex].mesh;
            bottoms[0].material = globalManager.bottomClothes[globalManager.localPlayerStats.bottomClothSelectedIndex].material;
            bottoms[1].sharedMesh = globalManager.bottomClothes[globalManager.localPlayerStats.bottomClothSelectedIndex].mesh;
            bottoms[1].material = globalManager.bottomClothes[globalManager.localPlayerStats.bottomClothSelectedIndex].material;
            bottoms[2].sharedMesh = globalManager.bottomClothes[globalManager.localPlayerStats.bottomClothSelectedIndex].mesh;
            bottoms[2].material = globalManager.bottomClothes[globalManager.localPlayerStats.bottomClothSelectedIndex].material;
            foots[0].sharedMesh = globalManager.footClothes[globalManager.localPlayerStats.footClothSelectedIndex].mesh;
            foots[0].material = globalManager.footClothes[globalManager.localPlayerStats.footClothSelectedIndex].material;
            foots[1].sharedMesh = globalManager.footClothes[globalManager.localPlayerStats.footClothSelectedIndex].mesh;
            foots[1].material = globalManager.footClothes[globalManager.localPlayerStats.footClothSelectedIndex].material;
            foots[2].sharedMesh = globalManager.footClothes[globalManager.localPlayerStats.footClothSelectedIndex].mesh;
            foots[2].material = globalManager.footClothes[globalManager.localPlayerStats.footClothSelectedIndex].material;
        }
    }

    /// <summary>
    /// move hero instantiate in start and in state end flip trick
    /// </summary>
    /// <param name="instancePoint">point instance</param>
    void instanceHero(Vector3 instancePoint)
    {
        // The prefab is cloned, placed and named before SetActive(true), so its enable-time code
        // already sees the final position.
        GameObject localGameObject = Instantiate(moveHero);
        localGameObject.transform.position = instancePoint;
        currentHeroMoveController = localGameObject.GetComponent<heroMoveController>();
        // Camera offset 5 is used while running; moon flips raise it to 6 and every return to
        // running sets it back to 5.
        cameraControllerScript.maxOffset = 5f;
        cameraControllerScript.targetObject = localGameObject.transform;
        localGameObject.name = "currentMoveHero";
        localGameObject.SetActive(true);
    }

    /// <summary>
    /// update move hero, end trick
    /// </summary>
    void finalTranslateHero()
    {

        // Outside the tutorial, the camera joystick object is turned off and on, which runs its
        // disable and enable handlers, and the move joystick (hidden during the flip) comes back.
        if (!inTutorial)
        {
            levelJoustick.gameObject.SetActive(false);
            levelJoustick.gameObject.SetActive(true);
            levelJoustickMove.gameObject.SetActive(true);
        }
        // Hides the big flip button and resets its sprite to the idle image at index 0.
        bigButtonImage.transform.parent.gameObject.SetActive(false);
        bigButtonImage.sprite = bigButtonImages[0];
        cameraControllerScript.maxOffset = 5f;
        // The flip hero is only deactivated here; its part transforms are still read below, and
        // Destroy takes effect at the end of the frame.
        currentHeroController.gameObject.SetActive(false);
        Destroy(currentRagdollObject);
        // A fresh running hero replaces the old one, which was only deactivated while the flip
        // hero was in use.
        GameObject localGameObject = Instantiate(moveHero);
        Destroy(currentHeroMoveController.gameObject);
        currentHeroMoveController = localGameObject.GetComponent<heroMoveController>();
        // Places the new hero at the horizontal position of flip-hero part 1 and 2.3 units above
        // part 5, so it lands at the flip end and not at the take-off point.
        currentHeroMoveController.gameObject.transform.position = new Vector3(currentHeroController.transformPart[1].position.x, currentHeroController.transformPart[5].position.y + 2.3f, currentHeroController.transformPart[1].position.z);
        currentHeroMoveController.gameObject.transform.rotation = currentHeroController.transformPart[1].rotation;
        // Keeps only the yaw turned by 180 degrees and zeroes pitch and roll, so the hero stands
        // upright facing the opposite way to part 1.
        currentHeroMoveController.gameObject.transform.localEulerAngles = new Vector3(0f, currentHeroMoveController.gameObject.transform.localEulerAngles.y - 180f, 0f);
        Destroy(currentHeroController.gameObject);
        // The camera uses swapTarget here, while the fall return sets targetObject directly.
        cameraControllerScript.swapTarget(currentHeroMoveController.transform);
        // Undoes the 1.3 time scale set by instanceFlipHero.
        Time.timeScale = 1;
        currentHeroMoveController.gameObject.SetActive(true);
        // Unlocks the big button again for the next flip.
        gameButtonBig.setState("unlocked");
        Vector3 localVector;
        RaycastHit rHit;
        CapsuleCollider localGameObjectCapsuleCollider = currentHeroMoveController.gameObject.GetComponent<CapsuleCollider>();
        // Casts down 2.5 units for ground under the hero; nothing more is done if the cast hits.
        if (!Physics.Raycast(new Ray(currentHeroMoveController.gameObject.transform.position, new Vector3(0, -1f, 0)), out rHit, 2.5f))
        {

            // With no ground below, probes in order just past the capsule's -z, +z, +x and -x
            // edges (0.03 units out), stopping at the first hit.
            localVector = new Vector3(currentHeroMoveController.gameObject.transform.position.x, currentHeroMoveController.gameObject.transform.position.y, localGameObjectCapsuleCollider.bounds.min.z - 0.03f);
            if (Physics.Raycast(new Ray(localVector, new Vector3(0, -1f, 0)), out rHit, 2.5f))
            {
                // A hit on layer 14 does not move the hero; any other collider pulls the hero to
                // 0.015 units inside that collider's near edge.
                if (rHit.collider.gameObject.layer != 14)
                {
                    // For example, a ledge whose bounds.max.z is 4.0 places the hero at z 3.985,
                    // just back over the ledge.
                    currentHeroMoveController.gameObject.transform.position = new Vector3(currentHeroMoveController.gameObject.transform.position.x, currentHeroMoveController.gameObject.transform.position.y, rHit.collider.bounds.max.z - 0.015f);
                }

            }
            else
            {
                localVector = new Vector3(currentHeroMoveController.gameObject.transform.position.x, currentHeroMoveController.gameObject.transform.position.y, localGameObjectCapsuleCollider.bounds.max.z + 0.03f);
                if (Physics.Raycast(new Ray(localVector, new Vector3(0, -1f, 0)), out rHit, 2.5f))
                {
                    if (rHit.collider.gameObject.layer != 14)
                    {
                        currentHeroMoveController.gameObject.transform.position = new Vector3(currentHeroMoveController.gameObject.transform.position.x, currentHeroMoveController.gameObject.transform.position.y, rHit.collider.bounds.min.z + 0.015f);
                    }
                }
                else
                {
                    // Reached only when both z probes missed; the x probes follow the same
                    // edge-and-layer rule.
                    localVector = new Vector3(localGameObjectCapsuleCollider.bounds.max.x + 0.03f, currentHeroMoveController.gameObject.transform.position.y, currentHeroMoveController.gameObject.transform.position.z);
                    if (Physics.Raycast(new Ray(localVector, new Vector3(0, -1f, 0)), out rHit, 2.5f))
                    {
                        if (rHit.collider.gameObject.layer != 14)
                        {
                            currentHeroMoveController.gameObject.transform.position = new Vector3(rHit.collider.bounds.min.x + 0.015f, currentHeroMoveController.gameObject.transform.position.y, currentHeroMoveController.gameObject.transform.position.z);
                        }
                    }
                    else
                    {
                        localVector = new Vector3(localGameObjectCapsuleCollider.bounds.min.x - 0.03f, currentHeroMoveController.gameObject.transform.position.y, currentHeroMoveController.gameObject.transform.position.z);
                        if (Physics.Raycast(new Ray(localVector, new Vector3(0, -1f, 0)), out rHit, 2.5f))
                        {
                            if (rHit.collider.gameObject.layer != 14)
                            {
                                currentHeroMoveController.gameObject.transform.position = new Vector3(rHit.collider.bounds.max.x - 0.015f, currentHeroMoveController.gameObject.transform.position.y, currentHeroMoveController.gameObject.transform.position.z);
                            }
                        }
                    }

                }
            }
        }
    }

    /// <summary>
    /// Returns the hero to running after a failed flip: the new running hero takes the pose the
    /// hidden one kept at take-off, not the place where the flip hero ended.
    /// </summary>
    void finalFallHeroTranslateReturn()
    {
        // Same joystick reset as finalTranslateHero, skipped in the tutorial.
        if (!inTutorial)
        {
            levelJoustick.gameObject.SetActive(false);
            levelJoustick.gameObject.SetActive(true);
            levelJoustickMove.gameObject.SetActive(true);
        }
        bigButtonImage.transform.parent.gameObject.SetActive(false);

        // Here the flip hero and ragdoll are destroyed first, since no position is read from them.
        Destroy(currentHeroController.gameObject);
        Destroy(currentRagdollObject);

        bigButtonImage.sprite = bigButtonImages[0];
        cameraControllerScript.maxOffset = 5f;
        GameObject localGameObject = Instantiate(moveHero);
        // The old running hero was only deactivated during the flip, so its transform still holds
        // the take-off position and rotation.
        localGameObject.transform.position = currentHeroMoveController.gameObject.transform.position;
        localGameObject.transform.rotation = currentHeroMoveController.gameObject.transform.rotation;
        Destroy(currentHeroMoveController.gameObject);
        currentHeroMoveController = localGameObject.GetComponent<heroMoveController>();
        // Undoes the 1.3 time scale from instanceFlipHero before the hero is shown.
        Time.timeScale = 1;
        cameraControllerScript.targetObject = currentHeroMoveController.transform;
        currentHeroMoveController.gameObject.SetActive(true);
        // Unlocks the big button for the next try; the option buttons were already shown again by
        // returnHeroFromFall.
        gameButtonBig.setState("unlocked");
    }

    /// <summary>
    /// instantiate flip hero
    /// </summary>
    /// <param name="instancePoint">point instance</param>
    /// <param name="direction">direction instance</param>
    /// <param name="isHorizontalBar">is horizontal bar</param>
    void instanceFlipHero(Vector3 instancePoint, string direction, bool isHorizontalBar)
    {
        // Gravity is set to standard earth gravity before each flip hero spawns.
        Physics.gravity = new Vector3(0, -9.81f, 0);
        // Flips run at 1.3 speed; Update's timer still ticks about once per real second, since its
        // threshold is the time scale.
        Time.timeScale = 1.3f;
        // Hides the running hero, and only if it exists; it is reused later by the fall return and
        // read again below for the bar transform.
        if (currentHeroMoveController != null)
        {
            currentHeroMoveController.gameObject.SetActive(false);
        }

        currentFlipOptions.isHorizontalBar = isHorizontalBar;
        currentFlipOptions.horizontalBarRotateDot = instancePoint;
        GameObject localGameObject = Instantiate(flipHero);
        float newYrotate = 0f;
        float edgeOffset = 0f;
        float pivotOffset = 0f;
        // Head offset is the drop from the hero's origin to the rotation pivot; hand stay changes
        // it to 1.107.
        float headOffset = 2.3546f;
        float handOffsetY = 0f;
        //hero instance offsets
        if (currentFlipOptions.startAngle < 1)
        {
            edgeOffset = 0.95f;
            pivotOffset = 0.053f;
            if (currentFlipOptions.isHandStay)
            {
                // Hand stay also lowers the hero by 1.25527 so the hands reach the edge point.
                handOffsetY = 1.25527f;
                edgeOffset = 0.9f;
                pivotOffset = 0.1f;
                headOffset = 1.107f;
            }
        }
        else
        {
            edgeOffset = 1.1f;
            pivotOffset = -0.097f;
            if (currentFlipOptions.isHandStay)
            {
                handOffsetY = 1.25527f;
                edgeOffset = 1.2064f;
                pivotOffset = -0.203f;
                headOffset = 1.107f;
            }
        }
        // Side flip: the hero stands back from the edge by edgeOffset, opposite the given
        // direction, and rotates around a point headOffset below its origin, moved by pivotOffset.
        if (!currentFlipOptions.isHorizontalBar) //side flip
        {
            // An unknown direction string matches no case, so the clone keeps the prefab position
            // and yaw 0, and the rotation vectors keep their old values.
            switch (direction)
            {
                case "right":
                    // Example for "right" at angle 180 without hand stay: with point x 10 the hero
                    // sits at x 8.9, and the pivot lies at x 8.997 and y 2.3546 below the hero.
                    localGameObject.transform.position = new Vector3(instancePoint.x - edgeOffset, instancePoint.y - handOffsetY, instancePoint.z);
                    currentFlipOptions.rotateDirection = new Vector3(0, 0, -1);
                    currentFlipOptions.rotateFlipDirection = new Vector3(0, 0, -1);
                    currentFlipOptions.rotateAroundVector = new Vector3(localGameObject.transform.position.x - pivotOffset, localGameObject.transform.position.y - headOffset, localGameObject.transform.position.z);
                    newYrotate = 0f;
                    break;
                case "left":
                    localGameObject.transform.position = new Vector3(instancePoint.x + edgeOffset, instancePoint.y - handOffsetY, instancePoint.z);
                    currentFlipOptions.rotateDirection = new Vector3(0, 0, 1);
                    currentFlipOptions.rotateFlipDirection = new Vector3(0, 0, 1);
                    currentFlipOptions.rotateAroundVector = new Vector3(localGameObject.transform.position.x + pivotOffset, localGameObject.transform.position.y - headOffset, localGameObject.transform.position.z);
                    newYrotate = 180f;
                    break;
                case "back":
                    localGameObject.transform.position = new Vector3(instancePoint.x, instancePoint.y - handOffsetY, instancePoint.z + edgeOffset);
                    currentFlipOptions.rotateDirection = new Vector3(-1, 0, 0);
                    currentFlipOptions.rotateFlipDirection = new Vector3(-1, 0, 0);
                    currentFlipOptions.rotateAroundVector = new Vector3(localGameObject.transform.position.x, localGameObject.transform.position.y - headOffset, localGameObject.transform.position.z + pivotOffset);
                    newYrotate = 90f;
                    break;
                case "forward":
                    localGameObject.transform.position = new Vector3(instancePoint.x, instancePoint.y - handOffsetY, instancePoint.z - edgeOffset);
                    currentFlipOptions.rotateDirection = new Vector3(1, 0, 0);
                    currentFlipOptions.rotateFlipDirection = new Vector3(1, 0, 0);
                    currentFlipOptions.rotateAroundVector = new Vector3(localGameObject.transform.position.x, localGameObject.transform.position.y - headOffset, localGameObject.transform.position.z - pivotOffset);
                    newYrotate = -90f;
                    break;
            }
            //change side jump button
            if (currentFlipOptions.startAngle > 179)
            {
                gamebuttonObjects[2].sprite = spriteSideJump[0];
            }
            else
            {
                gamebuttonObjects[2].sprite = spriteSideJump[1];
            }
        }
        else //moon flip
        {
            // Moon flips use a wider camera offset of 6; the final methods set it back to 5.
            cameraControllerScript.maxOffset = 6f;
            switch (direction)
            {
                case "right":
                    // On the bar the hero hangs 1.183 below the point, and the flip rotation is
                    // the reverse of the start rotation on the same axis.
                    localGameObject.transform.position = new Vector3(instancePoint.x, instancePoint.y - 1.183f, instancePoint.z);
                    currentFlipOptions.rotateDirection = new Vector3(0, 0, -1);
                    currentFlipOptions.rotateFlipDirection = new Vector3(0, 0, 1);
                    newYrotate = 0f;
                    break;
                case "left":
                    localGameObject.transform.position = new Vector3(instancePoint.x, instancePoint.y - 1.183f, instancePoint.z);
                    currentFlipOptions.rotateDirection = new Vector3(0, 0, 1);
                    currentFlipOptions.rotateFlipDirection = new Vector3(0, 0, -1);
                    newYrotate = 180f;
                    break;
                case "back":
                    localGameObject.transform.position = new Vector3(instancePoint.x, instancePoint.y - 1.183f, instancePoint.z);
                    currentFlipOptions.rotateDirection = new Vector3(-1, 0, 0);
                    currentFlipOptions.rotateFlipDirection = new Vector3(1, 0, 0);
                    newYrotate = 90f;
                    break;
                case "forward":
                    localGameObject.transform.position = new Vector3(instancePoint.x, instancePoint.y - 1.183f, instancePoint.z);
                    currentFlipOptions.rotateDirection = new Vector3(1, 0, 0);
                    currentFlipOptions.rotateFlipDirection = new Vector3(-1, 0, 0);
                    newYrotate = -90f;
                    break;
            }
            // The button shows sprite 3 when isMoon is false and sprite 2 when it is true,
            // matching the toggle in swapSideFlip.
            if (!currentFlipOptions.isMoon)
            {
                gamebuttonObjects[2].sprite = spriteSideJump[3];
            }
            else
            {
                gamebuttonObjects[2].sprite = spriteSideJump[2];
            }
        }
        // Only the yaw is replaced; the prefab's pitch and roll stay as they are.
        localGameObject.transform.localEulerAngles = new Vector3(localGameObject.transform.localEulerAngles.x, newYrotate, localGameObject.transform.localEulerAngles.z);
        currentHeroController = localGameObject.GetComponent<flipController>();
        // The ragdoll must be child 0 of the flip hero prefab; both final methods destroy it as
        // currentRagdollObject.
        currentRagdollObject = localGameObject.transform.GetChild(0).gameObject;
        // Requires a running hero, since the bar transform comes from its flip position options.
        currentFlipOptions.horizontalbarTransform = currentHeroMoveController.flipPositionOptions.horizontalbarTransform;
        currentHeroController.currentFlipOptions = currentFlipOptions;
        // Hand stay does not apply on a bar, so the flip hero gets isHandStay cleared when both
        // are set.
        if (currentFlipOptions.isHandStay && currentFlipOptions.isHorizontalBar) //disable both side and moon in current instance
        {
            currentHeroController.currentFlipOptions.isHandStay = false;
        }


        // Back-reference the flip hero needs for its callbacks, such as changeFinalStateCallback
        // and notificFlipInfo.
        currentHeroController.levelManagerScript = this;
        if (!inTutorial)
        {
            // The tutorial manager shows the big button itself; outside it the button appears here
            // for the flip.
            bigButtonImage.transform.parent.gameObject.SetActive(true);
        }
        // Running input is turned off during the flip; the final methods turn it on again outside
        // the tutorial.
        levelJoustickMove.gameObject.SetActive(false);

        // Big button sprite 1 means forward rotation and 2 means backward, matching
        // swapRotateFlip.
        if (currentFlipOptions.flipSide == "forward")
        {
            bigButtonImage.sprite = bigButtonImages[1];
        }
        else
        {
            bigButtonImage.sprite = bigButtonImages[2];
        }
        // The camera follows flip-hero part 1, the same part finalTranslateHero uses to place the
        // new running hero.
        cameraControllerScript.swapTarget(currentHeroController.transformPart[1]);
        localGameObject.SetActive(true);
    }

    /// <summary>
    /// tracking time in game
    /// </summary>
    void timeTracking()
    {
        // Stops while gameEnded is set, which covers the end page and pause, since pauseOn sets it
        // too.
        if (!gameEnded)
        {
            if (gameTimer < maxTimer)
            {
                // Each tick uses up 1000 ms of maxTimer; a fall adds another 15000 elsewhere.
                gameTimer += 1000;
                timerText.text = floatToTime(maxTimer - gameTimer);
            }
            else
            {
                // When the budget is spent, the label is forced to "0:00" and the level ends once;
                // levelEnd sets gameEnded, which blocks further ticks.
                timerText.text = "0:00";
                levelEnd();

            }
        }
    }

    /// <summary>
    /// main updater
    /// </summary>
    void Update()
    {
        // Free mode has no countdown.
        if(levelMode != "free")
        {
            // Builds up scaled frame time until it reaches the current time scale, then ticks
            // once; at scale 1.3 that is 1.3 scaled seconds, about one real second.
            if (timeTrackingCath < Time.timeScale)
            {
                timeTrackingCath += Time.deltaTime;
            }
            else
            {
                timeTrackingCath = 0;
                timeTracking();
            }
        }

        // The flag means the opening fade is finished; once set, this block never runs again.
        if (!isSlowTransition) //transition
        {
            if (slowTransitionImage.color.a > 0.001f)
            {
                // Fades at one alpha unit per scaled second, so full opacity is gone in about one
                // second at normal speed.
                slowTransitionImage.color = new Color(slowTransitionImage.color.r, slowTransitionImage.color.g, slowTransitionImage.color.b, slowTransitionImage.color.a - 1f * Time.deltaTime);
            }
            else
            {
                // Alpha is clamped to exactly 0 before the overlay is hidden, so no faint tint
                // remains.
                slowTransitionImage.color = new Color(slowTransitionImage.color.r, slowTransitionImage.color.g, slowTransitionImage.color.b, 0);
                slowTransitionImage.gameObject.SetActive(false);
                isSlowTransition = true;
            }
        }

        // Move joystick held: its vector is turned into a direction name for the running hero.
        if (levelJoustickMove.onDragJoustick) //sphere controller
        {
            string direction = string.Empty;
            if (levelJoustickMove.inputVector != Vector2.zero)
            {
                // Tests run in order and later matches win, so the pure left and right tests on
                // |x| > 0.8 override the diagonals; for example (0.9, 0.3) first gives
                // "front_right" and then "right".
                if (!inTutorial)
                {
                    if (levelJoustickMove.inputVector.y > 0.8)
                    {
                        direction = "front";
                    }
                    if (levelJoustickMove.inputVector.y < -0.8)
                    {
                        direction = "back";
                    }
                    // A vector inside every dead zone, such as (0.1, 0.1), matches nothing and
                    // sends an empty direction with running still on.
                    if (levelJoustickMove.inputVector.y <= 0.8 && levelJoustickMove.inputVector.y > 0 && levelJoustickMove.inputVector.x >= 0.2)
                    {
                        direction = "front_right";
                    }
                    if (levelJoustickMove.inputVector.y <= 0.8 && levelJoustickMove.inputVector.y > 0 && levelJoustickMove.inputVector.x <= -0.2)
                    {
                        direction = "front_left";
                    }
                    if (levelJoustickMove.inputVector.y >= -0.8 && levelJoustickMove.inputVector.y < 0 && levelJoustickMove.inputVector.x >= 0.2)
                    {
                        direction = "back_right";
                    }
                    if (levelJoustickMove.inputVector.y >= -0.8 && levelJoustickMove.inputVector.y < 0 && levelJoustickMove.inputVector.x <= -0.2)
                    {
                        direction = "back_left";
                    }
                    if (levelJoustickMove.inputVector.x < -0.8)
                    {
                        direction = "left";
                    }
                    if (levelJoustickMove.inputVector.x > 0.8)
                    {
                        direction = "right";
                    }
                }
                else
                {
                    // The tutorial forces forward running whatever the stick angle.
                    direction = "front";
                }
                currentHeroMoveController.moveDirection = direction;
                currentHeroMoveController.setStateRun(true);
            }
        }
        else
        {
            // Releasing the stick stops running; the null check covers frames with no running
            // hero.
            if (currentHeroMoveController != null)
            {
                currentHeroMoveController.setStateRun(false);
            }
        }

        if (levelJoustick.onDragJoustick) //camera controller
        {
            // Yaw follows horizontal input and pitch vertical input at a third of the rotate
            // speed; the inverted setting flips both signs.
            if (cameraInverted) {
                cameraControllerScript._rotY += levelJoustick.inputVector.x * cameraControllerScript.rotateSpeed;
                cameraControllerScript._rotX -= levelJoustick.inputVector.y * cameraControllerScript.rotateSpeed / 3;
            } else {
                cameraControllerScript._rotY -= levelJoustick.inputVector.x * cameraControllerScript.rotateSpeed;
                cameraControllerScript._rotX += levelJoustick.inputVector.y * cameraControllerScript.rotateSpeed / 3;
            }

            // During tutorial step 1 the amount of camera movement is added up so the tutorial can
            // check it.
            if(tutorialManagerLocal != null && tutorialManagerLocal.tutorialProgress == 1)
            {
                tutorialManagerLocal.cameraRotX += Mathf.Abs(levelJoustick.inputVector.x);
                tutorialManagerLocal.cameraRotY += Mathf.Abs(levelJoustick.inputVector.y);
            }

            // The vector is cleared after use so one input is not applied again next frame unless
            // the joystick writes a new one.
            levelJoustick.inputVector = Vector2.zero;
        }

    }



    #region Callbacks

    /// <summary>
    /// callback creator level end callbacks
    /// </summary>
    public void changeFinalStateCallback()
    {
        // Called by the flip hero; does nothing after the level ends or while paused.
        if (currentHeroController != null && !gameEnded)
        {
            if (currentHeroController.finalState)
            {
                // The flag is cleared first so later calls do not restore the running hero twice.
                currentHeroController.finalState = false;
                if (tutorialManagerLocal == null)
                {
                    // Outside the tutorial the small jump and set-flip buttons return once the
                    // flip is done.
                    gameButtonSmallJump.gameObject.SetActive(true);
                    gameButtonSetFlip.gameObject.SetActive(true);

                }
                finalTranslateHero();
            }
            if (currentHeroController.finalFall)
            {
                // A fall waits 2 seconds of scaled time before the hero is restored; the flag is
                // only cleared in returnHeroFromFall, so repeated calls before then can queue more
                // invokes.
                Invoke("returnHeroFromFall", 2f);
            }
        }
    }

    /// <summary>
    /// func for restart game controller when hero fall later call
    /// </summary>
    void returnHeroFromFall()
    {
        // Clears the fall flag, shows the jump and flip buttons again (also in the tutorial), then
        // rebuilds the running hero at its take-off place.
        currentHeroController.finalFall = false;
        gameButtonSmallJump.gameObject.SetActive(true);
        gameButtonSetFlip.gameObject.SetActive(true);
        finalFallHeroTranslateReturn();
    }


    /// <summary>
    /// allow jump panel call in UI, in shared update
    /// </summary>
    public void changeLetJumpCallback()
    {
        // The panel shows only while jumping is allowed and the running hero is active, so it
        // stays hidden during a flip.
        if (currentHeroMoveController.stats.letJump && currentHeroMoveController.gameObject.activeSelf)
        {
            letJumpPanel.SetActive(true);


            // Reaching a jump spot advances the tutorial by one from the waiting steps 3, 7, 11
            // and 15; each target differs from every later source value, so one call moves at most
            // one step.
            if (tutorialManagerLocal != null)
            {
                if (tutorialManagerLocal.tutorialProgress == 3)
                {
                    tutorialManagerLocal.tutorialProgress = 4;
                }
                if (tutorialManagerLocal.tutorialProgress == 7)
                {
                    tutorialManagerLocal.tutorialProgress = 8;
                }
                if (tutorialManagerLocal.tutorialProgress == 11)
                {
                    tutorialManagerLocal.tutorialProgress = 12;
                }
                if (tutorialManagerLocal.tutorialProgress == 15)
                {
                    tutorialManagerLocal.tutorialProgress = 16;
                }

                // From step 15 on the tutorial keeps this panel hidden, right after 15 has moved
                // to 16.
                if (tutorialManagerLocal.tutorialProgress > 14)
                {
                    letJumpPanel.SetActive(false);
                }
            }
        }
        else
        {
            letJumpPanel.SetActive(false);
        }
    }

    /// <summary>
    /// allow flip panel call in UI, in shared update, call from heroMoveController script
    /// </summary>
    public void changeLetFlipCallback()
    {
        if (currentHeroMoveController.stats.letFlip && currentHeroMoveController.gameObject.activeSelf)
        {

            letFlipPanel.SetActive(true);

            if (tutorialManagerLocal != null)
            {
                // Before tutorial step 14 the flip panel is hidden even when flipping is allowed.
                if (tutorialManagerLocal.tutorialProgress < 14)
                {
                    letFlipPanel.SetActive(false);
                }
            }
        }
        else
        {
            letFlipPanel.SetActive(false);
        }
    }

    /// <summary>
    /// callback for setting run state (button state)
    /// </summary>
    /// <param name="state">state of callback</param>
    public void setRunState(bool state)
    {
        // Acts only on a press with an active flip hero; each press is passed to touchTheScreen,
        // and numberTouch picks the UI changes.
        if (state && currentHeroController != null && currentHeroController.gameObject.activeSelf)
        {
            // On the first press the four option buttons are hidden, so side, rotation and tricks
            // are fixed from then on.
            if (currentHeroController.numberTouch == 0)
            {
                gamebuttonObjects[2].transform.parent.gameObject.SetActive(false);
                gamebuttonObjects[3].transform.parent.gameObject.SetActive(false);
                gamebuttonObjects[4].transform.parent.gameObject.SetActive(false);
                gamebuttonObjects[5].transform.parent.gameObject.SetActive(false);
                // Tutorial step 20 becomes 21 on the first press and locks the big button until
                // the tutorial releases it; steps 23 and 26 are handled the same way below.
                if (tutorialManagerLocal != null && tutorialManagerLocal.tutorialProgress == 20)
                {
                    gameButtonBig.blockUnlocked = true;
                    tutorialManagerLocal.tutorialProgress = 21;
                }
            }

            // In the tutorial each press also resumes physics paused by physhicPause.
            if (tutorialManagerLocal != null)
            {
                physhicPause(false);
            }

            if (currentHeroController.numberTouch == 1 && tutorialManagerLocal != null && tutorialManagerLocal.tutorialProgress == 23)
            {
                gameButtonBig.blockUnlocked = true;
                tutorialManagerLocal.tutorialProgress = 24;
            }

            currentHeroController.touchTheScreen();

            // These counts are read after touchTheScreen has run; at 2 the button shows the first
            // trick's image, indices 3 to 7 in trick order.
            if (currentHeroController.numberTouch == 2)
            {
                switch (currentFlipOptions.firstTrick)
                {
                    case "basicGroup":
                        bigButtonImage.sprite = bigButtonImages[3];
                        break;
                    case "blansh":
                        bigButtonImage.sprite = bigButtonImages[4];
                        break;
                    case "open":
                        bigButtonImage.sprite = bigButtonImages[5];
                        break;
                    case "pike":
                        bigButtonImage.sprite = bigButtonImages[6];
                        break;
                    case "twist":
                        bigButtonImage.sprite = bigButtonImages[7];
                        break;
                }
            }
            if (currentHeroController.numberTouch == 3)
            {
                // At 3 the button shows the second trick's image, with index 8 when the second
                // trick is "none".
                switch (currentFlipOptions.twoTrick)
                {
                    
                    case "basicGroup":
                        bigButtonImage.sprite = bigButtonImages[3];
                        break;
                    case "blansh":
                        bigButtonImage.sprite = bigButtonImages[4];
                        break;
                    case "open":
                        bigButtonImage.sprite = bigButtonImages[5];
                        break;
                    case "pike":
                        bigButtonImage.sprite = bigButtonImages[6];
                        break;
                    case "twist":
                        bigButtonImage.sprite = bigButtonImages[7];
                        break;
                    case "none":
                        bigButtonImage.sprite = bigButtonImages[8];
                        break;
                }
                if (tutorialManagerLocal != null && tutorialManagerLocal.tutorialProgress == 26)
                {
                    gameButtonBig.blockUnlocked = true;
                    tutorialManagerLocal.tutorialProgress = 27;
                }
            }
            // At 4 the button shows image 8, and at 5 it is locked.
            if (currentHeroController.numberTouch == 4)
            {
                bigButtonImage.sprite = bigButtonImages[8];
            }
            if (currentHeroController.numberTouch == 5)
            {
                gameButtonBig.blockUnlocked = true;
            }
        }
    }

    /// <summary>
    /// callback for jump on collider object
    /// </summary>
    public void jumpOnCollider()
    {
        // Only works while jumping is allowed; it hides both prompt panels before the running hero
        // jumps.
        if (currentHeroMoveController.stats.letJump)
        {
            letJumpPanel.SetActive(false);
            letFlipPanel.SetActive(false);
            currentHeroMoveController.jumpOnCollider();

            // Jumping advances tutorial steps 5, 9 and 13 by one; at most one change happens per
            // call.
            if(tutorialManagerLocal != null)
            {
                if(tutorialManagerLocal.tutorialProgress == 5)
                {
                    tutorialManagerLocal.tutorialProgress = 6;
                }
                if (tutorialManagerLocal.tutorialProgress == 9)
                {
                    tutorialManagerLocal.tutorialProgress = 10;
                }
                if (tutorialManagerLocal.tutorialProgress == 13)
                {
                    tutorialManagerLocal.tutorialProgress = 14;
                }
            }
        }
    }

    /// <summary>
    /// callback for open trick flip button
    /// </summary>
    public void setFlipButton()
    {
        // letFlip is cleared at once so a second press cannot spawn another flip hero.
        if (currentHeroMoveController.stats.letFlip)
        {
            letJumpPanel.SetActive(false);
            letFlipPanel.SetActive(false);
            currentHeroMoveController.stats.letFlip = false;
            // Flip position, direction and bar mode come from the running hero's flip position
            // options, so it must still exist.
            instanceFlipHero(currentHeroMoveController.flipPositionOptions.position, currentHeroMoveController.flipPositionOptions.direction, currentHeroMoveController.flipPositionOptions.isHorizontalBar);

            if (tutorialManagerLocal != null)
            {
                if (tutorialManagerLocal.tutorialProgress == 17)
                {
                    tutorialManagerLocal.tutorialProgress = 18;
                }
            }
            else
            {
                // Outside the tutorial, game buttons 0 and 1 are hidden and the four flip option
                // buttons (2 to 5) are shown; the first flip press hides those four again.
                gamebuttonObjects[0].transform.parent.gameObject.SetActive(false);
                gamebuttonObjects[1].transform.parent.gameObject.SetActive(false);
                gamebuttonObjects[2].transform.parent.gameObject.SetActive(true);
                gamebuttonObjects[3].transform.parent.gameObject.SetActive(true);
                gamebuttonObjects[4].transform.parent.gameObject.SetActive(true);
                gamebuttonObjects[5].transform.parent.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// callback for swap hand side in flip hero controller when he flip
    /// </summary>
    public void swapSideFlip()
    {
        // Side flip: each call moves one step through four hand positions and then rebuilds the
        // flip hero.
        if (!currentFlipOptions.isHorizontalBar) //side flip
        {
            // startAngle switches between 180 and 0, and the button sprite switches with it.
            if (currentFlipOptions.startAngle > 179)
            {
                currentFlipOptions.startAngle = 0f;
                gamebuttonObjects[2].sprite = spriteSideJump[1];
            }
            else
            {
                currentFlipOptions.startAngle = 180f;
                gamebuttonObjects[2].sprite = spriteSideJump[0];
            }
            // Hand stay depends on the counter before it moves; from its start value 1 the calls
            // give angle 0 without hand stay, 180 with, 0 with, then 180 without, and repeat.
            if (swapSideNumber > 1)
            {

                currentFlipOptions.isHandStay = true;
                gamebuttonObjects[2].GetComponent<RectTransform>().localEulerAngles = new Vector3(0f, 0f, 180f);


            }
            else
            {
                currentFlipOptions.isHandStay = false;
                gamebuttonObjects[2].GetComponent<RectTransform>().localEulerAngles = new Vector3(0f, 0f, 0);

            }
            // The counter cycles 1, 2, 3, 0 and back to 1.
            if (swapSideNumber == 3)
            {
                swapSideNumber = 0;
            }
            else
            {
                swapSideNumber++;
            }
            // The flip hero is rebuilt from scratch so the new offsets and hand stay take effect;
            // the running hero stays hidden and keeps the same flip position.
            Destroy(currentHeroController.gameObject);
            Destroy(currentRagdollObject);
            instanceFlipHero(currentHeroMoveController.flipPositionOptions.position, currentHeroMoveController.flipPositionOptions.direction, currentHeroMoveController.flipPositionOptions.isHorizontalBar);
        }
        else //moon flip
        {
            // Moon mode: the button is turned back upright and isMoon is switched on the live hero
            // without a rebuild.
            gamebuttonObjects[2].GetComponent<RectTransform>().localEulerAngles = new Vector3(0f, 0f, 0);
            if (!currentFlipOptions.isMoon)
            {
                gamebuttonObjects[2].sprite = spriteSideJump[2];
                currentFlipOptions.isMoon = true;
            }
            else
            {
                gamebuttonObjects[2].sprite = spriteSideJump[3];
                currentFlipOptions.isMoon = false;
            }

            currentHeroController.currentFlipOptions.isMoon = currentFlipOptions.isMoon;
            // The live hero's start rotation is reversed directly; the manager's own
            // rotateDirection keeps the value set by instanceFlipHero.
            currentHeroController.currentFlipOptions.rotateDirection = -currentHeroController.currentFlipOptions.rotateDirection;
        }
    }

    /// <summary>
    /// callback for swap rotate direction in flip hero controller when he flip
    /// </summary>
    public void swapRotateFlip()
    {
        // Switches forward and back rotation, with the option button sprite and the big button
        // image (1 forward, 2 back) kept in step.
        if (currentFlipOptions.flipSide == "forward")
        {
            currentFlipOptions.flipSide = "back";
            gamebuttonObjects[3].sprite = spriteSideFlip[1];
            bigButtonImage.sprite = bigButtonImages[2];
        }
        else
        {
            currentFlipOptions.flipSide = "forward";
            gamebuttonObjects[3].sprite = spriteSideFlip[0];
            bigButtonImage.sprite = bigButtonImages[1];
        }
        // The new side is copied to the live flip hero so it applies without a rebuild.
        currentHeroController.currentFlipOptions.flipSide = currentFlipOptions.flipSide;
    }

    /// <summary>
    /// callback for swap first trick button
    /// </summary>
    public void swapFirstTrick()
    {
        // Trick names map to indices 0 to 5 in the order used by the sprites and the skill list;
        // an unknown name stays at 0.
        byte firstTrickIndexByte = 0;
        switch (currentFlipOptions.firstTrick)
        {
            case "basicGroup":
                firstTrickIndexByte = 0;
                break;
            case "blansh":
                firstTrickIndexByte = 1;
                break;
            case "open":
                firstTrickIndexByte = 2;
                break;
            case "pike":
                firstTrickIndexByte = 3;
                break;
            case "twist":
                firstTrickIndexByte = 4;
                break;
            case "none":
                firstTrickIndexByte = 5;
                break;
        }
        byte twoTrickIndexByte = 0;
        switch (currentFlipOptions.twoTrick)
        {
            case "basicGroup":
                twoTrickIndexByte = 0;
                break;
            case "blansh":
                twoTrickIndexByte = 1;
                break;
            case "open":
                twoTrickIndexByte = 2;
                break;
            case "pike":
                twoTrickIndexByte = 3;
                break;
            case "twist":
                twoTrickIndexByte = 4;
                break;
            case "none":
                twoTrickIndexByte = 5;
                break;
        }
        // Steps forward through indices 0 to 4 (never 5, "none"), skipping the second trick's
        // index and locked skills; for example with basicGroup first, blansh second and open
        // locked, it goes 1 (skipped), 2 (locked), then stops at 3, pike.
        for (byte n = 0; n < 5; n++)
        {
            if (firstTrickIndexByte < 4)
            {
                firstTrickIndexByte++;
            }
            else
            {
                // After five steps with no match the index is back where it started, so the first
                // trick stays the same.
                firstTrickIndexByte = 0;
            }
            if (firstTrickIndexByte != twoTrickIndexByte)
            {
                if (globalManager.localPlayerStats.heroSkills.trick[firstTrickIndexByte].unlocked)
                {
                    break;
                }
            }
        }
        // Index 5 cannot occur here, so the first trick is never set to "none" by this control.
        switch (firstTrickIndexByte)
        {
            case 0:
                currentFlipOptions.firstTrick = "basicGroup";
                break;
            case 1:
                currentFlipOptions.firstTrick = "blansh";
                break;
            case 2:
                currentFlipOptions.firstTrick = "open";
                break;
            case 3:
                currentFlipOptions.firstTrick = "pike";
                break;
            case 4:
                currentFlipOptions.firstTrick = "twist";
                break;
        }
        currentHeroController.currentFlipOptions.firstTrick = currentFlipOptions.firstTrick;
        // Sprite index is one higher because spriteFlip[0] is the "none" image.
        gamebuttonObjects[4].sprite = spriteFlip[firstTrickIndexByte + 1];
    }

    /// <summary>
    /// callback for swap second trick button
    /// </summary>
    public void swapTwoTrick()
    {
        byte firstTrickIndexByte = 0;
        switch (currentFlipOptions.firstTrick)
        {
            case "basicGroup":
                firstTrickIndexByte = 0;
                break;
            case "blansh":
                firstTrickIndexByte = 1;
                break;
            case "open":
                firstTrickIndexByte = 2;
                break;
            case "pike":
                firstTrickIndexByte = 3;
                break;
            case "twist":
                firstTrickIndexByte = 4;
                break;
            case "none":
                firstTrickIndexByte = 5;
                break;
        }
        byte twoTrickIndexByte = 0;
        switch (currentFlipOptions.twoTrick)
        {
            case "basicGroup":
                twoTrickIndexByte = 0;
                break;
            case "blansh":
                twoTrickIndexByte = 1;
                break;
            case "open":
                twoTrickIndexByte = 2;
                break;
            case "pike":
                twoTrickIndexByte = 3;
                break;
            case "twist":
                twoTrickIndexByte = 4;
                break;
            case "none":
                twoTrickIndexByte = 5;
                break;
        }
        // Steps through indices 0, 1, 2, 3 and 5: after 3 the index jumps over 4, so cycling never
        // picks twist as the second trick.
        for (byte n = 0; n < 6; n++)
        {
            if (twoTrickIndexByte < 5)
            {
                twoTrickIndexByte++;
                if (twoTrickIndexByte == 4)
                {
                    twoTrickIndexByte++;
                }
            }
            else
            {
                twoTrickIndexByte = 0;
            }
            // Reaching 5 ("none") always ends the search, and from "none" the next step wraps to
            // 0; for example with pike second, one step jumps over 4 and lands on none.
            if (twoTrickIndexByte != 5)
            {
                if (firstTrickIndexByte != twoTrickIndexByte)
                {
                    // Other indices must differ from the first trick and be unlocked, or the
                    // search moves on.
                    if (globalManager.localPlayerStats.heroSkills.trick[twoTrickIndexByte].unlocked)
                    {
                        break;
                    }
                }
            }
            else
            {
                break;
            }
        }
        switch (twoTrickIndexByte)
        {
            case 0:
                currentFlipOptions.twoTrick = "basicGroup";
                break;
            case 1:
                currentFlipOptions.twoTrick = "blansh";
                break;
            case 2:
                currentFlipOptions.twoTrick = "open";
                break;
            case 3:
                currentFlipOptions.twoTrick = "pike";
                break;
            case 4:
                currentFlipOptions.twoTrick = "twist";
                break;
            case 5:
                currentFlipOptions.twoTrick = "none";
                break;
        }
        currentHeroController.currentFlipOptions.twoTrick = currentFlipOptions.twoTrick;
        // "none" uses sprite 0; the others use their index plus one, as in swapFirstTrick.
        if (twoTrickIndexByte < 5)
        {
            gamebuttonObjects[5].sprite = spriteFlip[twoTrickIndexByte + 1];
        }
        else
        {
            gamebuttonObjects[5].sprite = spriteFlip[0];
        }
    }

    /// <summary>
    /// callback for notification flip info label
    /// </summary>
    /// <param name="flipCount">flip count</param>
    /// <param name="flipHeight">flip height</param>
    public void notificFlipInfo(int flipCount, float flipHeight)
    {
        // Scoring is ignored after the level ends and while paused, since both set gameEnded.
        if (!gameEnded)
        {
            // Tutorial step 29 moves to 30 and locks the big button once a flip is reported, even
            // in free mode.
            if (tutorialManagerLocal != null && tutorialManagerLocal.tutorialProgress == 29)
            {
                gameButtonBig.blockUnlocked = true;
                tutorialManagerLocal.tutorialProgress = 30;
            }

            if (levelMode != "free")
            {
                // The panel is turned off and on so its enable-time code runs again for each new
                // flip.
                if (notificFlipPanel.gameObject.activeSelf)
                {
                    notificFlipPanel.gameObject.SetActive(false);
                }

                notificFlipPanel.gameObject.SetActive(true);

                string typeFlip = "Flip";

                // Counts 2 and 3 are named and added to saved statistics; any other count keeps
                // the label "Flip".
                switch (flipCount)
                {
                    case 2:
                        typeFlip = "Double Flip";
                        globalManager.gameStatistics.doubleFlips++;
                        PlayerPrefs.SetInt("doubleFlips", globalManager.gameStatistics.doubleFlips);
                        break;
                    case 3:
                        typeFlip = "Triple Flip";
                        globalManager.gameStatistics.tripleFlips++;
                        PlayerPrefs.SetInt("tripleFlips", globalManager.gameStatistics.tripleFlips);
                        break;
                }

                float points = 0f;

                // Each trick adds its points (basic group 10, blansh 13, open 16, pike 20, twist
                // 25); "none" adds nothing.
                switch (currentFlipOptions.firstTrick)
                {
                    case "basicGroup":
                        points += 10f;
                        break;
                    case "blansh":
                        points += 13f;
                        break;
                    case "open":
                        points += 16f;
                        break;
                    case "pike":
                        points += 20f;
                        break;
                    case "twist":
                        points += 25f;
                        break;
                }

                switch (currentFlipOptions.twoTrick)
                {
                    case "basicGroup":
                        points += 10f;
                        break;
                    case "blansh":
                        points += 13f;
                        break;
                    case "open":
                        points += 16f;
                        break;
                    case "pike":
                        points += 20f;
                        break;
                    case "twist":
                        points += 25f;
                        break;
                }

                // The sum is multiplied by count plus height and floored; for example basic group
                // twice, one flip at height 2 gives 20 times 3, which is 60.
                points *= flipCount + flipHeight;
                points = Mathf.Floor(points);

                // combo rises before scoring, so even the first flip after a fall gets the 10%
                // bonus; 60 then becomes 66.
                combo++;
                comboNotification();
                points = calculateCombo(points);

                // The highest flip is saved only when it beats the stored record.
                if (flipHeight > globalManager.gameStatistics.maximumHeight)
                {
                    globalManager.gameStatistics.maximumHeight = flipHeight;
                    PlayerPrefs.SetFloat("maximumHeight", globalManager.gameStatistics.maximumHeight);
                }

                // The height is shown in full float text, while the points are shown as a whole
                // number.
                notificFlipPanel.setInfo(typeFlip, "Height " + flipHeight.ToString(), "+ " + ((int)points).ToString());

                // Points are added as an integer; localScore lives only in this level until
                // levelEnd saves it.
                localScore += (int)points;
                textScore.text = localScore.ToString();
            }
        }
    }

    /// <summary>
    /// callback for notification fall info label
    /// </summary>
    public void notificFallInfo()
    {
        // A fall in a timed level moves gameTimer on by 15000 ms, which takes 15 seconds off the
        // countdown shown at the next tick.
        if (!gameEnded && levelMode != "free")
        {
            notificFlipPanel.gameObject.SetActive(true);
            gameTimer = gameTimer + 15000;
            notificFlipPanel.setFallInfo("- 0:15");

            // A fall ends the combo streak and hides the combo panel.
            combo = 0;
            comboNotification();
        }

    }
    #endregion

    #region LevelFunctions

    /// <summary>
    /// function for level end into score panel
    /// </summary>
    void levelEnd()
    {
        // Sets gameEnded and pauses physics before opening the end page, so timer ticks and flip
        // callbacks stop.
        audioEffects.effectOn(7, 0.4f);
        gameEnded = true;
        physhicPause(true);
        cameraControllerScript.gameObject.GetComponent<Blur>().enabled = true;
        gamePage.SetActive(false);
        // Coins are 5% of the score, truncated: 1234 points give 61 coins.
        int scoreCoin = (int)(localScore * 0.05f);
        // The end page gets the score, the best score stored before this run, and the coins,
        // before it is turned on.
        endPage.GetComponent<endPage>().localScore = localScore;
        endPage.GetComponent<endPage>().levelBestScore = globalManager.gameLevel[globalManager.selectedLevel.index].bestScore;
        endPage.GetComponent<endPage>().localCoinCount = scoreCoin;
        globalManager.localPlayerStats.coinCount += scoreCoin;
        PlayerPrefs.SetInt("coinCount", globalManager.localPlayerStats.coinCount);
        globalManager.gameStatistics.totalCoinsReceived += scoreCoin;
        PlayerPrefs.SetInt("totalCoinsReceived", globalManager.gameStatistics.totalCoinsReceived);
        // Only a new best is saved, and total score is then summed again over all levels' best
        // scores.
        if (localScore > globalManager.gameLevel[globalManager.selectedLevel.index].bestScore)
        {
            globalManager.gameLevel[globalManager.selectedLevel.index].bestScore = localScore;
            PlayerPrefs.SetInt("gameLevelBestScores" + globalManager.selectedLevel.index.ToString(), localScore);
            int totalScore = 0;
            for (byte scoreByte = 0; scoreByte < globalManager.gameLevel.Length; scoreByte++)
            {
                totalScore += globalManager.gameLevel[scoreByte].bestScore;
            }
            globalManager.gameStatistics.totalScore = totalScore;
            PlayerPrefs.SetInt("totalScore", globalManager.gameStatistics.totalScore);
        }
        // Every finished level adds to the saved match count, whether or not it set a record.
        globalManager.gameStatistics.completedMathes++;
        PlayerPrefs.SetInt("completedMathes", globalManager.gameStatistics.completedMathes);
        endPage.SetActive(true);
    }

    /// <summary>
    /// Pause uses the same end page with onPause set; gameEnded stops the timer and the callbacks
    /// until pauseOff.
    /// </summary>
    public void pauseOn()
    {
        audioEffects.effectOn(audioEffects.panelChange, 1f);
        gameEnded = true;
        physhicPause(true);
        cameraControllerScript.gameObject.GetComponent<Blur>().enabled = true;
        gamePage.SetActive(false);
        endPage.GetComponent<endPage>().onPause = true;
        endPage.SetActive(true);
    }

    /// <summary>
    /// Resumes physics, which also clears gameEnded, then switches back to the game page.
    /// </summary>
    public void pauseOff()
    {
        physhicPause(false);
        cameraControllerScript.gameObject.GetComponent<Blur>().enabled = false;
        endPage.SetActive(false);
        gamePage.SetActive(true);
        // If the flip panel is showing a fall message when play resumes, the fall info is set on
        // it again.
        if (notificFlipPanel.gameObject.activeSelf && notificFlipPanel.gameObject.transform.GetChild(0).GetComponent<Text>().text == "Fall")
        {
            notificFlipPanel.setFallInfo("- 0:15");
        }
    }

    /// <summary>
    /// function for convert float value into time format
    /// </summary>
    /// <param name="floatNumber">float value for changes</param>
    /// <returns></returns>
    string floatToTime(float floatNumber)
    {
        // Splits milliseconds into minutes and whole seconds, dropping any remainder; 90500 gives
        // 1 minute, 30500 left, 30 seconds, so "1:30".
        int minute = (int)(floatNumber / 60000);
        floatNumber = floatNumber - minute * 60000;
        int second = (int)(floatNumber / 1000);
        return minute.ToString("0") + ":" + second.ToString("00");
    }


    /// <summary>
    /// physhic pause 
    /// </summary>
    /// <param name="isPause">is pause state</param>
    public void physhicPause(bool isPause)
    {
        // Pausing saves both heroes' motion, makes their bodies kinematic and turns off their
        // animators and controllers; resuming restores them.
        if (isPause)
        {
            if (currentHeroController != null)
            {
                currentHeroController.heroAnimator.enabled = false;
                // The flip hero's velocities are saved on every pause and given back only if it is
                // in flight when resumed.
                forceMemory = currentHeroController.rigidbodyTaz.velocity;
                angularVelocityMemory = currentHeroController.rigidbodyTaz.angularVelocity;
                currentHeroController.rigidbodyTaz.isKinematic = true;
                currentHeroController.enabled = false;
            }
            if (currentHeroMoveController != null)
            {
                currentHeroMoveController.GetComponent<Animator>().enabled = false;
                // The running hero's motion is saved only if its body was moving freely;
                // iskinematicMemory records that it must be given back.
                if (!currentHeroMoveController.GetComponent<Rigidbody>().isKinematic)
                {
                    iskinematicMemory = true;
                    forceMemoryMove = currentHeroMoveController.GetComponent<Rigidbody>().velocity;
                    angularVelocityMemoryMove = currentHeroMoveController.GetComponent<Rigidbody>().angularVelocity;
                    currentHeroMoveController.GetComponent<Rigidbody>().isKinematic = true;
                }
                currentHeroMoveController.enabled = false;
            }

        }
        else
        {
            if (currentHeroController != null)
            {
                currentHeroController.heroAnimator.enabled = true;
                if (currentHeroController.inFly)
                {
                    // Kinematic mode is turned off before the saved velocities are set, so the
                    // body takes them on.
                    currentHeroController.rigidbodyTaz.isKinematic = false;
                    currentHeroController.rigidbodyTaz.velocity = forceMemory;
                    currentHeroController.rigidbodyTaz.angularVelocity = angularVelocityMemory;
                }
                currentHeroController.enabled = true;
            }
            if (currentHeroMoveController != null)
            {
                currentHeroMoveController.GetComponent<Animator>().enabled = true;
                // The flag is cleared as it is used, so the running hero gets its motion back only
                // once per pause.
                if (iskinematicMemory)
                {
                    iskinematicMemory = false;
                    currentHeroMoveController.GetComponent<Rigidbody>().isKinematic = false;
                    currentHeroMoveController.GetComponent<Rigidbody>().angularVelocity = angularVelocityMemoryMove;
                    currentHeroMoveController.GetComponent<Rigidbody>().velocity = forceMemoryMove;
                }
                currentHeroMoveController.enabled = true;
            }
            // Resuming always clears gameEnded, which also allows the timer and the scoring
            // callbacks to run again.
            gameEnded = false;
        }

    }
    #endregion


    #region LevelCore

    /// <summary>
    /// Each combo step adds 10% and the result is floored; combo 4 turns 50 points into 70, and
    /// combo 0 only floors.
    /// </summary>
    public float calculateCombo(float points)
    {
        if (combo > 0)
        {
            points *= (1 + (combo / 10f));
        }
        return Mathf.Floor(points);
    }

    private void comboNotification()
    {
        // Checks the level mode in globalManager directly, not the cached levelMode field.
        if (globalManager.selectedLevel.mode == "free")
        {
            comboNotificationPanel.SetActive(false);
        }
        else
        {
            // Child 0 shows "Combo n" and child 1 the bonus; combo 3 shows "+ 30%", the same rate
            // calculateCombo uses.
            if (combo > 0)
            {
                comboNotificationPanel.transform.GetComponent<RectTransform>().GetChild(0).GetComponent<Text>().text = "Combo " + combo.ToString();
                comboNotificationPanel.transform.GetComponent<RectTransform>().GetChild(1).gameObject.SetActive(true);
                comboNotificationPanel.transform.GetComponent<RectTransform>().GetChild(2).gameObject.SetActive(true);
                comboNotificationPanel.transform.GetComponent<RectTransform>().GetChild(1).GetComponent<Text>().text = "+ " + ((combo * 10).ToString() + "%");
                comboNotificationPanel.SetActive(true);
            }
            else
            {
                // Combo 0 after a fall hides the panel.
                comboNotificationPanel.SetActive(false);
            }
        }
    }

    #endregion
}
