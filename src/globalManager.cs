/*
 * Loads the saved game state from PlayerPrefs into static fields the first time any instance
 * wakes, so every scene reads one shared copy of settings, player progress, statistics and
 * achievements. Awake reads the graphics, camera and audio options and derives the camera rotation
 * speed from the screen aspect ratio. It then restores trick unlocks, level scores, clothing
 * purchases and counters, and on the very first launch applies device-based defaults through
 * firstSetupSetting. setScreenResolution is called last and can be called again later to apply the
 * chosen resolution level and recompute the camera speed from the stored default.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using pkflightdll;

public class globalManager : MonoBehaviour {

    public static bool pirated;

    public static float audioNormalized;

    public static bool isGlobalInit;

    //level count
    const int levelCount = 4;

    /// <summary>
    /// Sized to levelCount; the loop in Awake indexes all four entries through gameLevel, so the
    /// inspector array needs at least that many.
    /// </summary>
    public level[] gameLevelDefault = new level[levelCount];

    //trick count
    const int trickCount = 5;

    //max rank meaning
    public const int maxLeaderboardRank = 50;

    /// <summary>
    /// Base rotation speed chosen from the aspect ratio, multiplied by the user's speed factor and,
    /// for the reduced resolution levels, by 1.25.
    /// </summary>
    public static float cameraRotateSpeed;

    //game started flag
    public static bool gameStarted;

    //first time in the game
    public static bool firstTimeInTheGame;

    //audio
    public static bool isAudioEffectsMute;

    public static bool isAudioMusicMute;

    //status
    public static playerStats localPlayerStats;

    public static statistics gameStatistics;

    public static gameSettings settings;

    public static level[] gameLevel;

    public static levelSelected selectedLevel;

    public cloth[] topClothesDefault;

    public static cloth[] topClothes;

    public cloth[] bottomClothesDefault;

    public static cloth[] bottomClothes;

    public cloth[] footClothesDefault;

    public static cloth[] footClothes;

    public static achievements achievements;

    void Awake() {
        // Statics survive scene loads, so this block runs only once per process even though each
        // scene's instance gets Awake.
        if (isGlobalInit == false) {
            isGlobalInit = true;

            //quality level
            settings.textureQuailityLevel = PlayerPrefs.GetString("textureQuailityLevel", "high");

            // Maps the saved text to a Unity quality index; any other string leaves the current
            // quality level unchanged.
            switch (settings.textureQuailityLevel) {
                case "high":
                    QualitySettings.SetQualityLevel(1);
                    break;
                case "normal":
                    QualitySettings.SetQualityLevel(0);
                    break;
                case "low":
                    QualitySettings.SetQualityLevel(2);
                    break;

            }

            settings.renderFog = PlayerPrefs.GetString("renderFog", "on");

            //camera invert
            if (PlayerPrefs.GetInt("cameraInverted") == 1) {
                settings.cameraInverted = true;
            }

            //screen in game settings
            settings.screenResolutionSizeDefault.width = Screen.width;
            settings.screenResolutionSizeDefault.height = Screen.height;
            // The native size is captured before any SetResolution call, so the reduced levels
            // always scale from the full screen size rather than from an earlier reduced one.
            settings.screenResolutionLevel = PlayerPrefs.GetString("screenResolutionLevel", "normal");

            //audio
            audioNormalized = 4;

            float sizeX = settings.screenResolutionSizeDefault.width;
            float sizeY = settings.screenResolutionSizeDefault.height;

            cameraRotateSpeed = 0.275f;

            settings.cameraRotationSpeedFactor = PlayerPrefs.GetFloat("cameraRotationSpeedFactor", 1);

            // Height over width picks the base speed: 1920x1080 gives 0.5625 and keeps 0.275,
            // 1024x768 gives 0.75 and uses 0.2, and 2340x1080 gives about 0.46 and uses 0.15.
            if (sizeY / sizeX < 0.8f && sizeY / sizeX > 0.7f) {
                cameraRotateSpeed = 0.2f;
            }

            //phone wide aspect
            if (sizeY / sizeX < 0.48f && sizeY / sizeX > 0.44f) {
                cameraRotateSpeed = 0.15f;
            }

            // The unscaled speed is stored so setScreenResolution can reapply the factor from
            // scratch instead of compounding it.
            settings.defaultCameraSpeed = cameraRotateSpeed;

            // For example, factor 1.5 with base 0.2 gives 0.3; setScreenResolution at the end of
            // Awake recomputes this value anyway.
            cameraRotateSpeed *= settings.cameraRotationSpeedFactor;

            if (PlayerPrefs.GetInt("firstTimeInTheGame") == 1) {
                firstTimeInTheGame = true;
            }

            if (PlayerPrefs.GetInt("isAudioEffectsMute") == 1) {
                isAudioEffectsMute = true;
            }

            if (PlayerPrefs.GetInt("isAudioMusicMute") == 1) {
                isAudioMusicMute = true;
            }


            //set price for tricks
            localPlayerStats.heroSkills.trick = new trick[trickCount];

            // Element 0 gets no price here and is unlocked below regardless of saved data;
            // elements 1 to 4 cost 100, 225, 350 and 500.
            localPlayerStats.heroSkills.trick[1].price = 100;

            localPlayerStats.heroSkills.trick[2].price = 225;

            localPlayerStats.heroSkills.trick[3].price = 350;

            localPlayerStats.heroSkills.trick[4].price = 500;

            localPlayerStats.heroSkills.trick[0].unlocked = true;

            // Saved flags can only unlock a trick; a missing key or 0 never locks one again.
            for (byte i = 0; i < trickCount; i++) {
                if (PlayerPrefs.GetInt("trickUnlocked" + i) == 1) {
                    localPlayerStats.heroSkills.trick[i].unlocked = true;
                }
            }

            //jumpPower and flipSpeed
            localPlayerStats.heroSkills.jumpPower = PlayerPrefs.GetInt("jumpPower", 1);
            // Both skill levels default to 1 when nothing is saved.
            localPlayerStats.heroSkills.flipSpeed = PlayerPrefs.GetInt("flipSpeed", 1);

            //coins
            localPlayerStats.coinCount = PlayerPrefs.GetInt("coinCount");

            // Array assignment copies the reference, so the writes below also change the inspector
            // array gameLevelDefault.
            gameLevel = gameLevelDefault;

            // Keys are the prefix plus the index, such as gameLevelBestScores2 for the third
            // level; missing keys read as a score of 0 and a locked level.
            for (byte i = 0; i < levelCount; i++) {
                gameLevel[i].bestScore = PlayerPrefs.GetInt("gameLevelBestScores" + i);

                if (PlayerPrefs.GetInt("gameLevelUnlocked" + i) == 1) {
                    gameLevel[i].unlocked = true;
                }
            }

            //add clothes
            //top
            topClothes = topClothesDefault;
            // Same reference sharing as gameLevel; the purchase loops below run over each array's
            // inspector length.
            bottomClothes = bottomClothesDefault;
            footClothes = footClothesDefault;

            for (byte i = 0; i < topClothes.Length; i++) {
                if (PlayerPrefs.GetInt("topClothesPurchased" + i) == 1) {
                    topClothes[i].purchased = true;
                }
            }

            //botton
            for (byte i = 0; i < bottomClothes.Length; i++) {
                if (PlayerPrefs.GetInt("bottomClothesPurchased" + i) == 1) {
                    bottomClothes[i].purchased = true;
                }
            }

            //foot
            for (byte i = 0; i < footClothes.Length; i++) {
                if (PlayerPrefs.GetInt("footClothesPurchased" + i) == 1) {
                    footClothes[i].purchased = true;
                }
            }

            //selected clothes index
            localPlayerStats.topClothSelectedIndex = PlayerPrefs.GetInt("topClothSelectedIndex", 0);
            localPlayerStats.bottomClothSelectedIndex = PlayerPrefs.GetInt("bottomClothSelectedIndex", 0);
            localPlayerStats.footClothSelectedIndex = PlayerPrefs.GetInt("footClothSelectedIndex", 0);


            //in game at totalScore, jumps, doubleflips, tripleflips and falls
            gameStatistics.totalScore = PlayerPrefs.GetInt("totalScore");
            // Counters without a saved key read as 0, and maximumHeight as 0.0.
            gameStatistics.jumps = PlayerPrefs.GetInt("jumps");
            gameStatistics.doubleFlips = PlayerPrefs.GetInt("doubleFlips");
            gameStatistics.tripleFlips = PlayerPrefs.GetInt("tripleFlips");
            gameStatistics.falls = PlayerPrefs.GetInt("falls");
            gameStatistics.completedMathes = PlayerPrefs.GetInt("completedMathes");
            gameStatistics.totalCoinsReceived = PlayerPrefs.GetInt("totalCoinsReceived");
            gameStatistics.maximumHeight = PlayerPrefs.GetFloat("maximumHeight");
            gameStatistics.timeInTheGame = PlayerPrefs.GetInt("timeInTheGame");


            // Each achievement flag is set only when its ach_ key holds 1; any other value leaves
            // it false.
            if (PlayerPrefs.GetInt("ach_beginner") == 1) {
                achievements.beginner = true;
            }

            if (PlayerPrefs.GetInt("ach_amateur") == 1) {
                achievements.amateur = true;
            }

            if (PlayerPrefs.GetInt("ach_experienced") == 1) {
                achievements.experienced = true;
            }

            if (PlayerPrefs.GetInt("ach_loverOfThrill") == 1) {
                achievements.loverOfThrill = true;
            }

            if (PlayerPrefs.GetInt("ach_madness") == 1) {
                achievements.madness = true;
            }

            if (PlayerPrefs.GetInt("ach_iFallbutIRise") == 1) {
                achievements.iFallbutIRise = true;
            }

            if (PlayerPrefs.GetInt("ach_pocketMoney") == 1) {
                achievements.pocketMoney = true;
            }

            if (PlayerPrefs.GetInt("ach_prosperous") == 1) {
                achievements.prosperous = true;
            }

            if (PlayerPrefs.GetInt("ach_forARainyDay") == 1) {
                achievements.forARainyDay = true;
            }

            if (PlayerPrefs.GetInt("ach_perfection") == 1) {
                achievements.perfection = true;
            }

            if (PlayerPrefs.GetInt("ach_outsideTheLawsOfPhysics") == 1) {
                achievements.outsideTheLawsOfPhysics = true;
            }

            if (PlayerPrefs.GetInt("ach_hereSoHigh") == 1) {
                achievements.hereSoHigh = true;
            }

            // The flag is written before firstSetupSetting runs, so device defaults are applied
            // once per installation, and after the saved values above, so the defaults overwrite
            // them.
            if (PlayerPrefs.GetInt("firstGameSetting") != 1) {

                PlayerPrefs.SetInt("firstGameSetting", 1);
                firstSetupSetting();
            }

            if (Application.genuine == false) {
                pirated = true;
            }
            // Runs after firstSetupSetting, so a first launch starts at the low resolution level
            // it just chose.
            setScreenResolution();
        }
    }

    /// <summary>
    /// Called from Awake on the first launch. It turns camera inversion on, picks the low
    /// resolution level and, on narrow screens, lowers texture quality and turns fog off, saving
    /// each choice to PlayerPrefs. It does not apply the resolution itself.
    /// </summary>
    public void firstSetupSetting(){
        //camera inversion
        PlayerPrefs.SetInt("cameraInverted", 1);
        settings.cameraInverted = true;

        settings.screenResolutionLevel = "low";
        PlayerPrefs.SetString("screenResolutionLevel", "low");


        // Widths of 1300 or more keep the loaded quality and fog. Under 1000, for example 720,
        // gives low with quality index 2, while 1000 to 1299, for example 1080, gives normal with
        // index 0; both narrower bands turn fog off.
        if (settings.screenResolutionSizeDefault.width < 1300) {
            if (settings.screenResolutionSizeDefault.width < 1000) {
                settings.textureQuailityLevel = "low";
                PlayerPrefs.SetString("textureQuailityLevel", "low");
                QualitySettings.SetQualityLevel(2);
            }
            else {
                settings.textureQuailityLevel = "normal";
                PlayerPrefs.SetString("textureQuailityLevel", "normal");
                QualitySettings.SetQualityLevel(0);
            }
            settings.renderFog = "off";
            PlayerPrefs.SetString("renderFog", "off");
        }
    }

    /// <summary>
    /// Applies settings.screenResolutionLevel in full screen and rebuilds cameraRotateSpeed from
    /// defaultCameraSpeed and the factor, so it can be called repeatedly without the multipliers
    /// stacking.
    /// </summary>
    public static void setScreenResolution() {

        //WIDE
        int width = 0;
        
        //HEIGHT
        int height = 0;

        cameraRotateSpeed = settings.defaultCameraSpeed;
        cameraRotateSpeed *= settings.cameraRotationSpeedFactor;

        // An unrecognised level leaves the resolution alone but still resets the speed.
        switch (settings.screenResolutionLevel) {
            case "normal":
                Screen.SetResolution(
                    settings.screenResolutionSizeDefault.width,
                    settings.screenResolutionSizeDefault.height,
                    true);

                break;
            case "low":

                // Both reduced levels scale the native size to 75% with truncation and raise the
                // camera speed by 1.25. For example, 1920x1080 becomes 1440x810, and at factor 1 a
                // speed of 0.275 becomes about 0.344.
                width = (int)(settings.screenResolutionSizeDefault.width * 0.75f);
                height = (int)(settings.screenResolutionSizeDefault.height * 0.75f);

                Screen.SetResolution(width, height, true);

                cameraRotateSpeed *= 1.25f;
                break;
            case "veryLow":

                width = (int)(settings.screenResolutionSizeDefault.width * 0.75f);
                height = (int)(settings.screenResolutionSizeDefault.height * 0.75f);

                Screen.SetResolution(width, height, true);

                cameraRotateSpeed *= 1.25f;
                break;
        }
    }
}
