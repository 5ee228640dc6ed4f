/*
 * Runs a scripted tutorial as a state machine over tutorialProgress, advanced in FixedUpdate. Each
 * handled step shows or hides tutorial pages and game buttons, moves or turns the camera, or waits
 * on a timer, then moves to the next number. Many steps end by setting an odd value that has no
 * case in the switch, so the tutorial waits there until the public field is changed from outside
 * this class. localTimer is shared by all timed steps and is reset to 0 whenever one finishes.
 * Update separately runs the closing fade chosen by againTrainingYes or againTrainingNo, then
 * loads a scene.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using UnityStandardAssets.ImageEffects;
using pkflightdll;

public class tutorialManager : MonoBehaviour {

    public Image[] gamebuttonObjects = new Image[6];

    public GameObject[] tutorialPages = new GameObject[10];

    public levelManager levelManagerLocal;

    public GameObject pauseButton;

    /// <summary>
    /// Public so other components can advance it; this class moves it only through the cases in
    /// FixedUpdate.
    /// </summary>
    public int tutorialProgress;

    public gameButton gameButtonSmallJump;

    public gameButton gameButtonSetFlip;

    public gameButton gameButtonBig;

    public cameraController localCameraController;

    /// <summary>
    /// Seconds elapsed in the current timed step; every step that uses it sets it back to 0 on
    /// completion, so the next step starts from zero.
    /// </summary>
    float localTimer;

    /// <summary>
    /// Copied from the camera controller once at the end of step 0 and compared in step 1; nothing
    /// in this class writes them afterwards.
    /// </summary>
    public float cameraRotX;

    public float cameraRotY;

    /// <summary>
    /// Target for the controller's _rotX/_rotY pair: (20, 90) is applied at once in step 2, and
    /// (35, 40) is approached gradually in step 19.
    /// </summary>
    Vector2 cameraTargetDirection;

    Vector2 newCameraDirection;

    public GameObject joustickMove;

    // Use this for initialization
    void Start() {
        // The tutorial starts with no pause button, no big button and the first three game buttons
        // hidden; later steps reveal controls one at a time.
        pauseButton.SetActive(false);

        gameButtonBig.gameObject.SetActive(false);

        gamebuttonObjects[0].gameObject.SetActive(false);

        gamebuttonObjects[1].gameObject.SetActive(false);

        gamebuttonObjects[2].gameObject.SetActive(false);


    }

    // Called on each physics step
    void FixedUpdate() {

        switch (tutorialProgress) {
            case 0:
                // Page 0 shows for 3 seconds, then page 1 and the first control appear and the
                // camera rotation is recorded. Inside FixedUpdate, Time.deltaTime returns the
                // fixed step, so this counts like the later fixedDeltaTime timers.
                if (localTimer < 3) {
                    localTimer += Time.deltaTime;
                }
                else {
                    tutorialProgress++;
                    tutorialPages[0].SetActive(false);
                    tutorialPages[1].SetActive(true);
                    gamebuttonObjects[0].gameObject.SetActive(true);

                    cameraRotX = localCameraController._rotX;
                    cameraRotY = localCameraController._rotY;
                    localTimer = 0;
                }
                break;
            case 1:
                //jump trick
                if (cameraRotX > 1500 && cameraRotY > 750) {
                    // Page 1 being active marks the first pass through this step, so the sound,
                    // page switch and controller shutdown happen once while the 1-second wait
                    // below repeats.
                    if (tutorialPages[1].activeSelf == true) {
                        audioEffects.effectOn(7, 0.5f);
                        tutorialPages[1].SetActive(false);
                        tutorialPages[2].SetActive(true);
                        gamebuttonObjects[0].gameObject.SetActive(false);
                        gamebuttonObjects[0].GetComponent<joustick>().onDragJoustick = false;

                        cameraTargetDirection = new Vector2(20, 90);
                        // The controller stays disabled until step 2 has placed the camera, and is
                        // re-enabled there.
                        localCameraController.enabled = false;
                    }
                    if (localTimer < 1) {
                        localTimer += Time.deltaTime;
                    }
                    else {
                        localTimer = 0;
                        tutorialProgress = 2;
                    }

                }
                break;
            case 2:
                // The camera moves at 15 units per second toward a fixed point while staying aimed
                // at the controller's target. MoveTowards lands exactly on the point, so the
                // inequality eventually fails and the else branch runs.
                if (localCameraController.transform.position != new Vector3(-231.2994f, -37.54831f, -10.28846f)) {
                    localCameraController.transform.position = Vector3.MoveTowards(
                        localCameraController.transform.position,
                        new Vector3(-231.2994f, -37.54831f, -10.28846f),
                        15 * Time.deltaTime);

                    localCameraController.transform.LookAt(localCameraController.targetObject);
                }
                else {
                    // The rotation fields are written before the controller is re-enabled, so it
                    // resumes at the (20, 90) angles chosen in step 1.
                    localCameraController._rotX = cameraTargetDirection.x;
                    localCameraController._rotY = cameraTargetDirection.y;

                    tutorialProgress++;
                    tutorialPages[2].SetActive(false);
                    tutorialPages[3].SetActive(true);

                    joustickMove.SetActive(true);

                    localCameraController.enabled = true;
                }
                break;
            // Steps 4 to 14 alternate. Steps 4, 8 and 12 show page 4 with the small jump button
            // unlocked and the joystick hidden, while 6, 10 and 14 bring back page 3 with the
            // button locked and the joystick shown. Each ends on an odd step that waits for
            // outside input.
            case 4:

                tutorialPages[3].SetActive(false);
                tutorialPages[4].SetActive(true);

                gameButtonSmallJump.gameObject.SetActive(true);
                gameButtonSmallJump.setState("unlocked");

                joustickMove.SetActive(false);
                tutorialProgress = 5;
                break;
            case 6:

                tutorialPages[4].SetActive(false);
                tutorialPages[3].SetActive(true);

                gameButtonSmallJump.gameObject.SetActive(true);
                gameButtonSmallJump.setState("locked");

                joustickMove.SetActive(true);
                tutorialProgress = 7;
                break;
            case 8:

                tutorialPages[3].SetActive(false);
                tutorialPages[4].SetActive(true);

                gameButtonSmallJump.gameObject.SetActive(true);
                gameButtonSmallJump.setState("unlocked");

                joustickMove.SetActive(false);
                tutorialProgress = 9;
                break;
            case 10:

                tutorialPages[4].SetActive(false);
                tutorialPages[3].SetActive(true);

                gameButtonSmallJump.gameObject.SetActive(true);
                gameButtonSmallJump.setState("locked");

                joustickMove.SetActive(true);
                tutorialProgress = 11;
                break;
            case 12:

                tutorialPages[3].SetActive(false);
                tutorialPages[4].SetActive(true);

                gameButtonSmallJump.gameObject.SetActive(true);
                gameButtonSmallJump.setState("unlocked");

                joustickMove.SetActive(false);
                tutorialProgress = 13;
                break;
            case 14:

                tutorialPages[4].SetActive(false);
                tutorialPages[3].SetActive(true);

                gameButtonSmallJump.gameObject.SetActive(true);
                gameButtonSmallJump.setState("locked");

                joustickMove.SetActive(true);
                tutorialProgress = 15;
                break;
            // After three rounds, the small jump button is swapped for the flip button on page 5.
            case 16:

                tutorialPages[3].SetActive(false);
                tutorialPages[5].SetActive(true);

                gameButtonSmallJump.gameObject.SetActive(false);
                gameButtonSetFlip.gameObject.SetActive(true);
                gameButtonSetFlip.setState("unlocked");

                joustickMove.SetActive(false);
                tutorialProgress = 17;
                break;

            // Hides the flip button, shows page 6 and sets the angle target that step 19 turns the
            // camera toward.
            case 18:
                gameButtonSetFlip.gameObject.SetActive(false);
                tutorialPages[5].SetActive(false);
                tutorialPages[6].SetActive(true);

                cameraTargetDirection = new Vector2(
                    35,
                    40);

                joustickMove.SetActive(false);

                tutorialProgress++;
                break;
            case 19:
                newCameraDirection = new Vector2(
                        localCameraController._rotX,
                        localCameraController._rotY);

                // Turns the camera's angles toward (35, 40) by at most 50 units per second of
                // combined distance. From (20, 90), about 52 units away, this takes roughly a
                // second, and the big button is unlocked only once the angles match exactly.
                if (newCameraDirection != cameraTargetDirection) {
                    newCameraDirection = Vector2.MoveTowards(
                        newCameraDirection,
                        cameraTargetDirection, 50 * Time.fixedDeltaTime);
                }
                else {
                    tutorialProgress++;
                    gameButtonBig.gameObject.SetActive(true);
                    gameButtonBig.setState("unlocked");
                }

                // The angles are written back on every step, including the last one, so the
                // controller ends exactly on the target.
                localCameraController._rotX =
                        newCameraDirection.x;

                localCameraController._rotY =
                        newCameraDirection.y;
                break;
            // Locks the big button, and step 22 then starts its 2.1-second wait.
            case 21:
                gameButtonBig.setState("locked");
                tutorialProgress = 22;

                break;
            case 22:

                // Steps 22, 25 and 28 each wait a fixed time (2.1, 0.7 and 0.6 seconds), then call
                // physhicPause(true), move to an odd waiting step and unlock the big button again;
                // step 22 also moves from page 6 to page 7.
                if (localTimer < 2.1f) {
                    localTimer += Time.fixedDeltaTime;
                }
                else {
                    localTimer = 0;
                    levelManagerLocal.physhicPause(true);
                    tutorialProgress = 23;

                    tutorialPages[6].SetActive(false);
                    tutorialPages[7].SetActive(true);
                    gameButtonBig.setState("unlocked");
                }

                break;
            // Steps 24 and 27 lock the button, move on by one page and start the next timed wait.
            case 24:
                gameButtonBig.setState("locked");
                tutorialPages[7].SetActive(false);
                tutorialPages[8].SetActive(true);
                tutorialProgress = 25;

                break;
            case 25:
                if (localTimer < 0.7f) {
                    localTimer += Time.fixedDeltaTime;
                }
                else {
                    localTimer = 0;
                    levelManagerLocal.physhicPause(true);
                    tutorialProgress = 26;
                    gameButtonBig.setState("unlocked");
                }
                break;
            case 27:
                gameButtonBig.setState("locked");
                tutorialPages[8].SetActive(false);
                tutorialPages[9].SetActive(true);
                tutorialProgress = 28;
                break;
            case 28:
                if (localTimer < 0.6f) {
                    localTimer += Time.fixedDeltaTime;
                }
                else {
                    localTimer = 0;
                    levelManagerLocal.physhicPause(true);
                    tutorialProgress = 29;

                    cameraTargetDirection = new Vector2(
                    35,
                    40);

                    gameButtonBig.setState("unlocked");
                }
                break;
            // Hides the big button and the last instruction page before the closing 3-second wait.
            case 30:
                gameButtonBig.gameObject.SetActive(false);
                tutorialPages[9].SetActive(false);
                tutorialProgress = 31;
                break;
            case 31:

                // After 3 seconds this plays the sound, shows the closing page, lays the
                // transition image over the scene at alpha 0.8 and enables Blur on the camera.
                // Step 32 has no case, so FixedUpdate does nothing further.
                if (localTimer < 3) {
                    localTimer += Time.fixedDeltaTime;
                }
                else {

                    audioEffects.effectOn(7, 0.5f);

                    tutorialPages[10].SetActive(true);
                    levelManagerLocal.slowTransitionImage.color = new Color(
                        levelManagerLocal.slowTransitionImage.color.r,
                        levelManagerLocal.slowTransitionImage.color.g,
                        levelManagerLocal.slowTransitionImage.color.b,
                        0.8f);

                    localCameraController.GetComponent<Blur>().enabled = true;
                    levelManagerLocal.slowTransitionImage.gameObject.SetActive(true);
                    localTimer = 0;
                    tutorialProgress = 32;

                }

                break;
        }

    }

    /// <summary>
    /// Overlay faded to opaque before a scene load; Update reads its alpha every frame while
    /// eventIndex is 1 or 2.
    /// </summary>
    public Image slowTransitionImage;

    /// <summary>
    /// 0 leaves Update idle; 1 and 2 are set only by the two againTraining handlers.
    /// </summary>
    public byte eventIndex;

    // Update is called once per frame
    void Update() {

        // Raises alpha by 1 per second, so from the 0.8 set by the handlers it reaches 0.999 in
        // about 0.2 seconds, is then pinned to 1 and the scene loads. Case 1 reloads the current
        // scene and case 2 loads menu.
        switch (eventIndex) {
            case 1:
                if (slowTransitionImage.color.a < 0.999f) {
                    //speed over time
                    slowTransitionImage.color = new Color(
                        slowTransitionImage.color.r,
                        slowTransitionImage.color.g,
                        slowTransitionImage.color.b,
                        slowTransitionImage.color.a + 1.0f * Time.deltaTime);
                }
                else {

                    slowTransitionImage.color = new Color(
                        slowTransitionImage.color.r,
                        slowTransitionImage.color.g,
                        slowTransitionImage.color.b,
                        1);
                    // Reloading the active scene recreates its objects, so the tutorial starts
                    // again from step 0.
                    SceneManager.LoadScene(SceneManager.GetActiveScene().name);
                }

                break;
            case 2:
                if (slowTransitionImage.color.a < 0.999f) {
                    //speed over time
                    slowTransitionImage.color = new Color(
                        slowTransitionImage.color.r,
                        slowTransitionImage.color.g,
                        slowTransitionImage.color.b,
                        slowTransitionImage.color.a + 1.0f * Time.deltaTime);
                }
                else {
                    slowTransitionImage.color = new Color(
                        slowTransitionImage.color.r,
                        slowTransitionImage.color.g,
                        slowTransitionImage.color.b,
                        1);

                    SceneManager.LoadScene("menu");
                }
                break;
        }
    }

    public Transform tutorialDesc;

    /// <summary>
    /// Plays the panel sound, moves tutorialDesc up to the parent of page 9, shows the overlay at
    /// alpha 0.8 and sets eventIndex to 2, so Update fades out and loads menu.
    /// </summary>
    public void againTrainingNo() {
        audioEffects.effectOn(audioEffects.panelChange, 1f);
        tutorialDesc.parent = tutorialPages[9].transform.parent;

        slowTransitionImage.color = new Color(
                        slowTransitionImage.color.r,
                        slowTransitionImage.color.g,
                        slowTransitionImage.color.b,
                        0.8f);

        slowTransitionImage.gameObject.SetActive(true);
        eventIndex = 2;
    }

    /// <summary>
    /// Same steps as againTrainingNo, but eventIndex 1 makes Update reload the current scene
    /// instead.
    /// </summary>
    public void againTrainingYes() {

        audioEffects.effectOn(audioEffects.panelChange, 1f);
        tutorialDesc.parent = tutorialPages[9].transform.parent;
        slowTransitionImage.color = new Color(
                        slowTransitionImage.color.r,
                        slowTransitionImage.color.g,
                        slowTransitionImage.color.b,
                        0.8f);

        slowTransitionImage.gameObject.SetActive(true);
        eventIndex = 1;
    }
}
