/*
 * The menu's jobs (../shared/jobs.md, 1 to 12), driven as the host's commands drive them, and the
 * rules they rest on.
 */
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Drives the menu through the base class's helpers, as the assertions use them: Start boots the
/// game, optionally at a given screen size; Run feeds host commands such as "call menuCanvas …" or
/// "frames N"; Show, Script and Host read the resulting interface text, components and objects.
/// PlayerPrefs is the state shared between runs. Values written to it before a Start are the ones
/// that start reads, and writing "firstGameSetting" as 0 makes the next Start apply first-run
/// defaults again. Most checks wait about 30 frames after a panel change, so the slide has finished
/// first.
/// </summary>
public class MenuTests : Game
{
    [Fact]
    public void StartupLoadsWhatTheLastRunSaved()
    {
        // The prefs are written between two starts, so the second start has to load them from
        // storage rather than use first-run defaults.
        Start();
        PlayerPrefs.SetInt("coinCount", 700);
        PlayerPrefs.SetInt("gameLevelBestScores0", 420);
        PlayerPrefs.SetInt("jumps", 12);
        PlayerPrefs.SetInt("trickUnlocked2", 1);
        PlayerPrefs.SetString("textureQuailityLevel", "normal");

        Start();

        Assert.Contains("totalCoin: 700", Show());
        Assert.Contains("bestScore: 420", Show());
        Assert.True(globalManager.localPlayerStats.heroSkills.trick[2].unlocked);
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        // Statistics appear only on panel 5, after its 30-frame slide.
        Run("call menuCanvas changePanel 5", "frames 30");
        Assert.Contains("stats/jumps: 12", Show());
    }

    [Fact]
    public void FirstRunSettingsFollowTheScreenWidth()
    {
        Start(1920, 1080);
        // A first run at 1920 wide picks high textures, fog on, an inverted camera and "low"
        // resolution.
        Assert.Equal((1, "low", "high", "on"), (PlayerPrefs.GetInt("cameraInverted"), PlayerPrefs.GetString("screenResolutionLevel"),
            globalManager.settings.textureQuailityLevel, globalManager.settings.renderFog));
        // "low" resolution scales the screen by three quarters: 1920x1080 becomes 1440x810.
        Assert.Equal((1440, 810), (Screen.width, Screen.height));
        PlayerPrefs.SetInt("firstGameSetting", 0);
        Start(1280, 720);
        Assert.Equal(("normal", 0, "off"), (PlayerPrefs.GetString("textureQuailityLevel"), QualitySettings.GetQualityLevel(), PlayerPrefs.GetString("renderFog")));
        PlayerPrefs.SetInt("firstGameSetting", 0);
        Start(960, 540);
        Assert.Equal(("low", 2), (PlayerPrefs.GetString("textureQuailityLevel"), QualitySettings.GetQualityLevel()));
    }

    [Fact]
    public void CameraSpeedFollowsTheScreenAspect()
    {
        Start(1000, 750);
        // The base speed depends on the aspect ratio and is multiplied by a factor of 1.25. For
        // 1000x750 (1.33) the base is 0.2, for 1000x460 (about 2.17) it is 0.15, and for 1920x1080
        // (1.78) it is 0.275. The comparison is to four decimal places.
        Assert.Equal(0.2f * 1.25f, globalManager.cameraRotateSpeed, 4);
        Start(1000, 460);
        Assert.Equal(0.15f * 1.25f, globalManager.cameraRotateSpeed, 4);
        Start(1920, 1080);
        Assert.Equal(0.275f * 1.25f, globalManager.cameraRotateSpeed, 4);
    }

    [Fact]
    public void IntroFadesTheLogoAndTheFirstVisitOpensTheTutorial()
    {
        Start();
        globalManager.pirated = false;
        SceneManager.LoadScene("menu");
        Run("frames 60");
        // After 60 frames the logo is on screen; 300 frames later the first visit has moved on to
        // the tutorial.
        Assert.Contains("gameLogo: LOGO", Show());

        Run("frames 300");

        Assert.Equal("tutorialLevel", SceneManager.GetActiveScene().name);
        // The first visit stores firstTimeInTheGame as 1 and selects free mode.
        Assert.Equal((1, "free"), (PlayerPrefs.GetInt("firstTimeInTheGame"), globalManager.selectedLevel.mode));
        SceneManager.LoadScene("menu");
        Run("frames 60", "call menuCanvas changePanel 6", "frames 30");
        Assert.Contains("fogButton/label: On", Show());
        // Because firstTimeInTheGame is now 1, the second menu load skips the logo, and settings
        // keep the fog state chosen on the first run.
        Assert.DoesNotContain("gameLogo", Show());
        Assert.True(Social.localUser.authenticated);
    }

