/*
 * Tests that drive the example's Unity scene with text commands (send, move, wait, key, set, open,
 * reload) and check panel alphas, saved PlayerPrefs and the state of the scene's singletons. xUnit
 * builds a new instance for each test, so the constructor wipes saved state and reloads the scene
 * first. Small helpers build on Do, which runs commands in order and collects their output.
 * PlayerPrefs, the scores file and the static singletons are shared by all tests, which is why the
 * assembly turns off parallel test runs.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test drives the example's scene with its commands, as a player would.
public class GameTests
{
    /// <summary>
    /// Path prefix of the level table: adding a level number gives its button (Table + "2"), and
    /// adding "1/Star2" gives a star sprite.
    /// </summary>
    const string Table = "MainMenu/Camera/P_Levels/Table/";

    /// <summary>
    /// Prefs and the scores file are cleared before Example.Load, so the scene starts from empty
    /// saved state. The LinuxPlayer platform keeps mobile-only objects hidden unless a test sets
    /// another platform and reloads.
    /// </summary>
    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        Application.platform = RuntimePlatform.LinuxPlayer;
        File.Delete(BratalinAPI.ScoresFile);
        Example.Load();
    }

    /// <summary>
    /// All commands write to one shared writer, so the returned text holds everything they printed.
    /// For example, clicking a locked level prints text containing "disabled".
    /// </summary>
    static string Do(params string[] commands)
    {
        var output = new StringWriter();
        foreach (var command in commands) Example.Run(command, output);
        return output.ToString();
    }

    /// <summary>
    /// Resolves the scene path first and then reads the component from that object.
    /// </summary>
    static T Get<T>(string path) { return Example.Find(path).GetComponent<T>(); }
    /// <summary>
    /// An alpha of 1 means the panel is shown and 0 means it is hidden, as the assertions use it.
    /// </summary>
    static float Alpha(string panel) { return Get<UIPanel>("MainMenu/Camera/" + panel).alpha; }
    static MinuteCounter Clock { get { return MinuteCounter.I; } }
    static P_Levels Levels { get { return P_Levels.I; } }

    /// <summary>
    /// The table is rebuilt from CurrentLevelGui on reload. Unlock(2) enables the buttons for
    /// levels 1 and 2 but not level 3.
    /// </summary>
    static void Unlock(int levels)
    {
        PlayerPrefs.SetInt("CurrentLevelGui", levels);
        Example.Load();
    }

    static void PickUpBoth()
    {
        // Drives the car to each level 1 passenger in turn, (0,0,20) and then (20,0,20), waiting
        // 2.5 s at each so the pickup can finish.
        Do("move Car 0 0 20", "wait 2.5", "move Car 20 0 20", "wait 2.5");
    }

    // Parks level 1's car in its spot with that much time left, all passengers collected.
    static void Park(float timeLeft, string facing = "0 0 1")
    {
        // Setting collectedAll skips the pickups. The timer is set before the car reaches the
        // spot, so stars are judged on timeLeft. The default facing (0 0 1) is the one level 1
        // accepts.
        Do("send " + Table + "1 OnClick");
        crowdController.collectedAll = true;
        Clock.timer = timeLeft;
        Do("move Car 20 0 40 " + facing, "wait 0.04");
    }

    [Fact]
    public void LevelTableOpensSavedLevelsWithTheirStars()
    {
        PlayerPrefs.SetInt("LevelStars1", 2);
        PlayerPrefs.SetInt("LevelStars2", 1);
        PlayerPrefs.SetInt("LevelStars3", 3);
        Unlock(2);
        Assert.True(Get<UIButton>(Table + "2").isEnabled);
        Assert.False(Get<UIButton>(Table + "3").isEnabled);
        Assert.False(Get<UILabel>(Table + "3/Label").enabled);
        // LevelStars1 is 2, so stars 1 and 2 use "Star copy" and star 3 is greyed.
        Assert.Equal(new[] { "Star copy", "Star copy", "StarGreyed" }, new[] { 1, 2, 3 }.Select(i => Get<UISprite>(Table + "1/Star" + i).spriteName));
        Assert.Contains("disabled", Do("send " + Table + "3 OnClick"));
        Assert.Equal(0f, Alpha("P_HUD"));
        // 3 is 2 + 1, the stars of the two unlocked levels; level 3's saved 3 is not counted. 9 is
        // three stars for each of three levels.
        Assert.Equal(3, Levels.AllStars);
        Assert.Equal(9, Levels.AllStarsAvailable);
    }

    [Fact]
    public void ChoosingALevelPlacesItAndStartsTheClock()
    {
        // The car is moved and its health lowered first, so the later checks show that choosing a
        // level puts the car back at the origin and refills the health bar to 1.
        Do("move Car 5 0 5");
        ReferenceManager.I.playerHealth.MPlayerHealth = 40f;
        Do("send " + Table + "1 OnClick", "wait 1.5");
        Assert.Equal((1f, 0f), (Alpha("P_HUD"), Alpha("P_Levels")));
        Assert.Equal("(0, 0, 0)", Example.Find("Car").transform.position.ToString());
        Assert.Equal("(20, 0, 40)", Example.Find("TargetSpot[S]").transform.position.ToString());
        Assert.Equal("(20, 0, 20)", Example.Find("Crowd/Person2").transform.position.ToString());
        Assert.Equal(1f, Get<UISlider>("MainMenu/Camera/P_HUD/HealthBar").value);
        Assert.Equal("Car", CamSmoothFollow.I.target.name);
        // A 60-second start minus the 1.5 s wait gives about 58.5. The label shows whole seconds,
        // "00:58".
        Assert.InRange(Clock.timer, 58.4f, 58.6f);
        Assert.Equal("00:58", Get<UILabel>("MainMenu/Camera/P_HUD/Top/Label").text);
    }

    [Fact]
    public void RunningOutOfTimeLosesOnceAndRestartPlaysAgain()
    {
        Do("send " + Table + "1 OnClick");
        // A 0.05 s timer runs out during the 0.5 s wait. The level is lost, the clock stops and
        // car input is turned off.
        Clock.timer = 0.05f;
        Do("wait 0.5");
        Assert.Equal(1f, Alpha("P_YouLostScreen"));
        Assert.False(Clock.canCount);
        Assert.False(ReferenceManager.I.carControl.readUserInput);
        Do("send MainMenu/Camera/P_HUD Restart", "wait 0.1");
        Assert.Equal((1f, 0f), (Alpha("P_HUD"), Alpha("P_YouLostScreen")));
        Assert.True(Clock.canCount && Clock.timer > 59f);
    }

    [Fact]
    public void PassengersCountAfreshAtEachPickUp()
    {
        Do("send " + Table + "1 OnClick", "move Car 20 0 20", "wait 2.5");
        Assert.False(Example.Find("Crowd/Person2").activeSelf);
        // Restart brings Person2 back and clears collectedAll, so a second full pickup is needed.
        Do("send MainMenu/Camera/P_HUD Restart", "move Car 0 0 20", "wait 2.5");
        Assert.True(Example.Find("Crowd/Person2").activeSelf);
        Assert.False(crowdController.collectedAll);
        Do("move Car 20 0 20", "wait 2.5");
        Assert.True(crowdController.collectedAll);
        Assert.Equal("", Get<UILabel>("Crowd/Person2/Label").text);
    }

    [Fact]
    public void ArrowPointsToEachPassengerThenTheSpot()
    {
        var arrow = Example.Find("Arrow").transform;
        // The arrow sits at (10,0,0). Its first target lies toward negative x, so forward.x is
        // negative.
        Do("move Arrow 10 0 0", "send " + Table + "1 OnClick", "wait 1.1");
        Assert.True(arrow.forward.x < 0);
        Do("move Car 0 0 20", "wait 3.5");
        // From (10,0,0) to Person2 at (20,0,20) is (10,0,20), which normalizes to (0.45,0,0.89).
        Assert.Equal("(0.45, 0, 0.89)", arrow.forward.ToString());
        Do("move Car 20 0 20", "wait 3.5");
        // With both passengers picked up, it points to the spot at (20,0,40): (10,0,40) normalizes
        // to (0.24,0,0.97).
        Assert.Equal("(0.24, 0, 0.97)", arrow.forward.ToString());
        Do("move Arrow 20 0 30 1 0 0", "wait 1");
        // The expected forward is the facing passed in the move command, not (0,0,1) toward the
        // spot from (20,0,30).
        Assert.Equal("(1, 0, 0)", arrow.forward.ToString());
    }

    [Fact]
    public void ParkingAsTheLevelAsksCompletesIt()
    {
        Do("send " + Table + "1 OnClick", "move Car 20 0 40", "wait 0.1");
        // Reaching the spot before the pickups already enables ParkingChecker, but the level does
        // not complete.
        Assert.True(ParkingChecker.I.enabled);
        PickUpBoth();
        Do("move Car 20 0 40 0 0 -1", "wait 0.1");
        // Facing (0,0,-1) in level 1's spot leaves the clock running, so only forward parking
        // counts here.
        Assert.True(Clock.canCount);
        Do("move Car 20 0 40 0 0 1", "wait 0.1");
        Assert.False(Clock.canCount || ParkingChecker.I.enabled || ReferenceManager.I.carControl.readUserInput);
        Assert.Equal(2, PlayerPrefs.GetInt("CurrentLevelGui"));
        Assert.Equal(3, PlayerPrefs.GetInt("LevelStars1"));
        Assert.True(Get<UIButton>(Table + "2").isEnabled);
    }

    [Fact]
    public void StarsComeFromTimeLeftAndNeverDrop()
    {
        // 5 s left gives 1 star, 25 s gives 2 and 45 s gives 3. A later 5-second park keeps 2, so
        // the saved count only rises.
        Park(5f);
        Assert.Equal(1, PlayerPrefs.GetInt("LevelStars1"));
        Park(25f);
        Assert.Equal(2, PlayerPrefs.GetInt("LevelStars1"));
        Park(5f);
        Assert.Equal(2, PlayerPrefs.GetInt("LevelStars1"));
        Park(45f);
        Assert.Equal(3, PlayerPrefs.GetInt("LevelStars1"));
    }

    [Fact]
    public void ReverseParkingNeedsTheCarFacingAgainstTheSpot()
    {
        Unlock(2);
        Do("send " + Table + "2 OnClick");
        crowdController.collectedAll = true;
        // Level 2's spot is at (0,0,60) and accepts only the car facing (0,0,-1).
        Do("move Car 0 0 60 0 0 1", "wait 0.1");
        Assert.True(Clock.canCount);
        Do("move Car 0 0 60 0 0 -1", "wait 0.1");
        Assert.Equal(3, PlayerPrefs.GetInt("CurrentLevelGui"));
    }

    [Fact]
    public void LastLevelCompletesTheGameAndSixLoadsAskForARating()
    {
        Unlock(3);
        Do("send " + Table + "3 OnClick");
        // Choosing the level and then five restarts makes six loads of the level.
        for (int i = 0; i < 5; i++) Do("send MainMenu/Camera/P_HUD Restart");
        crowdController.collectedAll = true;
        Do("move Car 0 0 80 0 0 -1", "wait 0.1");
        Assert.Equal(1f, Alpha("P_GameCompletedScreen"));
        Assert.Equal(0f, Alpha("P_RateUsScreen"));
        Do("wait 1");
        // The rating screen appears one second after the completion screen, and levelsPlayed is
        // reset to 0.
        Assert.Equal(1f, Alpha("P_RateUsScreen"));
        Assert.Equal(0, Levels.levelsPlayed);
    }

    [Fact]
    public void HudCyclesTheCameraShowsHealthAndGoesToTheTable()
    {
        Do("send " + Table + "1 OnClick", "key C");
        // One C press gives height 5 and distance 9. Two more presses return to (3,6), so the
        // views cycle with a period of three.
        Assert.Equal((5f, 9f), (CamSmoothFollow.I.height, CamSmoothFollow.I.distance));
        Do("key C", "key C");
        Assert.Equal((3f, 6f), (CamSmoothFollow.I.height, CamSmoothFollow.I.distance));
        ReferenceManager.I.playerHealth.MPlayerHealth = 75f;
        P_HUD.I.UpdateHealthBar();
        // A health of 75 shows as 0.75 on the bar.
        Assert.Equal(0.75f, P_HUD.I._healthBar.value);
        // The car is given velocity so the next checks show that opening the table stops it and
        // turns off the steering wheel.
        Example.Find("Car").GetComponent<Rigidbody>().velocity = new Vector3(1, 0, 0);
        Do("send MainMenu/Camera/P_HUD Levels");
        Assert.Equal((0f, 1f), (Alpha("P_HUD"), Alpha("P_Levels")));
        Assert.Equal(0f, Example.Find("Car").GetComponent<Rigidbody>().velocity.magnitude);
        Assert.False(P_HUD.I.steeringWheel.enabled);
    }

    [Fact]
    public void VehicleSelectionSwapsCamerasAndPutsTheCarBack()
    {
        Do("send " + Table + "1 OnClick", "move Car 5 0 5 1 0 0");
        Levels.VehicleSelectionMenu();
        Assert.Equal(1f, Alpha("P_VehicleSelection"));
        Assert.False(Example.Find("MainCamera").activeSelf);
        Assert.True(Example.Find("VehicleSelectionCamera").activeSelf);
        Assert.False(ReferenceManager.I.carControl.readUserInput);
        // Opening vehicle selection returns the moved and turned car to the origin facing +z.
        Assert.Equal("(0, 0, 0) (0, 0, 1)", Example.Find("Car").transform.position + " " + Example.Find("Car").transform.forward);
    }

    [Fact]
    public void OptionsApplyAndSaveVolumeAndQualityAndToggleFullScreen()
    {
        const string options = "MainMenu/Camera/P_Options/";
        Do("open MainMenu/Camera/P_Options", "set " + options + "Volume 0");
        // A volume of 0 is labelled "Off". Later, 0.456 shows as the rounded percent "46".
        Assert.Equal(("Off", 0f), (Get<UILabel>(options + "VolumeValue").text, AudioListener.volume));
        Do("set " + options + "Volume 0.456", "set " + options + "Quality 0.6", "reload");
        Assert.Equal(("46", 0.456f), (Get<UILabel>(options + "VolumeValue").text, AudioListener.volume));
        // A quality slider value of 0.6 gives quality level 3, labelled "4". Both values survive
        // the reload, so they are saved.
        Assert.Equal(("4", 3), (Get<UILabel>(options + "QualityValue").text, QualitySettings.GetQualityLevel()));
        Screen.fullScreen = true;
        P_Options.I.ToggleFullscreen();
        // ToggleFullscreen switches between 800x600 windowed and 1920x1080 full screen.
        Assert.Equal((800, 600, false), (Screen.width, Screen.height, Screen.fullScreen));
        P_Options.I.ToggleFullscreen();
        Assert.Equal((1920, 1080, true), (Screen.width, Screen.height, Screen.fullScreen));
        Do("open MainMenu/Camera/P_Options", "send MainMenu/Camera/P_Options Back");
        Assert.Equal((1f, 0f), (Alpha("P_Levels"), Alpha("P_Options")));
    }

    [Fact]
    public void HighScoresShowTheLevelsTopTenOrSayTheyFailed()
    {
        // Writes eleven level 1 rows, P1 to P11 scoring 1 to 11, and one level 2 row. The top ten
        // for level 1 are 11 down to 2, so P1 and Zed are left out.
        File.WriteAllLines(BratalinAPI.ScoresFile, Enumerable.Range(1, 11).Select(i => "1,P" + i + "," + i).Append("2,Zed,99"));
        const string scores = "MainMenu/Camera/P_HighScores/";
        Assert.Equal("1", Get<UIPopupList>(scores + "Levels").value);
        Do("open MainMenu/Camera/P_HighScores", "send MainMenu/Camera/P_HighScores GetScores");
        // Before the wait, the panel shows the loading status and placeholder rows.
        Assert.Equal(("Getting awesome highscores...", "Player ------\n[ffffff]...\n"), (Get<UILabel>(scores + "Status").text, Get<UILabel>(scores + "Players").text));
        Do("wait 0.04");
        Assert.Equal(" Level 1", Get<UILabel>(scores + "Level").text);
        Assert.Equal("------ Score\n[ffffff]" + string.Concat(Enumerable.Range(2, 10).Reverse().Select(i => i + "\n")), Get<UILabel>(scores + "Scores").text);
        Assert.StartsWith("Player ------\n[ffffff]P11\n", Get<UILabel>(scores + "Players").text);
        Do("set " + scores + "Levels 3", "send MainMenu/Camera/P_HighScores GetScores", "wait 0.04");
        // Level 3 has no rows in the file, and fetching it ends in the failure message.
        Assert.StartsWith("We couldn't fetch the highscores", Get<UILabel>(scores + "Status").text);
        Do("send MainMenu/Camera/P_HighScores Back");
        Assert.Equal((1f, 0f), (Alpha("P_Levels"), Alpha("P_HighScores")));
    }

    [Fact]
    public void MobileOnlyObjectsShowOnPhonesAlone()
    {
        Assert.False(Example.Find("MainMenu/Camera/P_HUD/GazPedal").activeSelf);
        // Android plus a reload shows the pedal that LinuxPlayer keeps hidden.
        Application.platform = RuntimePlatform.Android;
        Example.Load();
        Assert.True(Example.Find("MainMenu/Camera/P_HUD/GazPedal").activeSelf);
    }
}
