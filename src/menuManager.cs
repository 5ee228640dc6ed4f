/*
 * Runs the main menu scene from one MonoBehaviour. It slides between an indexed array of panels:
 * levels, skills, clothes shop, achievements, leaderboard, statistics and settings controls. Every
 * animation (panel slides, the fade overlay, the logo, the coin counter) is driven from Update by
 * boolean flags that button handlers and Start set. Button handlers change the shared state held
 * in globalManager, save it with PlayerPrefs, move coins through changeTotalCoin, and then call
 * the matching page-update method to redraw the panel. Launching a level first fades the overlay
 * in, and only then starts loading the scene asynchronously.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;


public class menuManager : MonoBehaviour {

	//TOTAL COIN PANEL-----------------------------------------------
	public Text totalCoinTxt;
	/// <summary>
	/// Shows the coins still to be counted during the coin animation, prefixed with "+ " or "- " by
	/// Update.
	/// </summary>
	public Text changeCoinTxt;
	/// <summary>
	/// Divisor that turns the total coin change into a per-frame step in changeTotalCoin; it must
	/// be nonzero, because integer division by zero throws.
	/// </summary>
	public int coinChangeAnimationSpeed;
	/// <summary>
	/// Value currently displayed while the counter animates; it walks toward newCoinNumber.
	/// changeTotalCoin reads zero as "no baseline yet".
	/// </summary>
	private int prevCoinNumber;
	private int newCoinNumber;
	/// <summary>
	/// Number of coins added or removed from the displayed value on each frame of the coin
	/// animation; it is at least 1.
	/// </summary>
	private int coinChangeFactor;
	private bool coinAnimationOn;


	//MENU PANEL------------------------------------------------------
	public Image[] menuChangeButtons = new Image[7];
	/// <summary>
	/// Index into menuPanels of the panel being shown, or sliding in.
	/// </summary>
	private int currentPanelIndex;
	/// <summary>
	/// Index of the panel sliding out. Update hides it once the slide ends.
	/// </summary>
	private int prevPanelIndex;
	public RectTransform[] menuPanels = new RectTransform[7];
	/// <summary>
	/// Slide-direction flags. changePanel clears both and then sets exactly one, so only one slide
	/// runs at a time.
	/// </summary>
	private bool translatePanelBottom;
	private bool translatePanelTop;
	/// <summary>
	/// Slide speed in anchored-position units per second. At 2600, the 1300-unit slide takes half a
	/// second.
	/// </summary>
	public float speedTranslate;
	/// <summary>
	/// Full-screen overlay whose alpha is faded in before a scene load and faded out when the menu
	/// is revealed.
	/// </summary>
	public Image slowTransition;
	/// <summary>
	/// Fade-in phase of the overlay; Update starts the scene load when it finishes.
	/// </summary>
	private bool isSlowTransitionOn;
	/// <summary>
	/// Fade-out phase of the overlay; Update hides the overlay and starts the social login when it
	/// finishes.
	/// </summary>
	private bool isSlowTransitionOff;


	//GAME LOGO-------------
	private bool gameLogoLoaded;
	/// <summary>
	/// Logo phase 2: the logo fades out, and the menu or the tutorial follows.
	/// </summary>
	private bool gameLogoFadingOut;
	public Image loadingBar;
	public Text gameLogo;
	/// <summary>
	/// Seconds the fully visible logo has been held; it is reset to zero when the hold ends.
	/// </summary>
	private float logoTimer;
	public float logoTimerMax;

	//AUDIO SOURCE-------------------------------------------------------
	public AudioSource menuMusicSourse;
	public AudioSource menuAudioEffectsSourse;

	//PLAY PANEL---------------------------------------------------------
	public Image levelImage;
	public Text levelNameTxt;
	public Text levelBestScore;
	public Text levelPriceTxt;
	public GameObject lockedLevelPanel;
	public GameObject buyLevelButton;
	public GameObject normalModeLevelButton;
	public GameObject freeModeLevelButton;
	public GameObject rightSideLevelButton;
	public GameObject leftSideLevelButton;
	public RectTransform nameLevelPanel;
	public RectTransform bestScorePanel;

	//SKILL PANEL-------------------------------------------------------
	public GameObject[] skillButton = new GameObject[4];
	public Text[] skillButtonPriceTxt = new Text[4];
	public Image[] skillImageBack = new Image[4];
	public Image[] skillImage = new Image[4];
	public Button powerJumpUpgradeBut;
	public Button flipSpeedUpgradeBut;
	public Text powerJumpPriceTxt;
	public Text flipSpeedPriceTxt;
	public Image[] powerJumpCell = new Image[7];
	public Image[] flipSpeedCell = new Image[7];

	//SHOP PANEL---------------------------------
	public GameObject heroShop;
	public SkinnedMeshRenderer topClothShopHero;
	public SkinnedMeshRenderer bottomClothShopHero;
	public SkinnedMeshRenderer footClothShopHero;
	public SkinnedMeshRenderer bodyShopHero;
	/// <summary>
	/// Body meshes picked by setCloth from the top/bottom clothing type pair: 0 small/big, 1
	/// big/big, 2 big/small, 3 small/small.
	/// </summary>
	public Mesh[] bodyMeshes = new Mesh[4];

	/// <summary>
	/// Page of three items shown for each clothing category; page p shows item indexes 3p to 3p+2.
	/// </summary>
	private int topPageIndex;
	private int bottomPageIndex;
	private int footPageIndex;
	/// <summary>
	/// Items previewed on the shop hero. They may differ from the saved selections in
	/// localPlayerStats until an owned item is selected.
	/// </summary>
	private int localTopIndex;
	private int localBottomIndex;
	private int localFootIndex;

	/// <summary>
	/// Page arrows in left/right pairs: 0 and 1 for tops, 2 and 3 for bottoms, 4 and 5 for
	/// footwear.
	/// </summary>
	public GameObject[] shopSwapSideButs = new GameObject[6];
	public Color selectedClothColor;
	public Color purchasedClothColor;
	public Color selectClothColor;
	/// <summary>
	/// Nine shop slots: 0–2 for tops, 3–5 for bottoms, 6–8 for footwear. The nine buy-button arrays
	/// below share these indexes.
	/// </summary>
	public Image[] shopClothImages = new Image[9];
	public Image[] shopClothBuyButImages = new Image[9];
	public Text[] shopClothBuyButTxt = new Text[9];
	/// <summary>
	/// Per-slot preview buttons; shopPageUpdate hides the one on the item currently previewed.
	/// </summary>
	public GameObject[] shopButLoupes = new GameObject[9];

	//ACHIEVEMENTS PANEL----------------------------
	public Text achNotificTxt;

	public Image[] achProgressBarImg = new Image[12];
	public Text[] achProgressBarTxt = new Text[12];
	public Button[] achRewardBut = new Button[12];
	public Text[] achRewardButTxt = new Text[12];
	public Text[] achRewardButPriceTxt = new Text[12];
	/// <summary>
	/// Thresholds for the twelve achievements. Start parses them from the initial achProgressBarTxt
	/// labels, so the scene's label texts set the targets.
	/// </summary>
	public float[] achProgressMax = new float[12];

	//LEADERBOARD PANEL--------------------------------
	private leaderboardLinePanel[] leaderboardLines = new leaderboardLinePanel[globalManager.maxLeaderboardRank];
	/// <summary>
	/// Text colors for the first three leaderboard rows; later rows keep the template's colors.
	/// </summary>
	public Color[] leaderboardLinesColor = new Color[3];

	//SETTINGS PANEL -----------------------------------------
	public Text audioEffectsButText;
	public Text audioMusicButText;
	public Text graphicScreenBut;
	public Text graphicTextureBut;
	public Text graphicFogBut;
	public Text controlCameraRotateBut;
	public Text screenResolutionSettingsButText;

	public Text cameraSpeedValueText;
	public Slider cameraSpeedSliderValue;

	public Image audioEffectsButImg;
	public Image audioMusicButImg;
	public Image controlCameraRotateButImg;

	//STATS PANEL---------------------------------------
	public Text[] statsTexts = new Text[9];

	//LEADERBOARD PANEL---------------------------------------
	public GameObject defaultLeaderLine;
	public Text localUserLedRankText;
	public Text localUserLedNameText;
	public Text localUserLedScoreText;
	public GameObject pivotLeaderboardPanel;
	public GameObject authFailedPanel;

	//SOCIAL LOGIN-----------------------------------------
	public static bool startSocialLogin;

	/// <summary>
	/// Set by trainingLevelLoad so that the next LoadLevelAsync loads the tutorial scene instead of
	/// a numbered level.
	/// </summary>
	private bool trainingLoad;


	// Use this for initialization
	void Start () {
		// Caps the frame rate. The coin animation steps once per frame, so its duration depends on
		// this.
		Application.targetFrameRate = 60;
		// Restores normal time flow; all menu fades and slides scale with Time.deltaTime.
		Time.timeScale = 1.0f;
		totalCoinTxt.text = globalManager.localPlayerStats.coinCount.ToString();

		// Only the first panel starts visible; the others stay inactive until changePanel slides
		// them in.
		menuPanels[0].gameObject.SetActive (true);
		for (byte i = 1; i<menuPanels.Length; i++) {
			menuPanels[i].gameObject.SetActive(false);
		}

		// Panel 0 is the level page, so it is filled before the first frame.
		levelPageUpdate ();

		// The logo starts transparent; the gameLogoLoaded phase in Update fades it in.
		gameLogo.color = new Color (gameLogo.color.r, gameLogo.color.g, gameLogo.color.b, 0.0f);
		gameLogo.gameObject.SetActive (true);

		// The overlay starts opaque and covers the menu. Only the isSlowTransitionOff phase in
		// Update clears it.
		slowTransition.color = new Color (slowTransition.color.r, slowTransition.color.g, slowTransition.color.b, 1.0f);
		slowTransition.gameObject.SetActive (true);

		// If globalManager.pirated is true, neither phase flag is set, so the overlay stays opaque
		// and the logo stays transparent.
		if (!globalManager.pirated) {
			// On the first entry into the menu the logo sequence runs. On a return (gameStarted
			// already true) the logo is skipped and the overlay fades out at once.
			if (!globalManager.gameStarted) {
				gameLogoLoaded = true;
			} else {
				// Reapplies the veryLow mode at three quarters of the default resolution, with
				// camera speed scaled by 1.25. For example, a 1920×1080 default becomes 1440×810.
				// Loading a level uses 0.5 and 1.5 instead.
				if(globalManager.settings.screenResolutionLevel == "veryLow")
				{
					globalManager.cameraRotateSpeed = globalManager.settings.defaultCameraSpeed;
					globalManager.cameraRotateSpeed *= globalManager.settings.cameraRotationSpeedFactor;
					int scrWidth = (int) (globalManager.settings.screenResolutionSizeDefault.width*0.75f);
					int scrHight = (int) (globalManager.settings.screenResolutionSizeDefault.height*0.75f);
					Screen.SetResolution(scrWidth, scrHight, true);
					globalManager.cameraRotateSpeed *= 1.25f;
				}
				isSlowTransitionOff = true;
				updateSettingsPage();
			}
		}

		// Reads the twelve thresholds from the labels. A label that is not a number makes
		// float.Parse throw, and Start stops here.
		for (byte i = 0; i<12; i++) {
			achProgressMax[i] = float.Parse(achProgressBarTxt[i].text);
		}
		// Needs achProgressMax, so it must run after the parsing loop.
		updateNotificAchi ();

		// Builds the row objects before any leaderboardPageUpdate call uses leaderboardLines.
		createLeaderboard ();
	}


	//CHANGE PANEL---------------------------------------
	public void changePanel(int newPanelIndex){
		audioEffects.effectOn (audioEffects.panelChange, 1.0f);
		translatePanelTop = false;
		translatePanelBottom = false;

		if (newPanelIndex > currentPanelIndex) {
			menuPanels [newPanelIndex].anchoredPosition = new Vector2(menuPanels [newPanelIndex].anchoredPosition.x, -1300.0f);
			menuPanels[newPanelIndex].gameObject.SetActive(true);
			translatePanelTop = true;
		} else {
			menuPanels [newPanelIndex].anchoredPosition = new Vector2(menuPanels [newPanelIndex].anchoredPosition.x, 1300.0f);
			menuPanels[newPanelIndex].gameObject.SetActive(true);
			translatePanelBottom = true;
		}

		// The chosen button gets alpha 0.13 and stops receiving raycasts, so it can't be clicked
		// while its panel is shown; the others become transparent and clickable.
		for (byte i = 0; i < menuChangeButtons.Length; i++) {
			if(i != newPanelIndex){
				menuChangeButtons[i].color = new Color (menuChangeButtons[i].color.r, menuChangeButtons[i].color.g, menuChangeButtons[i].color.b, 0.0f);
				menuChangeButtons[i].raycastTarget = true;
			}
			else{
				menuChangeButtons[i].color = new Color (menuChangeButtons[i].color.r, menuChangeButtons[i].color.g, menuChangeButtons[i].color.b, 0.13f);
				menuChangeButtons[i].raycastTarget = false;
			}
		}
		// The outgoing panel index must be stored before currentPanelIndex is overwritten, because
		// Update moves and hides prevPanelIndex.
		prevPanelIndex = currentPanelIndex;
		currentPanelIndex = newPanelIndex;
		// The 3D shop hero is hidden during every slide; Update shows it again only once the slide
		// ends on panel 2.
		heroShop.SetActive(false);

		// Only the destination page is redrawn. An index with no case here is shown with whatever
		// it last displayed.
		switch (newPanelIndex) {
		case 0:
			levelPageUpdate();
			break;
		case 1:
			skillsPageUpdate();
			break;
		case 2:
			// Previews start from the saved selections. Each page index is the item index divided
			// by 3, so item 7 opens page 2 with the item in slot 1.
			localTopIndex = globalManager.localPlayerStats.topClothSelectedIndex;
			localBottomIndex = globalManager.localPlayerStats.bottomClothSelectedIndex;
			localFootIndex = globalManager.localPlayerStats.footClothSelectedIndex;

			topPageIndex = localTopIndex / 3;
			bottomPageIndex = localBottomIndex / 3;
			footPageIndex = localFootIndex / 3;

			setCloth();
			shopPageUpdate();
			break;
		case 3:
			achievementPageUpdate();
			break;
		case 4:
			leaderboardPageUpdate();
			break;
		case 5:
			statisticsPageUpdate();
			break;
		}
	}


	//CHANGE TOTAL COIN---------------------------------------
	private void changeTotalCoin(string operation, int count){
		// If an animation is running, counting continues from the value already on screen. Zero
		// means no baseline, so on the first call (or at a balance of 0) the stored count is taken
		// before it changes.
		if (prevCoinNumber == 0) {
			prevCoinNumber = globalManager.localPlayerStats.coinCount;
		}

		switch (operation) {
		case "plus":
			globalManager.localPlayerStats.coinCount += count;
			break;
		case "minus":
			globalManager.localPlayerStats.coinCount -= count;
			break;
		}
		
		PlayerPrefs.SetInt("coinCount", globalManager.localPlayerStats.coinCount);

		newCoinNumber = globalManager.localPlayerStats.coinCount;

		// Step per frame. Example: 500 to 300 with speed 20 gives 200/20 = 10; 10 is a multiple of
		// 5, so it becomes 9. Update then shows 491, 482… until 2 coins remain, and then snaps to
		// 300. Changes smaller than the speed give 0, which becomes a step of 1.
		coinChangeFactor = Mathf.Abs (newCoinNumber - prevCoinNumber) / coinChangeAnimationSpeed;
		if (coinChangeFactor == 0) {
			coinChangeFactor = 1;
		} else if (coinChangeFactor % 5 == 0 || coinChangeFactor % 10 == 0) {
			coinChangeFactor--;
		}

		changeCoinTxt.gameObject.SetActive (true);
		coinAnimationOn = true;
	}


	//LOAD GAME LEVEL PAGE SCENES-----------------------------------
	IEnumerator LoadLevelAsync(){
		AsyncOperation loadOperation;
		// The flag is cleared here so that later launches load numbered levels again.
		if (!trainingLoad) {
			loadOperation = SceneManager.LoadSceneAsync ("level" + globalManager.selectedLevel.index.ToString ());
		} else {
			trainingLoad = false;
			loadOperation = SceneManager.LoadSceneAsync ("tutorialLevel");
		}

		while (!loadOperation.isDone) {
			// Unity's AsyncOperation.progress stays at 0.9 until the scene activates, so it is
			// divided by 0.9 and clamped to fill the bar over 0..1.
			float loadLevelProgress = Mathf.Clamp01(loadOperation.progress / 0.9f);
			loadingBar.fillAmount = loadLevelProgress;
			yield return null;
		}
	}

	//LOAD TRAINING LEVEL PAGE SCENES-----------------------------------
	public void trainingLevelLoad(){
		trainingLoad = true;
		audioEffects.effectOn (audioEffects.panelChange, 1.0f);
		menuMusicSourse.GetComponent<musicSource>().slowMute = true;
		globalManager.selectedLevel.mode = "free";
		slowTransition.color = new Color (slowTransition.color.r, slowTransition.color.g, slowTransition.color.b, 0.0f);
		slowTransition.gameObject.SetActive (true);
		isSlowTransitionOn = true;	
	}





	//UPDATE-----------------------------------------------------------
	void Update () {

		//TRANSLATE PANEL-----------------------------
		if (translatePanelTop) {
			// MoveTowards lands exactly on the target, so this exact comparison with 0 does end
			// the slide.
			if(menuPanels[currentPanelIndex].anchoredPosition.y != 0.0f){
				menuPanels[currentPanelIndex].anchoredPosition = Vector2.MoveTowards(menuPanels[currentPanelIndex].anchoredPosition, new Vector2(menuPanels[currentPanelIndex].anchoredPosition.x, 0.0f), speedTranslate * Time.deltaTime);
				// The outgoing panel moves at the same speed toward +1300, so both panels travel
				// together.
				menuPanels[prevPanelIndex].anchoredPosition = Vector2.MoveTowards(menuPanels[prevPanelIndex].anchoredPosition, new Vector2(menuPanels[prevPanelIndex].anchoredPosition.x, 1300.0f), speedTranslate * Time.deltaTime);
			}
			else{
				translatePanelTop = false;

				// Both panels are snapped to their final positions before the outgoing one is
				// deactivated.
				menuPanels[currentPanelIndex].anchoredPosition = new Vector2(menuPanels[currentPanelIndex].anchoredPosition.x, 0.0f);
				menuPanels[prevPanelIndex].anchoredPosition = new Vector2(menuPanels[prevPanelIndex].anchoredPosition.x, 1300.0f);
				menuPanels[prevPanelIndex].gameObject.SetActive(false);
				// The shop hero lives outside the panel, so it is shown only after the shop panel
				// has fully arrived.
				if(currentPanelIndex == 2)
				{
					heroShop.SetActive(true);
				}
			} 
		}

		// Mirror of the upward slide: the new panel comes down from +1300 and the old one leaves
		// toward -1300.
		if (translatePanelBottom) {
			if(menuPanels[currentPanelIndex].anchoredPosition.y != 0.0f){
				menuPanels[currentPanelIndex].anchoredPosition = Vector2.MoveTowards(menuPanels[currentPanelIndex].anchoredPosition, new Vector2(menuPanels[currentPanelIndex].anchoredPosition.x, 0.0f), speedTranslate * Time.deltaTime);
				menuPanels[prevPanelIndex].anchoredPosition = Vector2.MoveTowards(menuPanels[prevPanelIndex].anchoredPosition, new Vector2(menuPanels[prevPanelIndex].anchoredPosition.x, -1300.0f), speedTranslate * Time.deltaTime);
			}
			else {
				translatePanelBottom = false;

				menuPanels[currentPanelIndex].anchoredPosition = new Vector2(menuPanels[currentPanelIndex].anchoredPosition.x, 0.0f);
				menuPanels[prevPanelIndex].anchoredPosition = new Vector2(menuPanels[prevPanelIndex].anchoredPosition.x, -1300.0f);
				menuPanels[prevPanelIndex].gameObject.SetActive(false);
				if(currentPanelIndex == 2)
				{
					heroShop.SetActive(true);
				}
			}
		}

		//SLOW SHIW TRANSITION-----------------------------
		if (isSlowTransitionOn) {
			// Alpha rises at 2 per second, so a fade from 0 to 0.9 takes about 0.45 s. It stops at
			// 0.9, not fully opaque.
			if(slowTransition.color.a < 0.9f){
				slowTransition.color = new Color (slowTransition.color.r, slowTransition.color.g, slowTransition.color.b, slowTransition.color.a + 2f * Time.deltaTime);
			}else{
				slowTransition.color = new Color (slowTransition.color.r, slowTransition.color.g, slowTransition.color.b, 0.9f);
				// The loading bar's parent is shown just before loading starts, under the darkened
				// overlay.
				loadingBar.transform.parent.gameObject.SetActive(true);
				// The flag is cleared in the same frame the coroutine starts, so only one load is
				// ever started per fade.
				isSlowTransitionOn = false;

				// For veryLow, halves the default resolution and multiplies camera speed by
				// default × saved factor × 1.5 before the level loads.
				if(globalManager.settings.screenResolutionLevel == "veryLow")
				{
					globalManager.cameraRotateSpeed = globalManager.settings.defaultCameraSpeed;
					globalManager.cameraRotateSpeed *= globalManager.settings.cameraRotationSpeedFactor;
					int scrWidth = (int) (globalManager.settings.screenResolutionSizeDefault.width*0.5f);
					int scrHight = (int) (globalManager.settings.screenResolutionSizeDefault.height*0.5f);
					Screen.SetResolution(scrWidth, scrHight, true);
					globalManager.cameraRotateSpeed *= 1.5f;
				}

				StartCoroutine(LoadLevelAsync());
			}	
		}
		if (isSlowTransitionOff) {
			// Alpha falls at 2 per second: from the opaque start this takes about half a second.
			if(slowTransition.color.a > 0.001f){
				slowTransition.color = new Color (slowTransition.color.r, slowTransition.color.g, slowTransition.color.b, slowTransition.color.a - 2f * Time.deltaTime);
			}else{
				slowTransition.color = new Color (slowTransition.color.r, slowTransition.color.g, slowTransition.color.b, 0.0f);
				slowTransition.gameObject.SetActive(false);
				isSlowTransitionOff = false;

				// The social login is attempted the first time the menu is revealed in this
				// process; startSocialLogin stays true across later menu loads.
				if(!startSocialLogin)
				{
					startSocialLogin = true;
					gcSender.logInGC();
				}
			}	
		}


		//GAME LOGO
		if (gameLogoLoaded) {
			// The logo fades in at 0.5 alpha per second, about two seconds. It then holds for
			// logoTimerMax seconds, counted in logoTimer.
			if(gameLogo.color.a < 0.999f){
				gameLogo.color = new Color (gameLogo.color.r, gameLogo.color.g, gameLogo.color.b, gameLogo.color.a + 0.5f * Time.deltaTime);
			}else{
				if(logoTimer < logoTimerMax){
					logoTimer += Time.deltaTime;
				}else {
					logoTimer = 0.0f;
					// Alpha is pinned to exactly 1 so the fade-out starts from full opacity.
					gameLogo.color = new Color (gameLogo.color.r, gameLogo.color.g, gameLogo.color.b, 1.0f);
					gameLogoLoaded = false;
					gameLogoFadingOut = true;
				}
			}	
		}

		if (gameLogoFadingOut) {
			if(gameLogo.color.a > 0.001f){
				gameLogo.color = new Color (gameLogo.color.r, gameLogo.color.g, gameLogo.color.b, gameLogo.color.a - 0.5f * Time.deltaTime);
			}else{
				gameLogo.color = new Color (gameLogo.color.r, gameLogo.color.g, gameLogo.color.b, 0.0f);
				gameLogo.gameObject.SetActive(false);
				gameLogoFadingOut = false;
				// Marks the logo as shown, so Start skips it when the menu scene is loaded again.
				globalManager.gameStarted = true;
				// When firstTimeInTheGame is already true, the overlay fades out to reveal the
				// menu. When it is false, the flag is set and saved and the tutorial loads at
				// once, so that branch runs only until the flag is stored.
				if(globalManager.firstTimeInTheGame)
				{
					isSlowTransitionOff = true;
					updateSettingsPage();
				}
				else
				{
					// The veryLow resolution and camera scaling are applied before the direct
					// tutorial load, matching the level-launch path.
					if(globalManager.settings.screenResolutionLevel == "veryLow")
					{
						globalManager.cameraRotateSpeed = globalManager.settings.defaultCameraSpeed;
						globalManager.cameraRotateSpeed *= globalManager.settings.cameraRotationSpeedFactor;
						int scrWidth = (int) (globalManager.settings.screenResolutionSizeDefault.width*0.5f);
						int scrHight = (int) (globalManager.settings.screenResolutionSizeDefault.height*0.5f);
						Screen.SetResolution(scrWidth, scrHight, true);
						globalManager.cameraRotateSpeed *= 1.5f;
					}
					globalManager.firstTimeInTheGame = true;
					PlayerPrefs.SetInt("firstTimeInTheGame", 1);
					globalManager.selectedLevel.mode = "free";
					// Synchronous load; no loading bar or overlay fade-in is used on this path.
					SceneManager.LoadScene("tutorialLevel");
				}
			}
		}

		//COIN ANIMATION
		if(coinAnimationOn){
			// Steps by a whole coinChangeFactor each frame while at least one full step remains.
			// The remainder (smaller than a step) is covered by the final snap to newCoinNumber.
			int coinDiff = Mathf.Abs (newCoinNumber - prevCoinNumber);
			if( coinDiff != 0 && coinDiff >= coinChangeFactor){
				if(newCoinNumber < prevCoinNumber){
					prevCoinNumber -= coinChangeFactor;
					changeCoinTxt.text = "- ";
				}else {
					prevCoinNumber += coinChangeFactor;
					changeCoinTxt.text = "+ ";
				}
				totalCoinTxt.text = prevCoinNumber.ToString();
				// The text shows the coins still left to count after this step, not the total
				// change.
				changeCoinTxt.text += Mathf.Abs (newCoinNumber - prevCoinNumber).ToString();
			}else{
				coinAnimationOn = false;
				changeCoinTxt.gameObject.SetActive(false);
				totalCoinTxt.text = newCoinNumber.ToString();
			}
		}
	}




	//CHANGE GAME LEVEL------------------------------------------------
	public void changeLevel(bool side){
		audioEffects.effectOn (audioEffects.panelChange, 1.0f);
		if (side) {
			globalManager.selectedLevel.index++;
		} else {
			globalManager.selectedLevel.index--;
		}
		levelPageUpdate ();
	}

	//LOAD GAME LEVEL---------------------------------------------------
	public void loadGameLevel(string gameMode){
		audioEffects.effectOn (audioEffects.panelChange, 1.0f);
		menuMusicSourse.GetComponent<musicSource>().slowMute = true;
		globalManager.selectedLevel.mode = gameMode;
		slowTransition.color = new Color (slowTransition.color.r, slowTransition.color.g, slowTransition.color.b, 0.0f);
		slowTransition.gameObject.SetActive (true);
		isSlowTransitionOn = true;
	}
	
	/// <summary>
	/// Shows the selected level. If unlocked, it shows the image, name, best score and both mode
	/// buttons. If locked, it shows the locked image, price and a buy button that is clickable only
	/// when coinCount covers the price.
	/// </summary>
	private void levelPageUpdate(){
		//NAME, BEST SCORE AND LOCK -----------------------------------------
		levelNameTxt.text = globalManager.gameLevel [globalManager.selectedLevel.index].name;
		if (globalManager.gameLevel [globalManager.selectedLevel.index].unlocked) {
			levelImage.sprite = globalManager.gameLevel[globalManager.selectedLevel.index].image;
			lockedLevelPanel.SetActive(false);
			buyLevelButton.SetActive(false);
			normalModeLevelButton.SetActive(true);
			freeModeLevelButton.SetActive(true);
			nameLevelPanel.gameObject.SetActive(true);
			bestScorePanel.gameObject.SetActive(true);
			levelBestScore.text = globalManager.gameLevel [globalManager.selectedLevel.index].bestScore.ToString ();
			
			
		} else {
			levelImage.sprite = globalManager.gameLevel[globalManager.selectedLevel.index].lockedImage;
			lockedLevelPanel.SetActive(true);
			if(globalManager.localPlayerStats.coinCount >= globalManager.gameLevel[globalManager.selectedLevel.index].price){
				buyLevelButton.GetComponent<Button>().interactable = true;
			}else{
				buyLevelButton.GetComponent<Button>().interactable = false;
			}
			buyLevelButton.SetActive(true);
			normalModeLevelButton.SetActive(false);
			freeModeLevelButton.SetActive(false);
			nameLevelPanel.gameObject.SetActive(false);
			bestScorePanel.gameObject.SetActive(false);
			levelPriceTxt.text = globalManager.gameLevel[globalManager.selectedLevel.index].price.ToString();
		}
		
		//CHANGE LEVEL BUT-------------------------------
		if (globalManager.selectedLevel.index > 0  &&  globalManager.selectedLevel.index < globalManager.gameLevel.Length-1) {
			leftSideLevelButton.SetActive(true);
			rightSideLevelButton.SetActive(true);
		} else {
			if (globalManager.selectedLevel.index == 0) {
				leftSideLevelButton.SetActive(false);
				rightSideLevelButton.SetActive(true);
			}
			if (globalManager.selectedLevel.index == globalManager.gameLevel.Length-1) {
				leftSideLevelButton.SetActive(true);
				rightSideLevelButton.SetActive(false);
			}
		}	
	}
	
	/// <summary>
	/// Buys the selected level. The coin check is repeated here, then the unlock is saved under
	/// "gameLevelUnlocked" plus the index and the page is redrawn so the play buttons appear.
	/// </summary>
	public void unlockLevel(){
		audioEffects.effectOn (audioEffects.buyOrSelectSound, 1.0f);
		if(globalManager.localPlayerStats.coinCount >= globalManager.gameLevel[globalManager.selectedLevel.index].price){
			changeTotalCoin("minus",globalManager.gameLevel[globalManager.selectedLevel.index].price);
			globalManager.gameLevel[globalManager.selectedLevel.index].unlocked = true;
			PlayerPrefs.SetInt("gameLevelUnlocked"+globalManager.selectedLevel.index.ToString(), 1);
			levelPageUpdate ();
		}
	}








	//SKILLS PAGE------------------------------------------------------
	private void skillsPageUpdate(){
		for (byte i = 0; i < globalManager.localPlayerStats.heroSkills.trick.Length - 1; i++) {
			if(globalManager.localPlayerStats.heroSkills.trick[i+1].unlocked){
				skillButton[i].SetActive(false);
				skillImageBack[i].color = new Color(skillImageBack[i].color.r, skillImageBack[i].color.g, skillImageBack[i].color.b, 0.91f);
				skillImage[i].color = new Color(skillImage[i].color.r, skillImage[i].color.g, skillImage[i].color.b, 1.0f);
			}else{
				skillButtonPriceTxt[i].text = globalManager.localPlayerStats.heroSkills.trick[i+1].price.ToString();
				if(globalManager.localPlayerStats.coinCount >= globalManager.localPlayerStats.heroSkills.trick[i+1].price){
					skillButton[i].GetComponent<Button>().interactable = true;
				}else{
					skillButton[i].GetComponent<Button>().interactable = false;
				}
				skillButton[i].SetActive(true);
				skillImageBack[i].color = new Color(skillImageBack[i].color.r, skillImageBack[i].color.g, skillImageBack[i].color.b, 0.5f);
				skillImage[i].color = new Color(skillImage[i].color.r, skillImage[i].color.g, skillImage[i].color.b, 0.5f);
			}
		}

		// Cell 0 is the template for the filled color. Level n fills cells 1 to n-1 and dims the
		// rest to alpha 0.16. For example, jumpPower 3 fills cells 1–2 and dims 3–6.
		for (byte i = 1; i < powerJumpCell.Length; i++) {
			if(i < globalManager.localPlayerStats.heroSkills.jumpPower){
				powerJumpCell[i].color = powerJumpCell[0].color;
			}else{
				powerJumpCell[i].color = new Color(powerJumpCell[i].color.r, powerJumpCell[i].color.g, powerJumpCell[i].color.b, 0.16f);
			}

			if(i < globalManager.localPlayerStats.heroSkills.flipSpeed){
				flipSpeedCell[i].color = flipSpeedCell[0].color;
			}else{
				flipSpeedCell[i].color = new Color(flipSpeedCell[i].color.r, flipSpeedCell[i].color.g, flipSpeedCell[i].color.b, 0.16f);
			}
		}
		// A level equal to the cell count (7 by default) hides the upgrade button.
		if (globalManager.localPlayerStats.heroSkills.jumpPower == powerJumpCell.Length) {
			powerJumpUpgradeBut.gameObject.SetActive(false);
		} else {
			// Price is 50 × current level, so level 3 costs 150 to upgrade.
			int powerJumpPrice = 25 * globalManager.localPlayerStats.heroSkills.jumpPower * 2;
			powerJumpPriceTxt.text = powerJumpPrice.ToString();
			if(globalManager.localPlayerStats.coinCount >= powerJumpPrice){
				powerJumpUpgradeBut.interactable = true;
			}else{
				powerJumpUpgradeBut.interactable = false;
			}
			powerJumpUpgradeBut.gameObject.SetActive(true);
		}

		if (globalManager.localPlayerStats.heroSkills.flipSpeed == flipSpeedCell.Length) {
			flipSpeedUpgradeBut.gameObject.SetActive(false);
		} else {
			int flipSpeedPrice = 25 * globalManager.localPlayerStats.heroSkills.flipSpeed * 2 ;
			flipSpeedPriceTxt.text = flipSpeedPrice.ToString();
			if(globalManager.localPlayerStats.coinCount >= flipSpeedPrice){
				flipSpeedUpgradeBut.interactable = true;
			}else{
				flipSpeedUpgradeBut.interactable = false;
			}
			flipSpeedUpgradeBut.gameObject.SetActive(true);
		}

	}
	
	/// <summary>
	/// trickNumber indexes the trick array directly, while slot i of the page shows trick[i+1].
	/// Unlocks are saved under "trickUnlocked" plus the number, and the badge is refreshed because
	/// the trick count feeds achievement 9.
	/// </summary>
	public void unlockTrick(int trickNumber){
		audioEffects.effectOn (audioEffects.buyOrSelectSound, 1.0f);
		if(globalManager.localPlayerStats.coinCount >= globalManager.localPlayerStats.heroSkills.trick[trickNumber].price){
			changeTotalCoin("minus",globalManager.localPlayerStats.heroSkills.trick[trickNumber].price);
			globalManager.localPlayerStats.heroSkills.trick[trickNumber].unlocked = true;
			PlayerPrefs.SetInt("trickUnlocked" + trickNumber.ToString (), 1);
			skillsPageUpdate();
			updateNotificAchi();
		}
		
	}
	
	public void upgradeJumpPower(){
		audioEffects.effectOn (audioEffects.buyOrSelectSound, 1.0f);
		// The price is read back from the label that skillsPageUpdate wrote, so that method must
		// have run since the level last changed.
		int _powerJumpPrice = int.Parse(powerJumpPriceTxt.text);
		if(globalManager.localPlayerStats.coinCount >= _powerJumpPrice){
			changeTotalCoin("minus",_powerJumpPrice);
			globalManager.localPlayerStats.heroSkills.jumpPower++;
			// The level is saved, and the badge is recounted because jumpPower + flipSpeed feeds
			// achievement 10.
			PlayerPrefs.SetInt("jumpPower", globalManager.localPlayerStats.heroSkills.jumpPower);
			skillsPageUpdate();
			updateNotificAchi();
		}
	}

	public void upgradeFlipSpeed(){
		audioEffects.effectOn (audioEffects.buyOrSelectSound, 1.0f);
		// Same flow as upgradeJumpPower, using the flip-speed label and level.
		int _flipSpeedPrice = int.Parse(flipSpeedPriceTxt.text);
		if(globalManager.localPlayerStats.coinCount >= _flipSpeedPrice){
			changeTotalCoin("minus",_flipSpeedPrice);
			globalManager.localPlayerStats.heroSkills.flipSpeed++;
			PlayerPrefs.SetInt("flipSpeed", globalManager.localPlayerStats.heroSkills.flipSpeed);
			skillsPageUpdate();
			updateNotificAchi();
		}
	}






	//SHOP PAGE--------------------------------------------------------
	private void shopPageUpdate(){
		for (int i = 0; i < 3; i++) {
			int id = i + topPageIndex*3;
			
			if (id < globalManager.topClothes.Length) {
				shopClothImages [i].transform.parent.gameObject.SetActive (true);
				
				shopClothImages [i].sprite = globalManager.topClothes [id].image;
				shopClothBuyButTxt [i].text = globalManager.topClothes [id].price.ToString ();
				
				// The item currently on the preview hero has no preview button.
				if (localTopIndex == id) {
					shopButLoupes [i].SetActive (false);
				} else {
					shopButLoupes [i].SetActive (true);
				}
				
				// Slot state: 0 = the saved selection, 1 = owned but not selected, 2 = for sale.
				// In state 2 the price label written above stays as the button text.
				if (globalManager.localPlayerStats.topClothSelectedIndex == id) {
					setShopSlot(0,i);
				} else if (globalManager.topClothes [id].purchased) {
					setShopSlot(1,i);
				} else {
					setShopSlot(2,i);
				}
			} else {
				shopClothImages [i].transform.parent.gameObject.SetActive (false);
			}
		}
		
		for (int i = 3; i < 6; i++) {
			int id = i - 3 + bottomPageIndex * 3;
			
			if (id < globalManager.bottomClothes.Length) {
				shopClothImages [i].transform.parent.gameObject.SetActive (true);
				shopClothImages [i].sprite = globalManager.bottomClothes [id].image;
				shopClothBuyButTxt [i].text = globalManager.bottomClothes [id].price.ToString ();
				
				if (localBottomIndex == id) {
					shopButLoupes [i].SetActive (false);
				} else {
					shopButLoupes [i].SetActive (true);
				}
				
				if (globalManager.localPlayerStats.bottomClothSelectedIndex == id) {
					setShopSlot(0,i);
				} else if (globalManager.bottomClothes [id].purchased) {
					setShopSlot(1,i);
				} else {
					setShopSlot(2,i);
				}
			} else {
				shopClothImages [i].transform.parent.gameObject.SetActive (false);
			}
		}
		
		for (int i = 6; i < 9; i++) {
			int id = i - 6 + footPageIndex * 3;
			
			if (id < globalManager.footClothes.Length) {
				shopClothImages [i].transform.parent.gameObject.SetActive (true);
				shopClothImages [i].sprite = globalManager.footClothes [id].image;
				shopClothBuyButTxt [i].text = globalManager.footClothes [id].price.ToString ();
				
				if (localFootIndex == id) {
					shopButLoupes [i].SetActive (false);
				} else {
					shopButLoupes [i].SetActive (true);
				}
				
				if (globalManager.localPlayerStats.footClothSelectedIndex == id) {
					setShopSlot(0,i);
				} else if (globalManager.footClothes [id].purchased) {
					setShopSlot(1,i);
				} else {
					setShopSlot(2,i);
				}
			} else {
				shopClothImages [i].transform.parent.gameObject.SetActive (false);
			}
		}
		
		// The left arrow is shown from page 1 on. The right arrow is shown while more items exist
		// past this page: 7 tops on page 1 give 7 > 6, shown; on page 2, 7 > 9 is false, hidden.
		if (topPageIndex == 0) {
			shopSwapSideButs [0].SetActive (false);
		}
		if (topPageIndex > 0) {
			shopSwapSideButs [0].SetActive (true);
		}
		if (globalManager.topClothes.Length  > (topPageIndex+1) *3) {
			shopSwapSideButs [1].SetActive (true);
		} else {
			shopSwapSideButs [1].SetActive (false);
		}
		
		if (bottomPageIndex == 0) {
			shopSwapSideButs [2].SetActive (false);
		}
		if (bottomPageIndex > 0) {
			shopSwapSideButs [2].SetActive (true);
		}
		if (globalManager.bottomClothes.Length  > (bottomPageIndex+1) *3) {
			shopSwapSideButs [3].SetActive (true);
		} else {
			shopSwapSideButs [3].SetActive (false);
		}
		
		if (footPageIndex == 0) {
			shopSwapSideButs [4].SetActive (false);
		}
		if (footPageIndex > 0) {
			shopSwapSideButs [4].SetActive (true);
		}
		if (globalManager.footClothes.Length  > (footPageIndex+1) *3) {
			shopSwapSideButs [5].SetActive (true);
		} else {
			shopSwapSideButs [5].SetActive (false);
		}
	}
	
	/// <summary>
	/// Styles the buy button of slot k. Type 0 is "Selected" and disabled, type 1 is "Select" and
	/// clickable, type 2 shows the price and is clickable only if it is affordable.
	/// </summary>
	private void setShopSlot(int slotType, int k){
		switch (slotType) {
		case 0:
			shopClothBuyButTxt [k].text = "Selected";
			shopClothBuyButTxt [k].alignment = TextAnchor.MiddleCenter;
			shopClothBuyButTxt [k].rectTransform.anchoredPosition = new Vector2 (0.0f, shopClothBuyButTxt [k].rectTransform.anchoredPosition.y);
			shopClothBuyButTxt [k].color = new Color (1.0f, 1.0f, 1.0f, 1.0f);
			shopClothBuyButImages [k].color = selectedClothColor;
			shopClothBuyButImages [k].GetComponent<Button>().interactable = false;
			shopClothBuyButImages [k].rectTransform.GetChild(1).gameObject.SetActive(false);
			break;
		case 1:
			shopClothBuyButTxt [k].text = "Select";
			shopClothBuyButTxt [k].alignment = TextAnchor.MiddleCenter;
			shopClothBuyButTxt [k].rectTransform.anchoredPosition = new Vector2 (0.0f, shopClothBuyButTxt [k].rectTransform.anchoredPosition.y);
			shopClothBuyButTxt [k].color = new Color (1.0f, 1.0f, 1.0f, 1.0f);
			shopClothBuyButImages [k].color = purchasedClothColor;
			shopClothBuyButImages [k].GetComponent<Button>().interactable = true;
			shopClothBuyButImages [k].rectTransform.GetChild(1).gameObject.SetActive(false);
			break;
		case 2:
			// Type 2 keeps the price text that shopPageUpdate just wrote, left-aligned and shifted
			// to make room for child 1 of the button, which is shown only in this state.
			shopClothBuyButTxt [k].alignment = TextAnchor.MiddleLeft;
			shopClothBuyButTxt [k].rectTransform.anchoredPosition = new Vector2 (14.31365f, shopClothBuyButTxt [k].rectTransform.anchoredPosition.y);
			shopClothBuyButTxt [k].color = new Color (1.0f, 0.99215f, 0.662f, 1.0f);
			shopClothBuyButImages [k].color = selectClothColor;
			// Parses the price back out of the label, so the label must hold only digits at this
			// point.
			if(globalManager.localPlayerStats.coinCount >= int.Parse(shopClothBuyButTxt [k].text)){
				shopClothBuyButImages [k].GetComponent<Button>().interactable = true;
			}else{
				shopClothBuyButImages [k].GetComponent<Button>().interactable = false;
			}
			
			shopClothBuyButImages [k].rectTransform.GetChild(1).gameObject.SetActive(true);
			break;
		}
	}
	
	/// <summary>
	/// Previews an item on the hero without buying or saving it; clothIndex is the 0–2 slot within
	/// the current page.
	/// </summary>
	public void setClothTopIndex(int clothIndex){
		audioEffects.effectOn (audioEffects.panelChange, 1.0f);
		localTopIndex = topPageIndex * 3 + clothIndex;
		shopPageUpdate();
		setCloth ();
	}
	
	public void setClothBottomIndex(int clothIndex){
		audioEffects.effectOn (audioEffects.panelChange, 1.0f);
		localBottomIndex = bottomPageIndex * 3 + clothIndex;
		shopPageUpdate();
		setCloth ();
	}
	
	public void setClothFootIndex(int clothIndex){
		audioEffects.effectOn (audioEffects.panelChange, 1.0f);
		localFootIndex = footPageIndex * 3 + clothIndex;
		shopPageUpdate();
		setCloth ();
	}
	
	/// <summary>
	/// Selects an owned item: it saves the selection and previews it. An unowned item is bought if
	/// affordable, but stays unselected until a second click. The page and hero are redrawn either
	/// way.
	/// </summary>
	public void selectShopTopButClick(int buttonIndex){ 
		buttonIndex = topPageIndex*3 + buttonIndex;
		if (globalManager.topClothes [buttonIndex].purchased) {
			audioEffects.effectOn (audioEffects.panelChange, 1.0f);
			globalManager.localPlayerStats.topClothSelectedIndex = buttonIndex;
			PlayerPrefs.SetInt ("topClothSelectedIndex", buttonIndex);
			localTopIndex = buttonIndex;
		} else {
			if(globalManager.localPlayerStats.coinCount >= globalManager.topClothes [buttonIndex].price){
				audioEffects.effectOn (audioEffects.buyOrSelectSound, 1.0f);
				changeTotalCoin("minus",globalManager.topClothes [buttonIndex].price);
				globalManager.topClothes [buttonIndex].purchased = true;
				PlayerPrefs.SetInt ("topClothesPurchased" + buttonIndex.ToString(), 1);
			}
		}
		shopPageUpdate();
		setCloth ();
	}
	
	public void selectShopBottomButClick(int buttonIndex){ 
		buttonIndex = bottomPageIndex*3 + buttonIndex;
		if (globalManager.bottomClothes [buttonIndex].purchased) {
			audioEffects.effectOn (audioEffects.panelChange, 1.0f);
			globalManager.localPlayerStats.bottomClothSelectedIndex = buttonIndex;
			PlayerPrefs.SetInt ("bottomClothSelectedIndex", buttonIndex);
			localBottomIndex = buttonIndex;
		} else {
			if(globalManager.localPlayerStats.coinCount >= globalManager.bottomClothes [buttonIndex].price){
				audioEffects.effectOn (audioEffects.buyOrSelectSound, 1.0f);
				changeTotalCoin("minus",globalManager.bottomClothes [buttonIndex].price);
				globalManager.bottomClothes [buttonIndex].purchased = true;
				PlayerPrefs.SetInt ("bottomClothesPurchased" + buttonIndex.ToString(), 1);
			}
		}
		shopPageUpdate();
		setCloth ();
	}
	
	public void selectShopFootButClick(int buttonIndex){ 
		buttonIndex = footPageIndex*3 + buttonIndex;
		if (globalManager.footClothes [buttonIndex].purchased) {
			audioEffects.effectOn (audioEffects.panelChange, 1.0f);
			globalManager.localPlayerStats.footClothSelectedIndex = buttonIndex;
			PlayerPrefs.SetInt ("footClothSelectedIndex", buttonIndex);
			localFootIndex = buttonIndex;
		} else {
			if(globalManager.localPlayerStats.coinCount >= globalManager.footClothes [buttonIndex].price){
				audioEffects.effectOn (audioEffects.buyOrSelectSound, 1.0f);
				changeTotalCoin("minus",globalManager.footClothes [buttonIndex].price);
				globalManager.footClothes [buttonIndex].purchased = true;
				PlayerPrefs.SetInt ("footClothesPurchased" + buttonIndex.ToString(), 1);
			}
		}
		shopPageUpdate();
		setCloth ();
	}

	/// <summary>
	/// Applies the previewed items to the shop hero. The body mesh depends only on the top/bottom
	/// type pair, not on footwear; a pair outside the four checked combinations leaves the current
	/// body mesh.
	/// </summary>
	private void setCloth(){
		if(globalManager.topClothes [localTopIndex].type == pkflightdll.clothType.small
		   && globalManager.bottomClothes [localBottomIndex].type == pkflightdll.clothType.big){
			bodyShopHero.sharedMesh = bodyMeshes[0];
		}
		if(globalManager.topClothes [localTopIndex].type == pkflightdll.clothType.big
		   && globalManager.bottomClothes [localBottomIndex].type == pkflightdll.clothType.big){
			bodyShopHero.sharedMesh = bodyMeshes[1];
		}
		if(globalManager.topClothes [localTopIndex].type == pkflightdll.clothType.big
		   && globalManager.bottomClothes [localBottomIndex].type == pkflightdll.clothType.small){
			bodyShopHero.sharedMesh = bodyMeshes[2];
		}
		if(globalManager.topClothes [localTopIndex].type == pkflightdll.clothType.small
		   && globalManager.bottomClothes [localBottomIndex].type == pkflightdll.clothType.small){
			bodyShopHero.sharedMesh = bodyMeshes[3];
		}

		topClothShopHero.sharedMesh = globalManager.topClothes [localTopIndex].mesh;
		topClothShopHero.material = globalManager.topClothes [localTopIndex].material;
		
		bottomClothShopHero.sharedMesh = globalManager.bottomClothes [localBottomIndex].mesh;
		bottomClothShopHero.material = globalManager.bottomClothes [localBottomIndex].material;
		
		footClothShopHero.sharedMesh = globalManager.footClothes [localFootIndex].mesh;
		footClothShopHero.material = globalManager.footClothes [localFootIndex].material;
	}
	
	/// <summary>
	/// clotheTypeIndex 0, 1 and 2 page tops, bottoms and footwear. Any other value only plays the
	/// sound and redraws. The page stays in range only through the arrow visibility set by
	/// shopPageUpdate.
	/// </summary>
	public void swapShopPageIndexRight(int clotheTypeIndex){
		audioEffects.effectOn (audioEffects.swapPageSound, 1.0f);
		switch (clotheTypeIndex) {
		case 0:
			topPageIndex++;
			break;
		case 1:
			bottomPageIndex++;
			break;
		case 2: 
			footPageIndex++;
			break;
		}
		shopPageUpdate ();
	}

	public void swapShopPageIndexLeft(int clotheTypeIndex){
		audioEffects.effectOn (audioEffects.swapPageSound, 1.0f);
		switch (clotheTypeIndex) {
		case 0:
			topPageIndex--;
			break;
		case 1:
			bottomPageIndex--;
			break;
		case 2: 
			footPageIndex--;
			break;
		}
		shopPageUpdate ();
	}







	//STATISTICS PAGE-----------------------------------------------------
	private void statisticsPageUpdate(){
		statsTexts[0].text = globalManager.gameStatistics.totalScore.ToString();
		statsTexts[1].text = globalManager.gameStatistics.jumps.ToString();
		statsTexts[2].text = globalManager.gameStatistics.doubleFlips.ToString();
		statsTexts[3].text = globalManager.gameStatistics.tripleFlips.ToString();
		statsTexts[4].text = globalManager.gameStatistics.falls.ToString();
		statsTexts[5].text = globalManager.gameStatistics.completedMathes.ToString();
		statsTexts[6].text = globalManager.gameStatistics.totalCoinsReceived.ToString();
		statsTexts[7].text = globalManager.gameStatistics.maximumHeight.ToString() + " meters";
		
		// Values under 60 are labelled minutes. Larger values are divided by 60 and labelled
		// hours, so 150 shows as 2 if the field is an integer.
		if(globalManager.gameStatistics.timeInTheGame < 60){
			statsTexts[8].text = globalManager.gameStatistics.timeInTheGame.ToString() + " minutes";
		}else{
			statsTexts[8].text = (globalManager.gameStatistics.timeInTheGame/60).ToString() + " hours";
		}
	}






	//ACHIEVEMENT PAGE--------------------------------
	private void achievementPageUpdate(){
		int j = 0;

		// achReceivedCell disables the button before the progress check, and the check enables it
		// only for unclaimed cells, so a claimed reward stays disabled.
		if (globalManager.achievements.beginner) {
			achReceivedCell(j);
		} else {
			achRewardCell(j);
		}

		if (globalManager.gameStatistics.jumps >= achProgressMax [j]) {
			achProgressBarTxt [j].text = "Max";
			achProgressBarImg [j].fillAmount = 1;
			if(!globalManager.achievements.beginner){
				achRewardBut[j].interactable = true;
			}
		} else {
			achProgressBarTxt [j].text = globalManager.gameStatistics.jumps.ToString () + "/" + achProgressMax [j].ToString ("0");
			// Dividing by the float threshold keeps the fill fractional: 30 jumps against 100
			// gives "30/100" and 0.3.
			achProgressBarImg [j].fillAmount = globalManager.gameStatistics.jumps / achProgressMax [j];
			achRewardBut[j].interactable = false;
		}

		j = 1;
		if (globalManager.achievements.amateur) {
			achReceivedCell(j);
		} else {
			achRewardCell(j);
		}

		if (globalManager.gameStatistics.jumps >= achProgressMax [j]) {
			achProgressBarTxt [j].text = "Max";
			achProgressBarImg [j].fillAmount = 1;
			if(!globalManager.achievements.amateur){
				achRewardBut[j].interactable = true;
			}
		} else {
			achProgressBarTxt [j].text = globalManager.gameStatistics.jumps.ToString () + "/" + achProgressMax [j].ToString ("0");
			achProgressBarImg [j].fillAmount = globalManager.gameStatistics.jumps / achProgressMax [j];
			achRewardBut[j].interactable = false;
		}

		j = 2;
		if (globalManager.achievements.experienced) {
			achReceivedCell(j);
		} else {
			achRewardCell(j);
		}

		if (globalManager.gameStatistics.jumps >= achProgressMax [j]) {
			achProgressBarTxt [j].text = "Max";
			achProgressBarImg [j].fillAmount = 1;
			if(!globalManager.achievements.experienced){
				achRewardBut[j].interactable = true;
			}
		} else {
			achProgressBarTxt [j].text = globalManager.gameStatistics.jumps.ToString () + "/" + achProgressMax [j].ToString ("0");
			achProgressBarImg [j].fillAmount = globalManager.gameStatistics.jumps / achProgressMax [j];
			achRewardBut[j].interactable = false;
		}

		j = 3;
		if (globalManager.achievements.loverOfThrill) {
			achReceivedCell(j);
		} else {
			achRewardCell(j);
		}

		// Cells 3 and 4 track double and triple flips; cells 6–8 below share totalCoinsReceived
		// with different thresholds.
		if (globalManager.gameStatistics.doubleFlips >= achProgressMax [j]) {
			achProgressBarTxt [j].text = "Max";
			achProgressBarImg [j].fillAmount = 1;
			if(!globalManager.achievements.loverOfThrill){
				achRewardBut[j].interactable = true;
			}
		} else {
			achProgressBarTxt [j].text = globalManager.gameStatistics.doubleFlips.ToString () + "/" + achProgressMax [j].ToString ("0");
			achProgressBarImg [j].fillAmount = globalManager.gameStatistics.doubleFlips / achProgressMax [j];
			achRewardBut[j].interactable = false;
		}

		j = 4;
		if (globalManager.achievements.madness) {
			achReceivedCell(j);
		} else {
			achRewardCell(j);
		}

		if (globalManager.gameStatistics.tripleFlips >= achProgressMax [j]) {
			achProgressBarTxt [j].text = "Max";
			achProgressBarImg [j].fillAmount = 1;
			if(!globalManager.achievements.madness){
				achRewardBut[j].interactable = true;
			}
		} else {
			achProgressBarTxt [j].text = globalManager.gameStatistics.tripleFlips.ToString () + "/" + achProgressMax [j].ToString ("0");
			achProgressBarImg [j].fillAmount = globalManager.gameStatistics.tripleFlips / achProgressMax [j];
			achRewardBut[j].interactable = false;
		}

		j = 5;
		if (globalManager.achievements.iFallbutIRise) {
			achReceivedCell(j);
		} else {
			achRewardCell(j);
		}

		if (globalManager.gameStatistics.falls >= achProgressMax [j]) {
			achProgressBarTxt [j].text = "Max";
			achProgressBarImg [j].fillAmount = 1;
			if(!globalManager.achievements.iFallbutIRise){
				achRewardBut[j].interactable = true;
			}
		} else {
			achProgressBarTxt [j].text = globalManager.gameStatistics.falls.ToString () + "/" + achProgressMax [j].ToString ("0");
			achProgressBarImg [j].fillAmount = globalManager.gameStatistics.falls / achProgressMax [j];
			achRewardBut[j].interactable = false;
		}

		j = 6;
		if (globalManager.achievements.pocketMoney) {
			achReceivedCell(j);
		} else {
			achRewardCell(j);
		}

		if (globalManager.gameStatistics.totalCoinsReceived >= achProgressMax [j]) {
			achProgressBarTxt [j].text = "Max";
			achProgressBarImg [j].fillAmount = 1;
			if(!globalManager.achievements.pocketMoney){
				achRewardBut[j].interactable = true;
			}
		} else {
			achProgressBarTxt [j].text = globalManager.gameStatistics.totalCoinsReceived.ToString () + "/" + achProgressMax [j].ToString ("0");
			achProgressBarImg [j].fillAmount = globalManager.gameStatistics.totalCoinsReceived / achProgressMax [j];
			achRewardBut[j].interactable = false;
		}

		j = 7;
		if (globalManager.achievements.prosperous) {
			achReceivedCell(j);
		} else {
			achRewardCell(j);
		}

		if (globalManager.gameStatistics.totalCoinsReceived >= achProgressMax [j]) {
			achProgressBarTxt [j].text = "Max";
			achProgressBarImg [j].fillAmount = 1;
			if(!globalManager.achievements.prosperous){
				achRewardBut[j].interactable = true;
			}
		} else {
			achProgressBarTxt [j].text = globalManager.gameStatistics.totalCoinsReceived.ToString () + "/" + achProgressMax [j].ToString ("0");
			achProgressBarImg [j].fillAmount = globalManager.gameStatistics.totalCoinsReceived / achProgressMax [j];
			achRewardBut[j].interactable = false;
		}

		j = 8;
		if (globalManager.achievements.forARainyDay) {
			achReceivedCell(j);
		} else {
			achRewardCell(j);
		}

		if (globalManager.gameStatistics.totalCoinsReceived >= achProgressMax [j]) {
			achProgressBarTxt [j].text = "Max";
			achProgressBarImg [j].fillAmount = 1;
			if(!globalManager.achievements.forARainyDay){
				achRewardBut[j].interactable = true;
			}
		} else {
			achProgressBarTxt [j].text = globalManager.gameStatistics.totalCoinsReceived.ToString () + "/" + achProgressMax [j].ToString ("0");
			achProgressBarImg [j].fillAmount = globalManager.gameStatistics.totalCoinsReceived / achProgressMax [j];
			achRewardBut[j].interactable = false;
		}

		j = 9;
		if (globalManager.achievements.perfection) {
			achReceivedCell(j);
		} else {
			achRewardCell(j);
		}

		// The count starts at 1 for trick 0 and adds each unlocked trick from index 1 on. With
		// four unlockable tricks and two unlocked, it is 3.
		int skillCount = 1;
		for (byte i = 1; i < globalManager.localPlayerStats.heroSkills.trick.Length; i++) {
			if(globalManager.localPlayerStats.heroSkills.trick[i].unlocked){
				skillCount ++;
			}
		}
		if (skillCount >= achProgressMax [j]) {
			achProgressBarTxt [j].text = "Max";
			achProgressBarImg [j].fillAmount = 1;
			if(!globalManager.achievements.perfection){
				achRewardBut[j].interactable = true;
			}
		} else {
			achProgressBarTxt [j].text = skillCount.ToString () + "/" + achProgressMax [j].ToString ("0");
			achProgressBarImg [j].fillAmount = skillCount / achProgressMax [j];
			achRewardBut[j].interactable = false;
		}

		j = 10;
		if (globalManager.achievements.outsideTheLawsOfPhysics) {
			achReceivedCell(j);
		} else {
			achRewardCell(j);
		}
		// Cell 10 compares the sum of both upgrade levels, so jumpPower 4 and flipSpeed 3 count as
		// 7.
		if ((globalManager.localPlayerStats.heroSkills.jumpPower +
		    	globalManager.localPlayerStats.heroSkills.flipSpeed) >= achProgressMax [j]) {
			achProgressBarTxt [j].text = "Max";
			achProgressBarImg [j].fillAmount = 1;
			if(!globalManager.achievements.outsideTheLawsOfPhysics){
				achRewardBut[j].interactable = true;
			}
		} else {
			achProgressBarTxt [j].text = (globalManager.localPlayerStats.heroSkills.jumpPower +
			      globalManager.localPlayerStats.heroSkills.flipSpeed).ToString () + "/" + achProgressMax [j].ToString ("0");
			achProgressBarImg [j].fillAmount = (globalManager.localPlayerStats.heroSkills.jumpPower +
			      globalManager.localPlayerStats.heroSkills.flipSpeed) / achProgressMax [j];
			achRewardBut[j].interactable = false;
		}

		j = 11;
		if (globalManager.achievements.hereSoHigh) {
			achReceivedCell(j);
		} else {
			achRewardCell(j);
		}
		if (globalManager.gameStatistics.maximumHeight >= achProgressMax [j]) {
			achProgressBarTxt [j].text = "Max";
			achProgressBarImg [j].fillAmount = 1;
			if(!globalManager.achievements.hereSoHigh){
				achRewardBut[j].interactable = true;
			}
		} else {
			achProgressBarTxt [j].text = globalManager.gameStatistics.maximumHeight.ToString () + "/" + achProgressMax [j].ToString ("0");
			achProgressBarImg [j].fillAmount = globalManager.gameStatistics.maximumHeight / achProgressMax [j];
			achRewardBut[j].interactable = false;
		}
	}
	
	/// <summary>
	/// Claimed look: the button is disabled and reads "Received", the label is centered, the price
	/// is hidden and the bar's parent image is darkened to 40% black.
	/// </summary>
	private void achReceivedCell(int numberCell){
		achRewardBut[numberCell].interactable = false;
		achRewardButTxt [numberCell].text = "Received";
		achRewardButTxt [numberCell].rectTransform.localPosition = new Vector2(0, 0);
		achRewardButPriceTxt [numberCell].gameObject.SetActive(false);
		achProgressBarImg [numberCell].rectTransform.parent.gameObject.GetComponent<Image>().color = new Color(0,0,0,0.4f);
	}
	
	/// <summary>
	/// Unclaimed look: the label is raised to make room for the visible price. Interactability is
	/// left to the caller's progress check.
	/// </summary>
	private void achRewardCell(int numberCell){
		achRewardButTxt [numberCell].text = "Reward";
		achRewardButTxt [numberCell].rectTransform.localPosition = new Vector2(0, 30.4f);
		achRewardButPriceTxt [numberCell].gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Claims one achievement. It saves its flag, adds the reward parsed from the price label both
	/// to coins and to totalCoinsReceived, saves that, and reports an identifier through gcSender.
	/// The cells and badge are then recounted, since totalCoinsReceived drives cells 6–8.
	/// </summary>
	public void getAchievement(int achievementNumber){
		audioEffects.effectOn (audioEffects.buyOrSelectSound, 1.0f);
		switch(achievementNumber){
		case 0:
			globalManager.achievements.beginner = true;
			PlayerPrefs.SetInt("ach_beginner", 1);
			// The reward amount is whatever the cell's price label shows, so the scene's label
			// text sets the payout.
			changeTotalCoin("plus", int.Parse(achRewardButPriceTxt [achievementNumber].text));
			globalManager.gameStatistics.totalCoinsReceived += int.Parse(achRewardButPriceTxt [achievementNumber].text);
			PlayerPrefs.SetInt("totalCoinsReceived", globalManager.gameStatistics.totalCoinsReceived);
			gcSender.sendAchievementToGC ("CgkI96L8msYbEAIQAQ");
			break;
		case 1:
			globalManager.achievements.amateur = true;
			PlayerPrefs.SetInt("ach_amateur", 1);
			changeTotalCoin("plus", int.Parse(achRewardButPriceTxt [achievementNumber].text));
			globalManager.gameStatistics.totalCoinsReceived += int.Parse(achRewardButPriceTxt [achievementNumber].text);
			PlayerPrefs.SetInt("totalCoinsReceived", globalManager.gameStatistics.totalCoinsReceived);
			gcSender.sendAchievementToGC ("CgkI96L8msYbEAIQAg");
			break;
		case 2:
			globalManager.achievements.experienced = true;
			PlayerPrefs.SetInt("ach_experienced", 1);
			changeTotalCoin("plus", int.Parse(achRewardButPriceTxt [achievementNumber].text));
			globalManager.gameStatistics.totalCoinsReceived += int.Parse(achRewardButPriceTxt [achievementNumber].text);
			PlayerPrefs.SetInt("totalCoinsReceived", globalManager.gameStatistics.totalCoinsReceived);
			gcSender.sendAchievementToGC ("CgkI96L8msYbEAIQAw");
			break;
		case 3:
			globalManager.achievements.loverOfThrill = true;
			PlayerPrefs.SetInt("ach_loverOfThrill", 1);
			changeTotalCoin("plus", int.Parse(achRewardButPriceTxt [achievementNumber].text));
			globalManager.gameStatistics.totalCoinsReceived += int.Parse(achRewardButPriceTxt [achievementNumber].text);
			PlayerPrefs.SetInt("totalCoinsReceived", globalManager.gameStatistics.totalCoinsReceived);
			gcSender.sendAchievementToGC ("CgkI96L8msYbEAIQBA");
			break;
		case 4:
			globalManager.achievements.madness = true;
			PlayerPrefs.SetInt("ach_madness", 1);
			changeTotalCoin("plus", int.Parse(achRewardButPriceTxt [achievementNumber].text));
			globalManager.gameStatistics.totalCoinsReceived += int.Parse(achRewardButPriceTxt [achievementNumber].text);
			PlayerPrefs.SetInt("totalCoinsReceived", globalManager.gameStatistics.totalCoinsReceived);
			gcSender.sendAchievementToGC ("CgkI96L8msYbEAIQBQ");
			break;
		case 5:
			globalManager.achievements.iFallbutIRise = true;
			PlayerPrefs.SetInt("ach_iFallbutIRise", 1);
			changeTotalCoin("plus", int.Parse(achRewardButPriceTxt [achievementNumber].text));
			globalManager.gameStatistics.totalCoinsReceived += int.Parse(achRewardButPriceTxt [achievementNumber].text);
			PlayerPrefs.SetInt("totalCoinsReceived", globalManager.gameStatistics.totalCoinsReceived);
			gcSender.sendAchievementToGC ("CgkI96L8msYbEAIQBg");
			break;
		case 6:
			globalManager.achievements.pocketMoney = true;
			PlayerPrefs.SetInt("ach_pocketMoney", 1);
			changeTotalCoin("plus", int.Parse(achRewardButPriceTxt [achievementNumber].text));
			globalManager.gameStatistics.totalCoinsReceived += int.Parse(achRewardButPriceTxt [achievementNumber].text);
			PlayerPrefs.SetInt("totalCoinsReceived", globalManager.gameStatistics.totalCoinsReceived);
			gcSender.sendAchievementToGC ("CgkI96L8msYbEAIQBw");
			break;
		case 7:
			globalManager.achievements.prosperous = true;
			PlayerPrefs.SetInt("ach_prosperous", 1);
			changeTotalCoin("plus", int.Parse(achRewardButPriceTxt [achievementNumber].text));
			globalManager.gameStatistics.totalCoinsReceived += int.Parse(achRewardButPriceTxt [achievementNumber].text);
			PlayerPrefs.SetInt("totalCoinsReceived", globalManager.gameStatistics.totalCoinsReceived);
			gcSender.sendAchievementToGC ("CgkI96L8msYbEAIQCA");
			break;
		case 8:
			globalManager.achievements.forARainyDay = true;
			PlayerPrefs.SetInt("ach_forARainyDay", 1);
			changeTotalCoin("plus", int.Parse(achRewardButPriceTxt [achievementNumber].text));
			globalManager.gameStatistics.totalCoinsReceived += int.Parse(achRewardButPriceTxt [achievementNumber].text);
			PlayerPrefs.SetInt("totalCoinsReceived", globalManager.gameStatistics.totalCoinsReceived);
			gcSender.sendAchievementToGC ("CgkI96L8msYbEAIQCQ");
			break;
		case 9:
			globalManager.achievements.perfection = true;
			PlayerPrefs.SetInt("ach_perfection", 1);
			changeTotalCoin("plus", int.Parse(achRewardButPriceTxt [achievementNumber].text));
			globalManager.gameStatistics.totalCoinsReceived += int.Parse(achRewardButPriceTxt [achievementNumber].text);
			PlayerPrefs.SetInt("totalCoinsReceived", globalManager.gameStatistics.totalCoinsReceived);
			gcSender.sendAchievementToGC ("CgkI96L8msYbEAIQCg");
			break;
		case 10:
			globalManager.achievements.outsideTheLawsOfPhysics = true;
			PlayerPrefs.SetInt("ach_outsideTheLawsOfPhysics", 1);
			changeTotalCoin("plus", int.Parse(achRewardButPriceTxt [achievementNumber].text));
			globalManager.gameStatistics.totalCoinsReceived += int.Parse(achRewardButPriceTxt [achievementNumber].text);
			PlayerPrefs.SetInt("totalCoinsReceived", globalManager.gameStatistics.totalCoinsReceived);
			gcSender.sendAchievementToGC ("CgkI96L8msYbEAIQCw");
			break;
		case 11:
			globalManager.achievements.hereSoHigh = true;
			PlayerPrefs.SetInt("ach_hereSoHigh", 1);
			changeTotalCoin("plus", int.Parse(achRewardButPriceTxt [achievementNumber].text));
			globalManager.gameStatistics.totalCoinsReceived += int.Parse(achRewardButPriceTxt [achievementNumber].text);
			PlayerPrefs.SetInt("totalCoinsReceived", globalManager.gameStatistics.totalCoinsReceived);
			gcSender.sendAchievementToGC ("CgkI96L8msYbEAIQDA");
			break;
		}

		achievementPageUpdate();
		updateNotificAchi();
	}

	/// <summary>
	/// Counts the rewards that are reached but unclaimed, using the same conditions that enable
	/// reward buttons in achievementPageUpdate. The badge is hidden at zero; counts from 10 up
	/// (possible with twelve achievements) display "9".
	/// </summary>
	private void updateNotificAchi(){
		int notifc = 0;
		if (!globalManager.achievements.beginner && globalManager.gameStatistics.jumps >= achProgressMax [0]) {
			notifc++;
		}
		if (!globalManager.achievements.amateur && globalManager.gameStatistics.jumps >= achProgressMax [1]) {
			notifc++;
		}
		if (!globalManager.achievements.experienced && globalManager.gameStatistics.jumps >= achProgressMax [2]) {
			notifc++;
		}
		if (!globalManager.achievements.loverOfThrill && globalManager.gameStatistics.doubleFlips >= achProgressMax [3]) {
			notifc++;
		}
		if (!globalManager.achievements.madness && globalManager.gameStatistics.tripleFlips >= achProgressMax [4]) {
			notifc++;
		}
		if (!globalManager.achievements.iFallbutIRise && globalManager.gameStatistics.falls >= achProgressMax [5]) {
			notifc++;
		}
		if (!globalManager.achievements.pocketMoney && globalManager.gameStatistics.totalCoinsReceived >= achProgressMax [6]) {
			notifc++;
		}
		if (!globalManager.achievements.prosperous && globalManager.gameStatistics.totalCoinsReceived >= achProgressMax [7]) {
			notifc++;
		}
		if (!globalManager.achievements.forARainyDay && globalManager.gameStatistics.totalCoinsReceived >= achProgressMax [8]) {
			notifc++;
		}
		// Same trick count as cell 9: 1 plus the unlocked tricks from index 1 on.
		int skillCount = 1;
		for (byte i = 1; i < globalManager.localPlayerStats.heroSkills.trick.Length; i++) {
			if(globalManager.localPlayerStats.heroSkills.trick[i].unlocked){
				skillCount ++;
			}
		}
		if (!globalManager.achievements.perfection && skillCount >= achProgressMax [9]) {
			notifc++;
		}
		if (!globalManager.achievements.outsideTheLawsOfPhysics && (globalManager.localPlayerStats.heroSkills.jumpPower +
		    globalManager.localPlayerStats.heroSkills.flipSpeed) >= achProgressMax [10]) {
			notifc++;
		}
		if (!globalManager.achievements.hereSoHigh && globalManager.gameStatistics.maximumHeight >= achProgressMax [11]) {
			notifc++;
		}

		if (notifc == 0) {
			achNotificTxt.rectTransform.parent.gameObject.SetActive (false);
		}
		if (notifc > 0) {
			achNotificTxt.rectTransform.parent.gameObject.SetActive (true);
			if (notifc < 10) {
				achNotificTxt.text = notifc.ToString ();
			} else {
				achNotificTxt.text = "9";
			}
		}
	}

	//LEADERBOARD PAGE----------------------------------------------
	public void showLeaderboard(){
		audioEffects.effectOn (audioEffects.panelChange, 1.0f);
		gcSender.showGCLeaderboard ();
	}

	//SETTINGS PAGE--------------------------------------------------
	public void muteMusic(){
		if (globalManager.isAudioMusicMute) {
			PlayerPrefs.SetInt("isAudioMusicMute", 0);
			globalManager.isAudioMusicMute = false;
		} else {
			PlayerPrefs.SetInt("isAudioMusicMute", 1);
			globalManager.isAudioMusicMute = true;
		}
		audioEffects.effectOn (audioEffects.panelChange, 1.0f);
		updateSettingsPage ();
	}
	
	/// <summary>
	/// Same toggle for effects. The settings page is updated before the click sound is played.
	/// </summary>
	public void muteAudioEffects(){
		if (globalManager.isAudioEffectsMute) {
			PlayerPrefs.SetInt("isAudioEffectsMute", 0);
			globalManager.isAudioEffectsMute = false;
		} else {
			PlayerPrefs.SetInt("isAudioEffectsMute", 1);
			globalManager.isAudioEffectsMute = true;
		}
		updateSettingsPage ();
		audioEffects.effectOn (audioEffects.panelChange, 1.0f);
	}

	
	/// <summary>
	/// Cycles high → normal → low → high, saving the name and setting quality levels 0, 2 and 1. An
	/// unknown stored string matches no case and stays as is.
	/// </summary>
	public void changeTextureQuality(){
		audioEffects.effectOn (audioEffects.panelChange, 1.0f);
		switch (globalManager.settings.textureQuailityLevel) {
		case "high":
			globalManager.settings.textureQuailityLevel = "normal";
			PlayerPrefs.SetString("textureQuailityLevel", "normal");
			QualitySettings.SetQualityLevel(0);
			break;
		case "normal":
			globalManager.settings.textureQuailityLevel = "low";
			PlayerPrefs.SetString("textureQuailityLevel", "low");
			QualitySettings.SetQualityLevel(2);
			break;
		case "low":
			globalManager.settings.textureQuailityLevel = "high";
			PlayerPrefs.SetString("textureQuailityLevel", "high");
			QualitySettings.SetQualityLevel(1);
			break;
		}
		updateSettingsPage ();
	}
	
	/// <summary>
	/// Toggles fog between "on" and "off"; any value other than "on" becomes "on".
	/// </summary>
	public void changeFogRender(){
		audioEffects.effectOn (audioEffects.panelChange, 1.0f);
		if(globalManager.settings.renderFog == "on"){
			globalManager.settings.renderFog = "off";
			PlayerPrefs.SetString("renderFog", "off");
		}else{
			globalManager.settings.renderFog = "on";
			PlayerPrefs.SetString("renderFog", "on");
		}
		updateSettingsPage ();
	}

	/// <summary>
	/// Toggles camera inversion and saves it as 1 or 0; only the labels change here.
	/// </summary>
	public void changeInvertedCamera(){
		audioEffects.effectOn (audioEffects.panelChange, 1.0f);

		if(globalManager.settings.cameraInverted){
			globalManager.settings.cameraInverted = false;
			PlayerPrefs.SetInt("cameraInverted", 0);
		}else{
			globalManager.settings.cameraInverted = true;
			PlayerPrefs.SetInt("cameraInverted", 1);
		}
		updateSettingsPage ();
	}

	/// <summary>
	/// Cycles normal → low → veryLow → normal, then has globalManager apply it. The button labels
	/// run one step higher: normal shows "High", low "Normal", veryLow "Low".
	/// </summary>
	public void changeScreenResolution(){
		audioEffects.effectOn (audioEffects.panelChange, 1.0f);


		switch (globalManager.settings.screenResolutionLevel) {
		case "normal":
			PlayerPrefs.SetString("screenResolutionLevel", "low");
			globalManager.settings.screenResolutionLevel = "low";
			break;
		case "low":
			PlayerPrefs.SetString("screenResolutionLevel", "veryLow");
			globalManager.settings.screenResolutionLevel = "veryLow";
			break;
		case "veryLow":
			PlayerPrefs.SetString("screenResolutionLevel", "normal");
			globalManager.settings.screenResolutionLevel = "normal";
			break;
		}

		globalManager.setScreenResolution ();
		updateSettingsPage ();
	}

	public void changeCameraSpeed(){
		// Rounds the slider value to one decimal by formatting and parsing; both calls use the
		// current culture, so they agree. For example, 1.26 becomes "1.3" and then 1.3.
		float newValue = float.Parse(cameraSpeedSliderValue.value.ToString("0.0"));
		cameraSpeedValueText.text = newValue.ToString();

		// The live speed is default × factor; the factor is saved so later scenes can rebuild the
		// speed from it.
		globalManager.cameraRotateSpeed = globalManager.settings.defaultCameraSpeed * newValue;
		globalManager.settings.cameraRotationSpeedFactor = newValue;
		PlayerPrefs.SetFloat("cameraRotationSpeedFactor", newValue);
	}

	/// <summary>
	/// Makes the settings labels and the two menu audio sources match globalManager. It is also
	/// called when the menu is revealed, so saved mute states apply before any sound plays.
	/// </summary>
	private void updateSettingsPage(){
		// The audio objects are activated before their mute flags are set.
		menuAudioEffectsSourse.gameObject.SetActive (true);
		menuMusicSourse.gameObject.SetActive (true);

		if (globalManager.isAudioMusicMute) {
			audioMusicButText.text = "Off";
			audioMusicButImg.color = new Color(audioMusicButImg.color.r,audioMusicButImg.color.g,audioMusicButImg.color.b,0.5f);
			menuMusicSourse.mute = true;
		} else {
			audioMusicButText.text = "On";
			audioMusicButImg.color = new Color(audioMusicButImg.color.r,audioMusicButImg.color.g,audioMusicButImg.color.b,0.8f);
			menuMusicSourse.mute = false;
		}
		
		if (globalManager.isAudioEffectsMute) {
			audioEffectsButText.text = "Off";
			audioEffectsButImg.color = new Color(audioEffectsButImg.color.r,audioEffectsButImg.color.g,audioEffectsButImg.color.b,0.5f);
			menuAudioEffectsSourse.mute = true;
		} else {
			audioEffectsButText.text = "On";
			audioEffectsButImg.color = new Color(audioEffectsButImg.color.r,audioEffectsButImg.color.g,audioEffectsButImg.color.b,0.8f);
			menuAudioEffectsSourse.mute = false;
		}

		switch (globalManager.settings.textureQuailityLevel) {
		case "normal":
			graphicTextureBut.text = "Normal";
			break;
		case "high":
			graphicTextureBut.text = "High";
			break;
		case "low":
			graphicTextureBut.text = "Low";
			break;
		}
		
		if (globalManager.settings.renderFog == "off") {
			graphicFogBut.text = "Off";
		} else {
			graphicFogBut.text = "On";
		}

		if (globalManager.settings.cameraInverted) {
			controlCameraRotateBut.text = "Inverted";
			controlCameraRotateButImg.color = new Color(controlCameraRotateButImg.color.r,controlCameraRotateButImg.color.g,controlCameraRotateButImg.color.b,0.8f);
		} else {
			controlCameraRotateButImg.color = new Color(controlCameraRotateButImg.color.r,controlCameraRotateButImg.color.g,controlCameraRotateButImg.color.b,0.5f);
			controlCameraRotateBut.text = "Not Inverted";
		}
		
		switch (globalManager.settings.screenResolutionLevel) {
		case "normal":
			screenResolutionSettingsButText.text = "High";
			break;
		case "low":
			screenResolutionSettingsButText.text = "Normal";
			break;
		case "veryLow":
			screenResolutionSettingsButText.text = "Low";
			break;
		}

		cameraSpeedValueText.text = globalManager.settings.cameraRotationSpeedFactor.ToString();
		// Setting Slider.value sends the slider's onValueChanged event when the value changes, so
		// a handler attached there also runs.
		cameraSpeedSliderValue.value = globalManager.settings.cameraRotationSpeedFactor;
	}





	//LEADERBOARD PAGE----------------------------------------
	public void leaderboardUpdateGlobal(){
		leaderboardPageUpdate ();
	}

	private void leaderboardPageUpdate(){
		// If gcSender holds scores, row i gets rank i+1 with its name and score and the board is
		// shown; otherwise the authentication-failed panel is shown instead.
		if (gcSender.localLeaderboard != null && gcSender.localLeaderboard.scores.Length > 0) {
			for (int i = 0; i < gcSender.localLeaderboard.scores.Length; i++) {
				// Rows whose Text references are missing are skipped instead of written.
				if (leaderboardLines [i].leaderboardRankText != null
				    && leaderboardLines [i].leaderboardNickText != null
				    && leaderboardLines [i].leaderboardScoreText != null) {
					leaderboardLines [i].leaderboardRankText.text = (i + 1).ToString ();
					leaderboardLines [i].leaderboardNickText.text = gcSender.leaderboarduserProfiles [i].userName;
					leaderboardLines [i].leaderboardScoreText.text = gcSender.localLeaderboard.scores [i].value.ToString ();

				}
			}

			// If the local player's 1-based rank fits on the board, that row (rank - 1) takes the
			// local name. The shown score is raised to the local score only if the local one is
			// higher.
			if(gcSender.localUserScore.rank <= globalManager.maxLeaderboardRank){
				int k = gcSender.localUserScore.rank - 1;
				if (leaderboardLines [k].leaderboardRankText != null
				    && leaderboardLines [k].leaderboardNickText != null
				    && leaderboardLines [k].leaderboardScoreText != null) {
					leaderboardLines [k].leaderboardRankText.text = gcSender.localUserScore.rank.ToString();
					leaderboardLines [k].leaderboardNickText.text = gcSender.localUserName;
					if(int.Parse(leaderboardLines [k].leaderboardScoreText.text) < gcSender.localUserScore.value){
						leaderboardLines [k].leaderboardScoreText.text = gcSender.localUserScore.value.ToString();		
					}
				}
			}

			localUserLedNameText.text = gcSender.localUserName;
			// The local rank and score summary is filled only once totalScore is above zero;
			// otherwise those labels keep their scene text.
			if (globalManager.gameStatistics.totalScore > 0) {
				localUserLedScoreText.text = gcSender.localUserScore.value.ToString ();
				localUserLedRankText.text = gcSender.localUserScore.rank.ToString ();
			} 
			pivotLeaderboardPanel.SetActive(true);
			authFailedPanel.SetActive(false);
		} else {
			pivotLeaderboardPanel.SetActive(false);
			authFailedPanel.SetActive(true);
		}
	}

	/// <summary>
	/// Builds the leaderboard rows. Row 0 is the template line; rows 1 to maxLeaderboardRank-1 are
	/// clones under the same parent, each 85 units below the previous one. Child 0, 1 and 2 of
	/// every line must hold the rank, name and score Text components.
	/// </summary>
	public void createLeaderboard(){
		RectTransform linePanel = defaultLeaderLine.GetComponent<RectTransform> ();
		leaderboardLines [0].leaderboardRankText = linePanel.GetChild (0).GetComponent<Text> ();
		leaderboardLines [0].leaderboardNickText = linePanel.GetChild (1).GetComponent<Text> ();
		leaderboardLines [0].leaderboardScoreText = linePanel.GetChild (2).GetComponent<Text> ();

		Vector2 linePosition = defaultLeaderLine.GetComponent<RectTransform> ().anchoredPosition;
		Vector2 scale = defaultLeaderLine.GetComponent<RectTransform> ().localScale;
		for (int i = 1; i < globalManager.maxLeaderboardRank; i++) {
			GameObject line = Instantiate<GameObject>(defaultLeaderLine);
			line.name = "leaderboardLinePanel" + i.ToString();
			linePanel = line.GetComponent<RectTransform>();
			// The clone is parented explicitly, and its position and scale are reapplied afterward
			// so they match the template.
			linePanel.SetParent(defaultLeaderLine.GetComponent<RectTransform>().parent.GetComponent<RectTransform>());
			linePanel.anchoredPosition = linePosition;
			linePanel.localScale = scale;
			// Row i ends up at the template's y minus 85·i; row 3, for example, sits 255 units
			// lower.
			linePosition = new Vector2(linePosition.x, linePosition.y - 85);
			linePanel.anchoredPosition = linePosition;
			leaderboardLines[i].leaderboardRankText = linePanel.GetChild(0).GetComponent<Text>();
			leaderboardLines[i].leaderboardNickText = linePanel.GetChild(1).GetComponent<Text>();
			leaderboardLines[i].leaderboardScoreText = linePanel.GetChild(2).GetComponent<Text>();
			// Rows 1 and 2 get the second and third colors; rows from 3 on keep the template's own
			// colors.
			switch(i){
			case 1:
				leaderboardLines[i].leaderboardRankText.color = leaderboardLinesColor[1];
				leaderboardLines[i].leaderboardNickText.color = leaderboardLinesColor[1];
				leaderboardLines[i].leaderboardScoreText.color = leaderboardLinesColor[1];
				break;
			case 2:
				leaderboardLines[i].leaderboardRankText.color = leaderboardLinesColor[2];
				leaderboardLines[i].leaderboardNickText.color = leaderboardLinesColor[2];
				leaderboardLines[i].leaderboardScoreText.color = leaderboardLinesColor[2];
				break;
			}
		}
		// Row 0 is tinted only after the loop, so the clones copied from the template keep its
		// original colors.
		leaderboardLines [0].leaderboardRankText.color = leaderboardLinesColor [0];
		leaderboardLines [0].leaderboardNickText.color = leaderboardLinesColor [0];
		leaderboardLines [0].leaderboardScoreText.color = leaderboardLinesColor [0];

		// Sets the content height to 4300 and moves it to the origin so the list starts at the
		// top.
		defaultLeaderLine.GetComponent<RectTransform> ().parent.GetComponent<RectTransform> ().sizeDelta = new Vector2 (defaultLeaderLine.GetComponent<RectTransform> ().parent.GetComponent<RectTransform> ().sizeDelta.x, 4300);
		defaultLeaderLine.GetComponent<RectTransform> ().parent.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, 0);
	}

	/// <summary>
	/// Value type holding one row's three Text references. Writes go through
	/// leaderboardLines[i].field, which changes the array element in place.
	/// </summary>
	public struct leaderboardLinePanel{
		public Text leaderboardRankText;
		public Text leaderboardNickText;
		public Text leaderboardScoreText;
	};
}