    [Fact]
    public void TheLicenceCheckKeepsTheIntroFromRunning()
    {
        Start();
        Run("frames 400");
        Assert.True(globalManager.pirated);
        // With the flag left set, the menu stays loaded after 400 frames and the slow transition
        // image sits fully opaque at alpha 1.
        Assert.Equal(("menu", 1f), (SceneManager.GetActiveScene().name, Script<Image>("slowTransition").color.a));
    }

    [Fact]
    public void APanelSlidesInAndTheOldOneHides()
    {
        Start();
        Run("call menuCanvas changePanel 2", "frames 5");
        // Five frames in, the old panel is still visible while the new one slides and the shop
        // hero is not yet shown.
        Assert.True(Host.Find("playPanel").activeSelf);
        Assert.False(Host.Find("heroShop").activeSelf);

        Run("frames 30");

        Assert.False(Host.Find("playPanel").activeSelf);
        // Once the slide ends, the old panel is hidden and the shop panel rests at y 0. The hero
        // appears wearing the default top, which is marked Selected.
        Assert.Equal(0, Script<RectTransform>("shopPanel").anchoredPosition.y);
        Assert.True(Host.Find("heroShop").activeSelf);
        Assert.Contains("top0/buyButton/label: Selected", Show());
        Run("call menuCanvas changePanel 0", "frames 30");
        Assert.False(Host.Find("heroShop").activeSelf);
        // Leaving for panel 0 hides both the hero and the shop panel.
        Assert.False(Host.Find("shopPanel").activeSelf);
    }

    [Fact]
    public void BuyingALevelTakesItsPriceAndUnlocksIt()
    {
        PlayerPrefs.SetInt("coinCount", 400);
        Start();
        Run("call menuCanvas changeLevel true");
        // Level 1 costs 300, so 400 coins leave 100 after buying.
        Assert.Contains("buyLevelButton/price: 300", Show());
        Assert.True(Script<Button>("buyLevelButton").interactable);

        Run("call menuCanvas unlockLevel", "frames 2");

        // The coin change is shown two frames after the purchase. The total reaches 100 only after
        // the following 30 frames.
        Assert.Contains("changeCoin: - ", Show());
        Run("frames 30");
        Assert.Contains("totalCoin: 100", Show());
        Assert.Contains("levelName: Roofs", Show());
        // The purchase is saved as gameLevelUnlocked1 = 1 alongside the reduced coin count.
        Assert.Equal((100, 1), (PlayerPrefs.GetInt("coinCount"), PlayerPrefs.GetInt("gameLevelUnlocked1")));
    }

    [Fact]
    public void TooFewCoinsBuyNoLevelAndTheArrowsStopAtTheEnds()
    {
        PlayerPrefs.SetInt("coinCount", 100);
        Start();
        // On the first level the left arrow is not shown at all.
        Assert.DoesNotContain("levelLeftButton", Show());
        Run("call menuCanvas changeLevel true");
        Assert.False(Script<Button>("buyLevelButton").interactable);
        // Calling unlockLevel directly, bypassing the disabled button, still spends nothing and
        // leaves level 1 locked.
        Run("call menuCanvas unlockLevel", "frames 30");
        Assert.Contains("totalCoin: 100", Show());
        Assert.False(globalManager.gameLevel[1].unlocked);
        Run("call menuCanvas changeLevel true", "call menuCanvas changeLevel true");
        Assert.Contains("levelLeftButton/label: <", Show());
        // Three steps right reach the end, where the right arrow disappears and the left arrow
        // shows "<".
        Assert.DoesNotContain("levelRightButton", Show());
    }

    [Fact]
    public void PlayingALevelFadesTheMusicAndLoadsItAsynchronously()
    {
        Start();
        var music = Script<AudioSource>("menuMusic");
        Run("call menuCanvas loadGameLevel normal", "frames 27");
        // After 27 frames the scene has not changed yet, the music has faded to volume 0 and the
        // click sound was the last clip played.
        Assert.Equal(("menu", 0f), (SceneManager.GetActiveScene().name, music.volume));
        Assert.Equal("click", AudioSource.lastPlayed.lastClip.name);
        var bar = Script<Image>("loadingBar");

        Run("frames 2");

        // Two frames later the asynchronous load is partway done, with the bar between 0.3 and
        // 0.99.
        Assert.InRange(bar.fillAmount, 0.3f, 0.99f);
        Run("frames 3");
        // Three more frames finish the load, and level0 opens in the requested normal mode.
        Assert.Equal(("level0", "normal"), (SceneManager.GetActiveScene().name, globalManager.selectedLevel.mode));
    }

