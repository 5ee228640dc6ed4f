/*
 * The jobs of every scene (../shared/jobs.md, 21 to 26): play time, ambience, screenshots, water,
 * the distortion effects, and the buttons, sticks and notices the levels are made of.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using UnityStandardAssets.Water;
using Xunit;

/// <summary>
/// Each test restarts the program with Start, and most then enter a level with Play. Run feeds host
/// commands, Show prints the scene state that the Contains checks search, and Game.Dispose fails
/// the test if any script error was logged.
/// </summary>
public class EverywhereTests : Level
{
    [Fact]
    public void AMinuteOfPlayAddsOneToTheTimeInTheGame()
    {
        // The count is seeded at 5 so that the test sees a step up rather than a first write.
        PlayerPrefs.SetInt("timeInTheGame", 5);
        Start();
        Run("frames 3590");
        // The count is still 5 after 3590 frames and 6 after 20 more, which pins the end of the
        // minute between frame 3590 and frame 3610.
        Assert.Equal(5, PlayerPrefs.GetInt("timeInTheGame"));
        Run("frames 20");
        Assert.Equal(6, PlayerPrefs.GetInt("timeInTheGame"));
    }

    [Fact]
    public void TheAmbiencePlaysWhileTheMusicIsMutedAndEasesToItsLimit()
    {
        PlayerPrefs.SetInt("isAudioMusicMute", 1);
        Start();
        Play();
        var ambience = Script<AudioSource>("effectsMusic");
        Assert.True(ambience.gameObject.activeSelf);
        // The volume is read after Play, so the check measures only the rise over the next 60
        // frames, expected to be 0.01 to four decimals.
        var volume = ambience.volume;
        Run("frames 60");
        Assert.Equal(volume + 0.01f, ambience.volume, 4);
        Assert.Equal(0.05f * 4, Script<effectsMusic>("effectsMusic").volumeLimit);
        Assert.False(ambience.mute);
    }

    [Fact]
    public void WithMusicOnTheAmbienceIsOffAndMutedEffectsMuteIt()
    {
        // This is the reverse case: the music stays on, so the ambience object is inactive, yet
        // its source is still muted because the effects setting is muted, and Show reports no
        // sound.
        PlayerPrefs.SetInt("isAudioEffectsMute", 1);
        Start();
        Play();
        Assert.False(Host.Find("effectsMusic").activeSelf);
        Assert.True(Script<AudioSource>("effectsMusic").mute);
        Assert.Contains("sound: none", Show());
    }

    [Fact]
    public void EachFPressSavesANumberedScreenshot()
    {
        var folder = Path.Combine(Application.dataPath, "screenCapture");
        // Screenshots left from an earlier run are removed so that numbering starts at 0.
        if (Directory.Exists(folder)) Directory.Delete(folder, true);
        Start(1000, 600);
        Play();
        // Two F presses with frames between them are expected to give exactly two files, named
        // 0.png and 1.png.
        Run("key F", "frames 1", "frames 1", "key F", "frames 1");

        var pictures = Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n).ToArray();
        // The whole data folder is deleted before the assertion, so a failing check does not leave
        // files for the next run.
        Directory.Delete(Application.dataPath, true);
        Assert.Equal(new[] { "0.png", "1.png" }, pictures);
    }

    [Fact]
    public void TheWaterMovesItsWavesWithTheTime()
    {
        Start();
        Play();
        Run("frames 30");
        var water = Script<MeshRenderer>("water").sharedMaterial;
        var offset = water.GetVector("_WaveOffset");
        // Expected wave offset, with % applied after the multiply. If Time.time were 20, then t =
        // 0.063, x = 9·0.063 % 1 = 0.567, and z = 1 − 8·0.063 % 1 = 1 − 0.504 = 0.496.
        float t = Time.time / 20 * 0.063f;
        Assert.Equal((9 * t % 1, 1 - 8 * t % 1), (offset.x, offset.z), new Close());
        // The material and then the renderer are removed, with frames run after each. The script
        // must stay enabled and log no error, because Dispose asserts that the error list is
        // empty.
        Script<MeshRenderer>("water").sharedMaterial = null;
        Run("frames 1");
        Object.Destroy(Script<MeshRenderer>("water"));
        Run("frames 2");
        Assert.True(Script<WaterBasic>("water").enabled);
    }

    [Fact]
    public void TwirlAndVortexHandTheirValuesToTheDistortionEachRender()
    {
        Start();
        Play();
        var twirl = Script<Twirl>("MainCamera");
        // An angle of 90 degrees is expected to reach the material as π/2 radians after one
        // render. The centre-radius vectors are compared as text.
        twirl.angle = 90;
        Run("frames 1");
        Assert.Equal(System.MathF.PI / 2, twirl.material.GetFloat("_Angle"), 4);
        Assert.Equal(new Vector4(0.5f, 0.5f, 0.3f, 0.3f).ToString(), twirl.material.GetVector("_CenterRadius").ToString());
        Assert.Equal(new Vector4(0.5f, 0.5f, 0.4f, 0.4f).ToString(), Script<Vortex>("MainCamera").material.GetVector("_CenterRadius").ToString());
    }

    [Fact]
    public void AGameButtonLocksPressesAndReleases()
    {
        Start();
        Play();
        var pause = Script<gameButton>("pauseButton");
        // When locked, the button ignores raycasts, its animator's disableState is set, and a
        // press is refused.
        pause.setState("locked");
        Assert.Equal((false, true), (pause.GetComponent<Image>().raycastTarget, pause.GetComponent<Animator>().GetBool("disableState")));
        Assert.Contains("takes no touches", Run("down pauseButton"));
        pause.setState("unlocked");
        // Once unlocked, a press switches raycasts off again while the finger is down. The end
        // page stays hidden until the release.
        Run("down pauseButton");
        Assert.False(pause.GetComponent<Image>().raycastTarget);
        Assert.False(Host.Find("endPage").activeSelf);
        pause.blockUnlocked = true;

        // The release opens the end page and clears blockUnlocked, which the test set just before;
        // raycasts stay off.
        Run("up pauseButton");

        Assert.True(Host.Find("endPage").activeSelf);
        Assert.Equal((false, false), (pause.GetComponent<Image>().raycastTarget, pause.blockUnlocked));
    }

    [Fact]
    public void TheStickFollowsTheDragWithinItsRadiusAndRecentres()
    {
        Start(1000, 600);
        Play();
        var stick = Script<joustick>("cameraJoystick");
        var knob = Script<RectTransform>("cameraJoystick/stickArea/stick");
        // On a 1000×600 screen, a drag from (500,300) to (530,340) is an offset of (30,40), length
        // 50. Both the knob and the input are expected to read (30,40).
        Run("dragbegin cameraJoystick 500 300", "drag cameraJoystick 530 340");
        Assert.Equal((new Vector2(30, 40), new Vector2(30, 40)), (knob.anchoredPosition, stick.inputVector));
        // The offset from the drag start is now (80,0), and the knob is expected at (60,0). The
        // input is expected to be (50,−40), the move since the previous drag event (580−530,
        // 300−340).
        Run("drag cameraJoystick 580 300");
        Assert.Equal((new Vector2(60, 0), new Vector2(50, -40)), (knob.anchoredPosition, stick.inputVector));
        Run("dragend cameraJoystick");
        Assert.Equal((Vector2.zero, Vector2.zero, false), (knob.anchoredPosition, stick.inputVector, stick.onDragJoustick));
        // For the move stick, the last offset from the start is (0,100), and the input is expected
        // to be its direction, (0,1).
        Run("dragbegin moveJoystick 500 300", "drag moveJoystick 530 340", "drag moveJoystick 500 400");
        Assert.Equal(new Vector2(0, 1), Script<joustick>("moveJoystick").inputVector);
    }

    [Fact]
    public void AFlipNoticeHidesItselfAfterItsTime()
    {
        Start();
        Play();
        SetFlip();
        TouchThrough();
        Land(1);
        // After the final animation event, the notice still shows at 118 frames and is gone 4
        // frames later.
        Run("anim flipHero(Clone) finalAnimationEnded", "frames 118");
        Assert.Contains("flipNotice/type: Flip", Show());
        Run("frames 4");
        Assert.DoesNotContain("flipNotice", Show());
    }

    /// <summary>
    /// Tuples count as equal when both parts differ by less than 1e-4. GetHashCode returns 0 for
    /// every tuple, so hashing never separates pairs that Equals would match.
    /// </summary>
    class Close : System.Collections.Generic.IEqualityComparer<(float, float)>
    {
        public bool Equals((float, float) a, (float, float) b) => System.Math.Abs(a.Item1 - b.Item1) < 1e-4 && System.Math.Abs(a.Item2 - b.Item2) < 1e-4;
        public int GetHashCode((float, float) v) => 0;
    }
}
