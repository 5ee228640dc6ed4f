/*
 * The levels' jobs (../shared/jobs.md, 13 to 20), played from the menu's play button as the host's
 * commands play them, and the rules they rest on.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

/// <summary>
/// Each test plays level0 through the Level helpers. PlayerPrefs set before Start act as the
/// settings saved by an earlier run.
/// </summary>
public class LevelTests : Level
{
    [Fact]
    public void ALevelStartsWithTheHeroTheClothesAndTheClock()
    {
        // With top cloth 1 saved, both the move hero and the flip hero's ragdoll are expected to
        // wear topMesh1. Fog "off" and texture "low" are expected to turn off RenderSettings.fog
        // and the camera's ColorCorrectionCurves.
        PlayerPrefs.SetInt("topClothSelectedIndex", 1);
        PlayerPrefs.SetString("renderFog", "off");
        PlayerPrefs.SetString("textureQuailityLevel", "low");
        Start();
        Play();

        // After Play's 40 frames, the clock still reads 1:00 and the transition is still up. After
        // 62 more frames the transition is gone and the clock reads 0:59.
        Assert.Contains("timer: 1:00", Show());
        Assert.Equal(new Vector3(0, 2.37f, 0), Hero.position);
        Assert.Equal(("topMesh1", "bodyBigTopSmallBottom"), (Script<SkinnedMeshRenderer>("currentMoveHero/top").sharedMesh.name, Script<SkinnedMeshRenderer>("currentMoveHero/body").sharedMesh.name));
        Assert.Equal("topMesh1", Script<SkinnedMeshRenderer>("flipHero/ragdoll/top").sharedMesh.name);
        Assert.False(RenderSettings.fog);
        Assert.False(Script<ColorCorrectionCurves>("MainCamera").enabled);
        Assert.True(Host.Find("transition").activeSelf);
        Run("frames 62");
        Assert.False(Host.Find("transition").activeSelf);
        Assert.Contains("timer: 0:59", Show());
        // fog turned back on comes back with the next level
        SceneManager.LoadScene("menu");
        Run("call menuCanvas changeFogRender");
        Play();
        Assert.True(RenderSettings.fog);
    }

    [Fact]
    public void FreeModeHidesTheClockTheScoreAndTheReward()
    {
        Start();
        // In free mode, after 120 frames, no clock, score or reward panel is shown. Fog is on,
        // because no fog setting was saved.
        Play("free");
        Run("frames 120");
        Assert.DoesNotContain("timer", Show());
        Assert.DoesNotContain("score", Show());
        Assert.DoesNotContain("rewardPanel", Show());
        Assert.True(RenderSettings.fog);
    }

    [Fact]
    public void TheSticksRunTheHeroAndTurnTheCamera()
    {
        Start();
        Play();
        // Holding the move stick up by 100 for 30 frames is expected to carry the hero toward
        // negative x, into the floor of −3, in the run state with movePosition 1. Releasing it
        // resets movePosition to 0 within one frame.
        Run("dragbegin moveJoystick 500 300", "drag moveJoystick 500 400", "frames 30");
        Assert.Equal((-3, "run", 1), (Mathf.Floor(Hero.position.x), Script<heroMoveController>("currentMoveHero").state, Script<Animator>("currentMoveHero").GetInteger("movePosition")));
        Run("dragend moveJoystick", "frames 1");
        Assert.Equal(0, Script<Animator>("currentMoveHero").GetInteger("movePosition"));

        var camera = Script<cameraController>("MainCamera");
        // A 100-pixel drag in one frame gives _rotY = 100·rotateSpeed.
        Run("dragbegin cameraJoystick 0 0", "drag cameraJoystick 100 0", "frames 1");

        Assert.Equal(100 * camera.rotateSpeed, camera._rotY, 3);
        // The camera orbits at 5 units with a 20-degree pitch, so its horizontal radius is 5·cos
        // 20° ≈ 4.70. With _rotY = 0 it would sit at hero.x + 4.70.
        Assert.Equal(Hero.position.x + 5 * System.MathF.Cos(20 * Mathf.Deg2Rad) * System.MathF.Cos(camera._rotY * Mathf.Deg2Rad), camera.transform.position.x, 2);
        // The hero is moved to z = 4, and one frame later the camera's z is expected to follow on
        // the same circle.
        Run("pose currentMoveHero -3 2.37 4 0 0 0", "frames 1");
        Assert.Equal(4 + 5 * System.MathF.Cos(20 * Mathf.Deg2Rad) * System.MathF.Sin(-camera._rotY * Mathf.Deg2Rad), camera.transform.position.z, 2);
    }

    [Fact]
    public void EightDirectionsFollowTheStick()
    {
        Start();
        Play();
        // Select is lazy, so these drags run only when Assert.Equal enumerates moves. Enumerating
        // twice would replay them. Each try reads movePosition one frame after the drag, then
        // releases the stick and waits 12 frames.
        var moves = new[] { (0, 100), (50, 50), (-50, 50), (100, 0), (-100, 0), (50, -50), (-50, -50), (0, -100) }.Select(d =>
        {
            Run("dragbegin moveJoystick 500 500", $"drag moveJoystick {500 + d.Item1} {500 + d.Item2}", "frames 1");
            var move = Script<Animator>("currentMoveHero").GetInteger("movePosition");
            Run("dragend moveJoystick", "frames 12");
            return move;
        });
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8 }, moves);
    }

    [Fact]
    public void TheCameraClampsItsPitchTurnsAsSetAndIsPulledInFrontOfWalls()
    {
        // With firstGameSetting 1, the same 100-pixel drag gives a negative _rotY, the reverse of
        // TheSticksRunTheHeroAndTurnTheCamera. Vertical drags of ±5000 pixels are expected to
        // clamp the pitch at 75 and −10.
        PlayerPrefs.SetInt("firstGameSetting", 1);
        Start();
        Play();
        var camera = Script<cameraController>("MainCamera");
        Run("dragbegin cameraJoystick 0 0", "drag cameraJoystick 100 5000", "frames 1");
        Assert.Equal((75f, -100 * camera.rotateSpeed), (camera._rotX, camera._rotY));
        Run("drag cameraJoystick 100 -5000", "frames 1");
        Assert.Equal(-10f, camera._rotX);
        // With the hero at (−9, 2.37, 10) and the angles set directly, an open orbit would put the
        // camera near x = −9 + 4.70 = −4.30. The expected x of about −8 means something along that
        // line pulls the camera in.
        Run("dragend cameraJoystick", "pose currentMoveHero -9 2.37 10 0 0 0");
        camera._rotX = 20;
        camera._rotY = 0;
        Run("frames 1");
        Assert.InRange(camera.transform.position.x, -8.1f, -7.9f);
    }

    [Fact]
    public void TheHeroClimbsABlockAndJumpsDownFromAnEdge()
    {
        Start();
        Play();
        // the jump is asked for right after stopping, before the stay has set in: it waits for it
        Run("dragbegin moveJoystick 500 300", "drag moveJoystick 500 400", "frames 60", "dragend moveJoystick", "frames 2");
        Assert.Contains("smallJumpButton/label: Jump", Show());

        // The jump is expected to leave the hero standing on the block at (−5.7, 3.19, 0) after 90
        // frames.
        Touch("smallJumpButton");
        Run("frames 90");

        Assert.Equal((new Vector3(-5.7f, 3.19f, 0), "stay"), (Hero.position, Script<heroMoveController>("currentMoveHero").state));
        // At the block's edge, the flip is offered. Jumping down switches to bottomJump with
        // gravity at −25 until the right foot touches ground, which restores −9.81 and plays the
        // landing clip; 45 frames later the hero is back in stay.
        Run("pose currentMoveHero -19.7 5.87 0 0 0 0", "frames 2");
        Assert.Contains("setFlipButton/label: Flip", Show());
        Touch("smallJumpButton");
        Run("frames 20");
        Assert.Equal(("bottomJump", -25f), (Script<heroMoveController>("currentMoveHero").state, Physics.gravity.y));
        Run("pose currentMoveHero -21 2.4 0 0 90 0", "collide currentMoveHero/footR ground -21 0 0", "frames 1");
        Assert.Equal(("landing", -9.81f, "landing"), (Script<heroMoveController>("currentMoveHero").state, Physics.gravity.y, AudioSource.lastPlayed.lastClip.name));
        Run("frames 45");
        Assert.Equal("stay", Script<heroMoveController>("currentMoveHero").state);
    }

    [Fact]
    public void AnObstaclesHeightChoosesTheJumpAndTheBarOffersOnlyAFlip()
    {
        Start();
        Play();
        // Each try reloads level0, so every jump starts from the scene's fresh state. The state is
        // read one frame after the touch. The array in the assertion below calls the tries left to
        // right.
        string JumpAt(float x, float z)
        {
            SceneManager.LoadScene("level0");
            Run("frames 1", $"pose currentMoveHero {x} 2.37 {z} 0 0 0", "frames 20");
            Touch("smallJumpButton");
            Run("frames 1");
            return Script<heroMoveController>("currentMoveHero").state;
        }
        Assert.Equal(new[] { "lowJump", "highJump", "veryHighJump" }, new[] { JumpAt(-5.5f, 0), JumpAt(-11.5f, 0), JumpAt(-5.5f, 10) });

        // At (−6.5, 2.37, 20), under the bar, only the flip button is offered, and the jump button
        // is not shown.
        SceneManager.LoadScene("level0");
        Run("frames 1", "pose currentMoveHero -6.5 2.37 20 0 0 0", "frames 2");
        Assert.Contains("setFlipButton/label: Flip", Show());
        Assert.DoesNotContain("smallJumpButton", Show());
    }

    [Fact]
    public void SettingAFlipPutsTheFlipHeroAtTheEdgeAndCyclesItsOptions()
    {
        // Tricks 1 and 4 are unlocked first, so the first trick button shows "Trick 1".
        PlayerPrefs.SetInt("trickUnlocked1", 1);
        PlayerPrefs.SetInt("trickUnlocked4", 1);
        Start();
        Play();
        SetFlip();

        // The flip hero is expected 0.2 further along −x than the hero's pose at −19.7, facing yaw
        // 180, with the move hero switched off.
        Assert.Equal(new Vector3(-19.9f, 5.87f, 0), Flipper.transform.position);
        Assert.Equal(180, Flipper.transform.eulerAngles.y, 2);
        Assert.False(Host.Find("currentMoveHero").activeSelf);
        Assert.Contains("trick1Button/label: Trick 1", Show());
        Run("call levelManager swapRotateFlip");
        Assert.Equal(("back", "backFlip", "bigBackFlip"), (Flipper.currentFlipOptions.flipSide, Script<Image>("rotateButton/icon").sprite.name, Script<Image>("bigButton/icon").sprite.name));
        // This Select is lazy too: each swap runs once, when Assert.Equal enumerates. Three swaps
        // are expected to cycle blansh, twist, basicGroup, and two swaps of the second trick give
        // blansh, then none.
        var firstTricks = Enumerable.Range(0, 3).Select(_ => { Run("call levelManager swapFirstTrick"); return Flipper.currentFlipOptions.firstTrick; });
        Assert.Equal(new[] { "blansh", "twist", "basicGroup" }, firstTricks);
        var secondTricks = Enumerable.Range(0, 2).Select(_ => { Run("call levelManager swapTwoTrick"); return Flipper.currentFlipOptions.twoTrick; });
        Assert.Equal(new[] { "blansh", "none" }, secondTricks);
        Assert.Equal("none", Script<Image>("trick2Button/icon").sprite.name);

        Run("call levelManager swapSideFlip", "frames 1");
        Assert.Equal((0f, "sideHands"), (Flipper.currentFlipOptions.startAngle, Script<Image>("sideButton/icon").sprite.name));
        // Swapping the side must not create a second flip hero: exactly one flipHero(Clone) root
        // is expected.
        Assert.Single(PlayerLoop.roots, o => o.name == "flipHero(Clone)");
    }

    [Fact]
    public void TheBarHangsTheFlipHeroAndTogglesTheMoon()
    {
        Start();
        Play();
        Run("pose currentMoveHero -6.5 2.37 20 0 0 0", "frames 2");
        Touch("setFlipButton");
        Run("frames 1");
        // Hanging on the bar puts the flip hero at y = 3.6 − 1.183 = 2.417. The bar's own collider
        // is expected to be switched off.
        Assert.Equal(new Vector3(-7, 3.6f - 1.183f, 20), Flipper.transform.position);
        Assert.True(Flipper.currentFlipOptions.isHorizontalBar);
        Assert.False(Host.Find("horizontalBar").GetComponent<BoxCollider>().enabled);
        var direction = Flipper.currentFlipOptions.rotateDirection;
        // A side swap on the bar is expected to turn moon on and negate the rotation direction's
        // z.
        Run("call levelManager swapSideFlip");
        Assert.Equal((true, "moonOn", -direction.z), (Flipper.currentFlipOptions.isMoon, Script<Image>("sideButton/icon").sprite.name, Flipper.currentFlipOptions.rotateDirection.z));
    }

    [Fact]
    public void ALandingOnTheFeetScoresTheFlipsAndTheMoveHeroComesBack()
    {
        Start();
        Play();
        SetFlip();
        TouchThrough();

        // Two flips landed on the feet are expected to give +61 with a height of 3.6 and combo 1.
        // The jump, double flip and maximum height are saved to PlayerPrefs.
        Land(2);

        Assert.Contains("flipNotice/type: Double Flip", Show());
        Assert.Contains("height: Height 3.6", Show());
        Assert.Contains("points: + 61", Show());
        Assert.Contains("scorePanel/score: 61", Show());
        Assert.Contains("comboPanel/combo: Combo 1", Show());
        Assert.Equal((1, 1, 3.6f), (PlayerPrefs.GetInt("jumps"), PlayerPrefs.GetInt("doubleFlips"), PlayerPrefs.GetFloat("maximumHeight")));
        // After the final animation event, a new move hero appears near the landing x of −22, and
        // the camera's maxOffset is 5.
        Run("anim flipHero(Clone) finalAnimationEnded", "frames 2");
        Assert.True(Host.Find("moveHero(Clone)").activeSelf);
        Assert.Equal(-22, Host.Find("moveHero(Clone)").transform.position.x, 1);
        Assert.Equal(5f, Script<cameraController>("MainCamera").maxOffset);
    }

    [Fact]
    public void AnyOtherLandingFallsCostsFifteenSecondsAndEndsTheCombo()
    {
        Start();
        Play();
        SetFlip();
        TouchThrough();
        Land(1);
        // The first flip lands well. The second starts from the new move hero, and only that
        // landing, at zAngle 90 instead of 180, fails.
        Run("anim flipHero(Clone) finalAnimationEnded", "frames 2");
        Run("pose moveHero(Clone) -19.7 5.87 0 0 0 0", "frames 2");
        Touch("setFlipButton");
        Run("frames 1");
        TouchThrough();

        Land(1, zAngle: 90);

        // A fall shows a 15-second penalty instead of points, drops the combo panel, shows the
        // ragdoll, and saves jumps 2 and falls 1.
        Assert.Contains("flipNotice/type: Fall", Show());
        Assert.Contains("points: - 0:15", Show());
        Assert.DoesNotContain("comboPanel", Show());
        Assert.True(Host.Find("ragdoll").activeSelf);
        Assert.Equal((2, 1), (PlayerPrefs.GetInt("jumps"), PlayerPrefs.GetInt("falls")));
        // After 125 frames the clock reads in the forties, the second move hero exists alongside
        // the first, and the ragdoll is hidden again.
        Run("frames 125");
        Assert.Contains("timer: 0:4", Show());
        Assert.Equal(2, PlayerLoop.roots.Count(o => o.name.StartsWith("moveHero")));
        Assert.False(Host.Find("ragdoll").activeSelf);
    }

    [Fact]
    public void TouchingDownOnTheHandsFalls()
    {
        Start();
        Play();
        SetFlip();
        TouchThrough();
        // Touching the ground with the right hand is expected to fail the flip, or remove the flip
        // hero, and to count one fall.
        Run("pose pelvis -22 1.2 0 0 180 180", "collide handR ground -22 0 0", "frames 1");
        Assert.True(Flipper == null || Flipper.fail);
        Assert.Equal(1, PlayerPrefs.GetInt("falls"));
    }

    [Fact]
    public void TheScoreIsTricksTimesFlipsPlusHeightWithTheCombo()
    {
        PlayerPrefs.SetInt("trickUnlocked1", 1);
        Start();
        Play();
        SetFlip();
        var manager = Script<levelManager>("levelManager");
        // Three flips from a height of 2.5 are expected to give +60. After a second trick is
        // added, one flip from a height of 1 gives +55 with a 20% bonus, for a total of 115, and
        // the triple flip and the 2.5 height are saved.
        manager.notificFlipInfo(3, 2.5f);
        Assert.Contains("points: + 60", Show());
        Run("call levelManager swapTwoTrick");
        manager.notificFlipInfo(1, 1);
        Assert.Contains("points: + 55", Show());
        Assert.Contains("flipNotice/type: Flip", Show());
        Assert.Contains("score: 115", Show());
        Assert.Contains("bonus: + 20%", Show());
        Assert.Equal((1, 2.5f), (PlayerPrefs.GetInt("tripleFlips"), PlayerPrefs.GetFloat("maximumHeight")));
        // With the combo at 0, calculateCombo returns its input unchanged: 10 gives 10.
        manager.combo = 0;
        Assert.Equal(10f, manager.calculateCombo(10));
    }

    [Fact]
    public void AtZeroTheEndPagePaysFivePercentAndSavesTheNewBest()
    {
        Start();
        Play();
        SetFlip();
        TouchThrough();
        Land(2);
        // After 3700 frames the clock has run out. The end page shows 61 against the old best of 0
        // and saves 61 as best and total. The coins are 3, from 61 × 5% = 3.05.
        Run("frames 3700");
        Assert.Contains("endPage/score: 61", Show());
        Assert.Contains("endPage/bestScore: 0", Show());
        Assert.DoesNotContain("gamePage", Show());
        Assert.Equal((61, 61, 3, 1), (PlayerPrefs.GetInt("gameLevelBestScores0"), PlayerPrefs.GetInt("totalScore"), PlayerPrefs.GetInt("coinCount"), PlayerPrefs.GetInt("completedMathes")));

        // The animation events are fired by hand. The tally shows 1 coin after 2 frames and 3
        // after 10 more, and the home button refuses touches while it counts.
        Run("anim endPage checkScore", "anim endPage setCoinAnim", "frames 2");
        Assert.Contains("bestScoreName: New Best Score", Show());
        Assert.Contains("coins: 1", Show());
        Assert.Contains("homeButton takes no touches", Run("down homeButton"));
        Run("frames 10");
        Assert.Contains("coins: 3", Show());

        Touch("homeButton");
        Run("frames 25");
        Assert.Equal("menu", SceneManager.GetActiveScene().name);
        Assert.Contains("bestScore: 61", Show());
    }

    [Fact]
    public void AnEqualScoreIsNoNewBestAndRestartReloadsTheLevel()
    {
        // An earlier best of exactly 61 is not beaten. The end page says "Best Score", the total
        // stays 0, and 3 coins are still paid.
        PlayerPrefs.SetInt("gameLevelBestScores0", 61);
        PlayerPrefs.SetInt("gameLevelBestScores1", 40);
        Start();
        Play();
        SetFlip();
        TouchThrough();
        Land(2);
        Run("frames 3700", "anim endPage checkScore", "frames 30");
        Assert.Contains("bestScoreName: Best Score", Show());
        Assert.Contains("coins: 3", Show());
        Assert.Equal(0, PlayerPrefs.GetInt("totalScore"));
        Touch("restartButton");
        Run("frames 25");
        Assert.Contains("timer: 1:00", Show());
    }

    [Fact]
    public void TheCoinTallyStepsAndEndsOnTheExactTotal()
    {
        Start();
        Play();
        var end = Script<endPage>("endPage");
        // 250 coins are expected to count up by 12 each step (0, 12, 24 … 240) and end on exactly
        // 250 within 44 frames. Distinct folds repeated frames, and ToArray runs the frames at
        // once.
        end.localCoinCount = 250;
        end.gameObject.SetActive(true);
        Run("anim endPage setCoinAnim");
        var shown = Enumerable.Range(0, 44).Select(_ => { Run("frames 1"); return end.coinCountTxt.text; }).Distinct().ToArray();
        Assert.Equal(new[] { "0", "12", "24" }, shown.Take(3));
        Assert.Equal(new[] { "240", "250" }, shown.Skip(shown.Length - 2));
        Assert.Equal(new Vector2(57.3f, 0), end.coinCountImgTransform.anchoredPosition);
    }

    [Fact]
    public void PauseFreezesTheFlipAndResumesItWithItsVelocity()
    {
        Start();
        Play();
        SetFlip();
        Touch("bigButton");
        Run("frames 50");
        Touch("bigButton");
        Run("frames 10");
        // After the crouch and the jump, the flip hero is moving, and its velocity is kept for the
        // check after the pause.
        var velocity = Flipper.rigidbodyTaz.velocity;
        Assert.NotEqual(Vector3.zero, velocity);

        Touch("pauseButton");

        Assert.Contains("endPage/title: Pause", Show());
        Assert.True(Flipper.rigidbodyTaz.isKinematic);
        Assert.False(Flipper.enabled || Flipper.heroAnimator.enabled);
        // The velocity is zeroed while paused, so the velocity after resuming can only come from
        // the value kept at pause.
        Flipper.rigidbodyTaz.velocity = Vector3.zero;
        Run("frames 30", "anim endPage unlockedButtonsWithPause");
        Touch("playButton");
        Run("anim endPage pauseOffEndAnim", "frames 1");
        Assert.Equal((false, velocity, true), (Flipper.rigidbodyTaz.isKinematic, Flipper.rigidbodyTaz.velocity, Flipper.enabled));
        Assert.Contains("gamePage/pauseButton", Show());
        Assert.Equal("Your results", Script<endPage>("endPage").resultTxt.text);
    }

    [Fact]
    public void AFallNoticeOutlastsThePause()
    {
        Start();
        Play();
        SetFlip();
        TouchThrough();
        Land(1, zAngle: 90);
        Touch("pauseButton");
        // A fall noticed before the pause must still show its 15-second penalty after resuming,
        // without the height group.
        Run("frames 1", "anim endPage unlockedButtonsWithPause");
        Touch("playButton");
        Run("anim endPage pauseOffEndAnim");
        Assert.Contains("flipNotice/pointsGroup/points: - 0:15", Show());
        Assert.DoesNotContain("heightGroup", Show());
    }

    [Fact]
    public void TheTutorialAdvancesStepByStepAndAsksAgain()
    {
        Start();
        // The training level is entered, and 225 frames run before the camera drag begins.
        Run("call menuCanvas trainingLevelLoad", "frames 40", "frames 185", "dragbegin cameraJoystick 0 0");
        var lessons = Script<tutorialManager>("tutorialManager");
        // The camera stick is dragged four times, out to (1600,1600), one frame each.
        for (int i = 1; i <= 4; i++) Run($"drag cameraJoystick {400 * i} {400 * i}", "frames 1");
        Run("dragend cameraJoystick", "frames 150");
        Assert.Contains("page3/text: Walk to the block or the edge", Show());
        Run("dragbegin moveJoystick 500 300", "drag moveJoystick 500 400", "frames 60", "dragend moveJoystick", "frames 20");
        Assert.Contains("page4/text: Tap to jump", Show());
        // each climb ends, as its clip would leave the hero, on the block
        foreach (var (before, onTop) in new[] { ("", "-236 -37.73 -3.3"), ("-226 -39.23 -4.8", "-226 -34.43 -3.3"), ("-236 -39.23 1.2", "-236 -35.73 5") })
        {
            // The first climb starts where the walk left the hero. The other two first pose the
            // hero at a block's foot.
            if (before != "") Run($"pose currentMoveHero {before} 0 90 0", "frames 20");
            // The loop waits until the hero's rigidbody stops being kinematic. Then the hero is
            // posed on top, and the tutorial is expected to reach step 15 after the three climbs.
            Touch("smallJumpButton");
            while (Hero.GetComponent<Rigidbody>().isKinematic) Run("frames 1");
            Run($"pose currentMoveHero {onTop} 0 90 0", "frames 5");
        }
        Assert.Equal(15, lessons.tutorialProgress);
        // a jump offered at the foot of a block unlocks the flip button before any edge offers a flip
        Run("pose currentMoveHero -226 -39.23 -4.8 0 90 0", "frames 3");
        Assert.Contains("page5/text: Tap to get ready for a flip", Show());
        Run("pose currentMoveHero -236 -35.73 9.5 0 90 0", "frames 3");
        Touch("setFlipButton");
        // Setting the flip at the edge is expected to bring the tutorial to step 20.
        Run("frames 80");
        Assert.Equal(20, lessons.tutorialProgress);

        Touch("bigButton");
        Run("frames 130");
        // Each big-button touch is expected to advance the tutorial by 3 steps, to 23, 26 and 29.
        // At 23 the flip hero is expected to be disabled.
        Assert.Equal((23, false), (lessons.tutorialProgress, Flipper.enabled));
        Touch("bigButton");
        Run("frames 45");
        Assert.Equal(26, lessons.tutorialProgress);
        Touch("bigButton");
        Run("frames 40");
        Assert.Equal(29, lessons.tutorialProgress);
        Touch("bigButton");
        // The landing is on the tutorial's lower ground at y = −41.6, with a yaw of 90.
        Land(1, x: -236, ground: -41.6f, z: 11, yaw: 90);
        Run("frames 190");

        Assert.Contains("page10/text: Train again?", Show());
        Assert.True(Script<Blur>("MainCamera").enabled);
        // "Yes" reloads the training level with progress reset to 0. "No" then returns to the
        // menu.
        Run("call tutorialManager againTrainingYes", "frames 30");
        Assert.Equal((0, "tutorialLevel"), (Script<tutorialManager>("tutorialManager").tutorialProgress, SceneManager.GetActiveScene().name));
        Run("call tutorialManager againTrainingNo", "frames 120");
        Assert.Equal("menu", SceneManager.GetActiveScene().name);
    }
}
