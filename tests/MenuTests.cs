using UnityEngine;
using Xunit;

public class MenuTests : Game
{
    [Fact]
    public void StartupLoadsWhatTheLastRunSaved()
    {
        Start();
        Assert.Equal(1, PlayerPrefs.GetInt("cameraInverted"));
        PlayerPrefs.SetInt("coinCount", 700);
        PlayerPrefs.SetInt("gameLevelBestScores0", 420);
        PlayerPrefs.SetInt("jumps", 12);
        PlayerPrefs.SetString("textureQuailityLevel", "low");

        Start();

        Assert.Contains("totalCoin: 700", Show());
        Assert.Contains("bestScore: 420", Show());
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Run("call menuCanvas changePanel 5", "frames 30");
        Assert.Contains("stats/jumps: 12", Show());
    }
}