    [Fact]
    public void TrainingLoadsTheTutorialAndVeryLowResolutionHalvesTheScreen()
    {
        // firstGameSetting = 1 skips first-run defaults, so the saved "veryLow" resolution is
        // kept.
        PlayerPrefs.SetInt("firstGameSetting", 1);
        PlayerPrefs.SetString("screenResolutionLevel", "veryLow");
        Start();
        // In the menu, "veryLow" still gives width 1440, the same as "low". The halving to 960x540
        // appears once the tutorial level has loaded.
        Assert.Equal(1440, Screen.width);
        Run("call menuCanvas trainingLevelLoad", "frames 40");
        Assert.Equal(("tutorialLevel", "free"), (SceneManager.GetActiveScene().name, globalManager.selectedLevel.mode));
        Assert.Equal((960, 540), (Screen.width, Screen.height));
    }

    [Fact]
    public void BuyingSkillsTakesCoinsAndSavesThem()
    {
        PlayerPrefs.SetInt("coinCount", 1000);
        Start();
        // The trick and one jump-power upgrade together cost 150 of the 1000 coins.
        Run("call menuCanvas changePanel 1", "frames 30", "call menuCanvas unlockTrick 1", "call menuCanvas upgradeJumpPower", "frames 30");

        Assert.DoesNotContain("trick1/buyButton", Show());
        Assert.Contains("totalCoin: 850", Show());
        // Once trick 1 is bought its buy button is gone, jump power is saved as 2 and the next
        // upgrade is priced at 100.
        Assert.Contains("jumpPowerButton/price: 100", Show());
        Assert.Equal((1, 2, 850), (PlayerPrefs.GetInt("trickUnlocked1"), PlayerPrefs.GetInt("jumpPower"), PlayerPrefs.GetInt("coinCount")));
    }

    [Fact]
    public void SkillPricesNeedEnoughCoinsAndTheLastCellHidesTheButton()
    {
        PlayerPrefs.SetInt("coinCount", 120);
        PlayerPrefs.SetInt("flipSpeed", 6);
        Start();
        Run("call menuCanvas changePanel 1", "frames 30");
        // With 120 coins, jump power is affordable, while flip speed at step 6 and trick 2 are
        // not.
        Assert.True(Script<Button>("jumpPowerButton").interactable);
        Assert.False(Script<Button>("flipSpeedButton").interactable);
        Assert.False(Script<Button>("trick2/buyButton").interactable);
        Run("call menuCanvas unlockTrick 2", "call menuCanvas upgradeFlipSpeed");
        // Calling the unaffordable purchases directly changes neither the coins nor flipSpeed.
        Assert.Equal((120, 6), (globalManager.localPlayerStats.coinCount, globalManager.localPlayerStats.heroSkills.flipSpeed));

        PlayerPrefs.SetInt("coinCount", 700);
        PlayerPrefs.SetInt("jumpPower", 7);
        Start();
        Assert.False(Host.Find("badge").activeSelf);
        Run("call menuCanvas changePanel 1", "frames 30", "call menuCanvas upgradeFlipSpeed");
        // Jump power 7 and flip speed upgraded from 6 to 7 fill the last cell, so both upgrade
        // buttons are hidden.
        Assert.False(Host.Find("flipSpeedButton").activeSelf);
        Assert.False(Host.Find("jumpPowerButton").activeSelf);
        Assert.Contains("badge/count: 1", Show());
        // Cell 6, filled by the upgrade, takes the same colour as cell 0.
        Assert.Equal(Script<Image>("flipSpeedCell0").color, Script<Image>("flipSpeedCell6").color);
    }

    [Fact]
    public void TheShopTriesOnBuysAndSelectsClothes()
    {
        PlayerPrefs.SetInt("coinCount", 1000);
        Start();
        // Paging right shows the second page of tops, so slot 0 there is top 3 overall, as
        // topClothesPurchased3 confirms.
        Run("call menuCanvas changePanel 2", "frames 30", "call menuCanvas swapShopPageIndexRight 0", "call menuCanvas setClothTopIndex 0");
        Assert.Contains("top0/buyButton/label: 450", Show());
        // Trying on top 3 swaps the top mesh and switches the body to the big-top, small-bottom
        // mesh.
        Assert.Equal(("topMesh3", "bodyBigTopSmallBottom"), (Script<SkinnedMeshRenderer>("heroShop/top").sharedMesh.name, Script<SkinnedMeshRenderer>("heroShop/body").sharedMesh.name));

        Run("call menuCanvas selectShopTopButClick 0");
        // The first click buys the top for 450, leaving 550, and relabels the button "Select". The
        // second click selects it and saves index 3.
        Assert.Contains("top0/buyButton/label: Select", Show());
        Run("call menuCanvas selectShopTopButClick 0");

        Assert.Contains("top0/buyButton/label: Selected", Show());
        Assert.Equal((550, 1, 3), (PlayerPrefs.GetInt("coinCount"), PlayerPrefs.GetInt("topClothesPurchased3"), PlayerPrefs.GetInt("topClothSelectedIndex")));
        Run("dragbegin heroRotateArea 100 100", "drag heroRotateArea 160 100", "dragend heroRotateArea");
        // A 60-pixel drag to the right leaves the hero's yaw at 330 degrees.
        Assert.Equal(330, Host.Find("heroShop").transform.eulerAngles.y, 3);
    }

    [Fact]
    public void ShopPagesHoldThreeAndTheBodyFollowsTopAndBottom()
    {
        PlayerPrefs.SetInt("coinCount", 100);
        Start();
        Run("call menuCanvas changePanel 2", "frames 30");
        Assert.Equal("bodySmallTopSmallBottom", Script<SkinnedMeshRenderer>("heroShop/body").sharedMesh.name);
        // On the first page the left arrow is hidden, and with 100 coins top 1 cannot be bought.
        Assert.False(Host.Find("topPageLeft").activeSelf);
        Assert.False(Script<Button>("top1/buyButton").interactable);
        Run("call menuCanvas swapShopPageIndexRight 0");
        Assert.True(Host.Find("topPageLeft").activeSelf);
        Assert.False(Host.Find("topPageRight").activeSelf);
        // The second page is the last, so the right arrow is hidden and slot 2 is empty.
        Assert.False(Host.Find("top2").activeSelf);
        Run("call menuCanvas setClothBottomIndex 1");
        Assert.Equal("bodySmallTopBigBottom", Script<SkinnedMeshRenderer>("heroShop/body").sharedMesh.name);
        Run("call menuCanvas setClothTopIndex 0");
        // The body mesh follows the size of both garments. Bottom 1 is big, top 3 is big, and
        // returning to bottom 0 gives big top with small bottom.
        Assert.Equal("bodyBigTopBigBottom", Script<SkinnedMeshRenderer>("heroShop/body").sharedMesh.name);
        Run("call menuCanvas setClothBottomIndex 0");
        Assert.Equal("bodyBigTopSmallBottom", Script<SkinnedMeshRenderer>("heroShop/body").sharedMesh.name);
        Run("call menuCanvas selectShopBottomButClick 1");
        // With 100 coins, clicking bottom 1 buys nothing.
        Assert.Equal(0, PlayerPrefs.GetInt("bottomClothesPurchased1"));
    }

    [Fact]
    public void TakingARewardPaysItAndReportsTheAchievement()
    {
        PlayerPrefs.SetInt("jumps", 60);
        Start();
        Run("call menuCanvas showLeaderboard");
        // After sign-in the badge counts two claimable rewards.
        Assert.Contains("badge/count: 2", Show());
        Run("call menuCanvas changePanel 3", "frames 30");
        Assert.Contains("amateur/progress: Max", Show());
        Assert.Contains("experienced/progress: 60/200", Show());
        // At 60 of 200 jumps the experienced reward is not yet claimable, while amateur is
        // complete.
        Assert.False(Script<Button>("experienced/rewardButton").interactable);

        // Index 1 claims the amateur reward.
        Run("call menuCanvas getAchievement 1", "frames 30");

        Assert.Contains("amateur/rewardButton/label: Received", Show());
        Assert.Contains("totalCoin: 150", Show());
        Assert.Contains("badge/count: 1", Show());
        Assert.Equal((1, 150), (PlayerPrefs.GetInt("ach_amateur"), PlayerPrefs.GetInt("totalCoinsReceived")));
        Assert.True(globalManager.achievements.amateur);
        // The claim pays 150 coins, saves ach_amateur and totalCoinsReceived, lowers the badge to
        // 1 and reports the achievement at 100 percent to the platform.
        Assert.Equal(100, PlayGamesPlatform.Instance.achievements["CgkI96L8msYbEAIQAg"]);
    }

    [Fact]
    public void TheBadgeCountsAtMostNine()
    {
        foreach (var key in new[] { "jumps", "doubleFlips", "tripleFlips", "falls", "totalCoinsReceived" }) PlayerPrefs.SetInt(key, 10000);
        PlayerPrefs.SetFloat("maximumHeight", 20);
        Start();
        // With every statistic far past its goals, the badge shows 9 however many rewards are
        // waiting.
        Assert.Contains("badge/count: 9", Show());
        Run("call menuCanvas changePanel 3", "frames 30");
        Assert.Contains("hereSoHigh/progress: Max", Show());
    }

    [Fact]
    public void SigningInReportsTheTotalScoreAndFillsTheLeaderboard()
    {
        PlayerPrefs.SetInt("totalScore", 730);
        Start();
        Run("call menuCanvas changePanel 4", "frames 30");
        // Before sign-in, the leaderboard panel shows the auth-failed label.
        Assert.Contains("authFailed/label", Show());
        var googlePlay = new System.IO.StringWriter();
        // Console output is captured so the platform's sign-in log can be checked.
        System.Console.SetOut(googlePlay);

        Run("call menuCanvas showLeaderboard");
        // Standard output is restored with AutoFlush so later output is not buffered away.
        System.Console.SetOut(new System.IO.StreamWriter(System.Console.OpenStandardOutput()) { AutoFlush = true });

        Assert.Contains("[Google Play] leaderboard", googlePlay.ToString());
        SceneManager.LoadScene("menu");
        Run("frames 1", "call menuCanvas changePanel 4", "frames 30");

        Assert.Contains("leaderboardLinePanel0/name: Player", Show());
        Assert.Contains("leaderboardLinePanel0/score: 730", Show());
        Assert.Contains("localUser/rank: 1", Show());
        Assert.DoesNotContain("authFailed", Show());
        var lines = Host.Find("content").transform;
        Assert.Equal(50, lines.childCount);
        var colours = Enumerable.Range(0, 4).Select(i => lines.GetChild(i).GetChild(0).GetComponent<Text>().color).ToArray();
        // Of 50 lines, the first three take leaderboardLinesColor and the fourth is white. The
        // comparison therefore needs that array to hold exactly three colours.
        Assert.Equal(Script<menuManager>("menuCanvas").leaderboardLinesColor.Append(Color.white), colours);
    }

    [Fact]
    public void StatisticsShowHeightInMetersAndTimeInMinutesOrHours()
    {
        PlayerPrefs.SetFloat("maximumHeight", 7.5f);
        PlayerPrefs.SetInt("timeInTheGame", 130);
        PlayerPrefs.SetInt("completedMathes", 4);
        Start();
        Run("call menuCanvas changePanel 5", "frames 30");
        Assert.Contains("maximumHeight: 7.5 meters", Show());
        Assert.Contains("timeInGame: 2 hours", Show());
        Assert.Contains("completedMatches: 4", Show());
        // Only the in-memory statistic changes here, and reopening panel 5 re-reads it at once,
        // without waiting any frames.
        globalManager.gameStatistics.timeInTheGame = 59;
        Run("call menuCanvas changePanel 5");
        Assert.Contains("timeInGame: 59 minutes", Show());
    }

    [Fact]
    public void SettingsToggleSaveApplyAndRelabel()
    {
        Start();
        Run("call menuCanvas changePanel 6", "frames 30", "call menuCanvas muteMusic", "call menuCanvas changeFogRender", "call menuCanvas changeInvertedCamera");

        Assert.Contains("musicButton/label: Off", Show());
        Assert.Contains("fogButton/label: Off", Show());
        // Each toggle flips its state, relabels its button and saves it. The camera goes from the
        // first-run inverted value 1 to 0.
        Assert.Contains("cameraInvertButton/label: Not Inverted", Show());
        Assert.True(Script<AudioSource>("menuMusic").mute);
        Assert.Equal((1, "off", 0), (PlayerPrefs.GetInt("isAudioMusicMute"), PlayerPrefs.GetString("renderFog"), PlayerPrefs.GetInt("cameraInverted")));
        Run("call menuCanvas muteAudioEffects");
        Assert.True(Script<AudioSource>("menuAudioEffects").mute);

        Run("slide cameraSpeedSlider 1.54");
        // The slider value 1.54 is stored as 1.5, and the speed becomes the 1920-wide base 0.275
        // times 1.5.
        Assert.Contains("cameraSpeedSlider/value: 1.5", Show());
        Assert.Equal((1.5f, 0.275f * 1.5f), (PlayerPrefs.GetFloat("cameraRotationSpeedFactor"), globalManager.cameraRotateSpeed));
        // back at "normal" resolution, and at the next start there, the camera keeps the factor
        Run("call menuCanvas changeScreenResolution", "call menuCanvas changeScreenResolution");
        Assert.Equal(0.275f * 1.5f, globalManager.cameraRotateSpeed);
        Start();
        Assert.Equal(0.275f * 1.5f, globalManager.cameraRotateSpeed);
    }

    [Fact]
    public void MutedEffectsPlayNothing()
    {
        PlayerPrefs.SetInt("isAudioEffectsMute", 1);
        Start();
        Run("call menuCanvas changePanel 1", "call menuCanvas unlockTrick 1");
        // With effects muted, buying a trick plays no sound.
        Assert.Contains("sound: none", Show());
    }

    [Fact]
    public void QualityAndResolutionCycle()
    {
        Start();
        var cycle = Enumerable.Range(0, 3).Select(_ =>
        {
            Run("call menuCanvas changeTextureQuality", "call menuCanvas changeScreenResolution");
            return (globalManager.settings.textureQuailityLevel, QualitySettings.GetQualityLevel(), globalManager.settings.screenResolutionLevel, Screen.width);
        }).ToArray();
        // Texture quality cycles high, normal, low, and back to high. Resolution cycles low,
        // veryLow, normal, and back to low. veryLow keeps the menu at 1440 wide, like low.
        Assert.Equal(new[] { ("normal", 0, "veryLow", 1440), ("low", 2, "normal", 1920), ("high", 1, "low", 1440) }, cycle);
        // After three steps both settings are back at their start, and that is what is saved.
        Assert.Equal(("high", "low"), (PlayerPrefs.GetString("textureQuailityLevel"), PlayerPrefs.GetString("screenResolutionLevel")));
    }

    [Fact]
    public void AFourToThreeScreenMovesTheMenusParts()
    {
        Start(1000, 750);
        // A 1000x750 screen (aspect 1.33) is device type 1, which moves the hero and resizes the
        // menu.
        Assert.Equal(1, deviceOptimizer.deviceType);
        Assert.Equal(new Vector3(-864.12f, -36.4f, 9.74f), Host.Find("heroShop").transform.position);
        Assert.Equal(new Vector2(36.39673f, -504.1f), Script<RectTransform>("skillsButton").anchoredPosition);
        Assert.Equal(new Vector2(1544.2f, 1168.1f), Script<RectTransform>("pivot").sizeDelta);
        Run("call menuCanvas loadGameLevel free", "frames 40");
        // After a free level has loaded, the canvas reference resolution is 2200x1080.
        Assert.Equal(new Vector2(2200, 1080), Script<UnityEngine.UI.CanvasScaler>("canvas").referenceResolution);
    }

    [Fact]
    public void EachAspectBandHasItsLayoutAndOthersKeepTheAuthoredOne()
    {
        Start(1000, 460);
        // An aspect of about 2.17 gives device type 2, a shop label font of 25 and the stats box
        // at (0, -41).
        Assert.Equal((2, 25), (deviceOptimizer.deviceType, Script<Text>("shopButton/label").fontSize));
        Assert.Equal(new Vector2(0, -41), Script<RectTransform>("stats").anchoredPosition);
        Start(1600, 1000);
        // Aspects 1.6 and about 1.52 give types 3 and 4, each with its own skills button height.
        Assert.Equal((3, -453.5183f), (deviceOptimizer.deviceType, Script<RectTransform>("skillsButton").anchoredPosition.y));
        Start(1000, 660);
        Assert.Equal((4, -470.3994f), (deviceOptimizer.deviceType, Script<RectTransform>("skillsButton").anchoredPosition.y));
        Start(1920, 1080);
        // A 1920x1080 screen is type 0 and keeps the authored layout, with the hero at the origin.
        Assert.Equal((0, Vector3.zero), (deviceOptimizer.deviceType, Host.Find("heroShop").transform.position));
    }
}
