/*
 * Runs xUnit tests of the game scripts through the example engine. The constructor resets the
 * saved prefs, time scale, platform, rewarded-video flag and static bus flags, then captures
 * console output. Each test loads a scene, types command lines through Engine.Do, and checks
 * object visibility, Text values, saved PlayerPrefs and printed lines. Shown and Text look objects
 * up by exact name in the current scene, and Ads counts interstitial requests in the captured
 * output. Engine state is static and shared by all tests, so they cannot run in parallel.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test loads its scene through the example's engine, types lines as a player would, and
// checks what the player sees or what is saved.
public class GameTests
{
    /// <summary>
    /// Console.SetOut sends all console writes here for one test; Ads and the address checks read
    /// it.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    /// <summary>
    /// xUnit builds a new instance for each test, so this runs before every test; without it, the
    /// prefs file, time scale and static flags would carry over from one test to the next.
    /// </summary>
    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        Application.platform = RuntimePlatform.Android;
        IronSource.rewardedVideoAvailable = false;
        GamePlayScript.isBus2Unlocked = GamePlayScript.isBus6Unlocked = false;
        // Set per test, so each test's captured output starts empty.
        Console.SetOut(output);
    }

    /// <summary>
    /// Load runs Awake and Start. The extra Frame runs one Update and 0.02 s of timers, which may
    /// also load a scene asked for.
    /// </summary>
    static void Open(string scene)
    {
        Engine.Load(scene);
        Engine.Frame();
    }

    /// <summary>
    /// The level is saved before the scene loads. Timer is overwritten after Start but before the
    /// OK click, so a test picks the countdown's start, e.g. Play(1, 65) shows 01:04 after the
    /// click's frame.
    /// </summary>
    static void Play(int level, int timer = 120)
    {
        PlayerPrefs.SetInt("CurrentLevel", level);
        Open("Level" + level);
        GameObject.FindObjectOfType<GamePlayScript>().Timer = timer;
        Type("GamePlayScript.OkButtonClicked");
    }

    /// <summary>
    /// Engine.Do runs at least one frame per line; "wait 0.9" runs round(0.9 / 0.02) = 45 frames.
    /// </summary>
    static void Type(params string[] lines) => Array.ForEach(lines, Engine.Do);

    /// <summary>
    /// Single throws when no object or several objects carry the name, so a misspelt name fails the
    /// test instead of reading false.
    /// </summary>
    static bool Shown(string name) => GameObject.scene.Single(o => o.name == name).activeSelf;

    /// <summary>
    /// The named object must hold exactly one Text component.
    /// </summary>
    static string Text(string name) => GameObject.scene.Single(o => o.name == name).components.OfType<Text>().Single().text;

    static string Scene => Application.levels[Application.loadedLevel];

    /// <summary>
    /// n occurrences split the output into n + 1 pieces, so two requests give 3 - 1 = 2.
    /// </summary>
    int Ads => output.ToString().Split("interstitial").Length - 1;

    [Fact]
    public void MainMenuOpensWithAdsAndThePrivacyNoticeOnTheFirstRunOnly()
    {
        // Starting at 0 lets the later check show that opening the menu sets the time scale back
        // to 1.
        Time.timeScale = 0;
        Open("MainMenu");
        Assert.True(Shown("Terrain1(Clone)") && Shown("privacypolicy") && Time.timeScale == 1);
        Assert.Equal("StartApp: init,IronSource: banner asked for,StartApp: splash asked for", string.Join(",", output.ToString().Split('\n').Take(3)));
        // Nothing is reset between the two Opens, so this one sees what the first saved.
        Open("MainMenu");
        Assert.False(Shown("privacypolicy"));
    }

    [Theory]
    [InlineData("PrivacyClicked", RuntimePlatform.Android, "https://docs.example/sample-studio/privacy-policy")]
    [InlineData("RateUsButtonClicked com.a.b", RuntimePlatform.Android, "market://details?id=com.a.b")]
    [InlineData("RateUsButtonClicked com.a.b", RuntimePlatform.LinuxPlayer, "https://play.google.com/store/apps/details?id=com.a.b")]
    [InlineData("MoreButtonClicked", RuntimePlatform.Android, "https://play.google.com/store/apps/developer?id=Sample+Studio")]
    public void MenuButtonsOpenTheirAddresses(string click, RuntimePlatform platform, string address)
    {
        // The same click under Android and LinuxPlayer expects different addresses, so the choice
        // depends on Application.platform.
        Application.platform = platform;
        Open("MainMenu");
        Type("MainMenueHandler." + click);
        // EndsWith requires the address to be the last line printed after the click's frame.
        Assert.EndsWith("OpenURL: " + address + "\n", output.ToString());
    }

    [Fact]
    public void ExitAsksFirstThenQuits()
    {
        Open("MainMenu");
        Type("key Escape");
        Assert.True(Shown("ExitDialogue") && Ads == 1);
        Type("MainMenueHandler.NoButtonClicked");
        Assert.False(Shown("ExitDialogue"));
        // Exit shows the dialogue again, and Yes sets Application.quit, which ends Main's input
        // loop.
        Type("MainMenueHandler.ExitButtonClicked", "MainMenueHandler.YesButtonClicked");
        Assert.True(Shown("ExitDialogue") && Application.quit);
    }

    [Fact]
    public void BackKeyWorksOnlyOnAndroidAndTheWindowsEditor()
    {
        Application.platform = RuntimePlatform.LinuxPlayer;
        Open("MainMenu");
        Type("key Escape");
        Assert.False(Shown("ExitDialogue"));
        Play(1);
        Type("key Escape");
        Assert.False(Shown("PauseDialogue"));
    }

    [Theory]
    [InlineData("MainMenu", "MainMenueHandler.PlayButtonClicked", "VehicleSelection", 0)]
    [InlineData("VehicleSelection", "VehicleSelectionHandler.BackButtonClicked", "MainMenu", 1)]
    [InlineData("LevelSelection", "LevelSelectionHandler.BackButtonClicked", "VehicleSelection", 1)]
    public void MenuButtonsLoadTheirScenes(string scene, string click, string next, int ads)
    {
        // The click's frame loads the next scene and runs its first frame, so Scene already reads
        // the new name.
        Open(scene);
        Type(click);
        Assert.Equal((next, ads), (Scene, Ads));
    }

    [Fact]
    public void VehicleSelectionOpensOnBusOneWithTheSavedCash()
    {
        PlayerPrefs.SetInt("UserCash", 700);
        Open("VehicleSelection");
        Assert.Equal("700", Text("userCash"));
        // One digit per vehicles1..6; "100000" means only bus one is shown.
        Assert.Equal("100000", string.Concat(Enumerable.Range(1, 6).Select(n => Shown("vehicles" + n) ? 1 : 0)));
        Assert.True(Shown("Select") && Shown("leftButton") && !Shown("rightButton") && !Shown("VideoButton"));
        IronSource.rewardedVideoAvailable = true;
        // Exactly one frame, with the flag set after Open, so the button is checked again on a
        // later frame.
        Type("wait 0.02");
        Assert.True(Shown("VideoButton"));
    }

    [Fact]
    public void BrowsingShowsEachLockedBusWithItsPriceAndHidesTheArrowsAtTheEnds()
    {
        PlayerPrefs.SetInt("Bus3UnLocked", 1);
        Open("VehicleSelection");
        // Five left clicks walk buses 2 to 6. A locked bus shows Lock and its price; the unlocked
        // bus 3 shows Select with an empty price text.
        var seen = Enumerable.Range(2, 5).Select(n =>
        {
            Type("VehicleSelectionHandler.LeftButtonClicked");
            var shown = GameObject.scene.Where(o => o.activeSelf).Select(o => o.name);
            return string.Join(" ", shown.Where(name => name.StartsWith("vehicles") || name == "Lock" || name == "Select")) + Text("buspriceText");
        });
        // Prices follow Engine.Make: a field ending in Price gets its fourth character's digit
        // minus one, times 1000, so '4' gives 3000.
        Assert.Equal("vehicles2 Lock1000Cash,vehicles3 Select,vehicles4 Lock3000Cash,vehicles5 Lock4000Cash,vehicles6 Lock5000Cash", string.Join(",", seen));
        Assert.False(Shown("leftButton"));
        Type(Enumerable.Repeat("VehicleSelectionHandler.RightButtonClicked", 5).ToArray());
        Assert.True(Shown("vehicles1") && !Shown("rightButton") && !Shown("Lock") && Shown("Select"));
    }

    [Fact]
    public void UnlockBuysTheShownBusWithSavedCash()
    {
        Open("VehicleSelection");
        // Cash is saved after Open. Two left clicks reach bus 3, priced 2000, so 2500 leaves 500.
        PlayerPrefs.SetInt("UserCash", 2500);
        Type("VehicleSelectionHandler.LeftButtonClicked", "VehicleSelectionHandler.LeftButtonClicked", "VehicleSelectionHandler.UnlockButtonClicked");
        Assert.Equal((500, 1, "500", ""), (PlayerPrefs.GetInt("UserCash"), PlayerPrefs.GetInt("Bus3UnLocked"), Text("userCash"), Text("buspriceText")));
        // Moving away and back shows bus 3 as selectable now.
        Type("VehicleSelectionHandler.LeftButtonClicked", "VehicleSelectionHandler.RightButtonClicked");
        Assert.True(Shown("Select") && !Shown("Lock"));
    }

    [Fact]
    public void UnlockWithTooLittleCashOrOnBusOneChangesNothing()
    {
        // 999 is one short of bus two's 1000; the first unlock is tried on bus one, the second on
        // bus two.
        PlayerPrefs.SetInt("UserCash", 999);
        Open("VehicleSelection");
        Type("VehicleSelectionHandler.UnlockButtonClicked", "VehicleSelectionHandler.LeftButtonClicked", "VehicleSelectionHandler.UnlockButtonClicked");
        Assert.Equal((999, 0, "999"), (PlayerPrefs.GetInt("UserCash"), PlayerPrefs.GetInt("Bus2UnLocked"), Text("userCash")));
        Assert.True(Shown("Lock"));
    }

    [Fact]
    public void RewardedVideoIsAskedForAndItsButtonAdds500()
    {
        Open("VehicleSelection");
        PlayerPrefs.SetInt("UserCash", 1200);
        Type("VehicleSelectionHandler.showRewardedvideo", "VehicleSelectionHandler.VideoButtonClicked");
        Assert.Contains("rewarded video asked for", output.ToString());
        // 1200 plus 500 gives 1700, both saved and shown.
        Assert.Equal((1700, "1700"), (PlayerPrefs.GetInt("UserCash"), Text("userCash")));
    }

    [Fact]
    public void SelectSavesTheBusNumberAndLoadsLevelSelection()
    {
        Open("VehicleSelection");
        Type("VehicleSelectionHandler.LeftButtonClicked", "VehicleSelectionHandler.SelectButtonClicked");
        Assert.Equal((2, "LevelSelection"), (PlayerPrefs.GetInt("SelectedVehicle"), Scene));
    }

    [Theory]
    [InlineData(3, 3)]
    [InlineData(14, 13)]
    public void LevelSelectionOpensTheFirstTotalLocksLevels(int totalLocks, int open)
    {
        PlayerPrefs.SetInt("totalLocks", totalLocks);
        Time.timeScale = 0;
        Open("LevelSelection");
        // Lock n must be shown for each n above open. The 14 row still opens only 13, the number
        // of locks objects Engine makes.
        Assert.Equal(Enumerable.Range(1, 13).Select(n => n > open), Enumerable.Range(1, 13).Select(n => Shown("locks" + n)));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void LevelButtonShowsLoadingThenAnAdThenTheLevel()
    {
        Open("LevelSelection");
        Type("LevelSelectionHandler.LevelButtonClicked 4", "wait 0.9");
        // Times count the click's frame: 0.92 s gives Loading and no ad, 1.12 s gives the ad while
        // still in LevelSelection, and 2.12 s gives Level4.
        Assert.True(Shown("Loading") && Ads == 0 && PlayerPrefs.GetInt("CurrentLevel") == 4);
        Type("wait 0.2");
        Assert.Equal((1, "LevelSelection"), (Ads, Scene));
        Type("wait 1");
        Assert.Equal("Level4", Scene);
    }

    [Theory]
    [InlineData(4, "Level(Clone)")]
    [InlineData(5, "Terrain1(Clone)")]
    [InlineData(13, "Terrain2(Clone)")]
    public void LevelOpensFrozenBehindTheObjectiveWithItsScenery(int level, string scenery)
    {
        PlayerPrefs.SetInt("CurrentLevel", level);
        // Starting at 1 checks that loading the level resets it to 0; FinalPositionScript accepts
        // parking only at 0.
        FinalPositionScript.current_No_Of_Parking = 1;
        Open("Level" + level);
        // The scenery is a clone made from a Resources placeholder, which is why its name ends in
        // (Clone).
        Assert.True(Shown(scenery) && Shown("ObjectiveDialogue") && !Shown("Buttons1") && !Shown("Buttons4"));
        // Open's frame runs at time scale 0, so the countdown stays at the 120 s Engine gives
        // Timer.
        Assert.Equal((0, 0f, "02:00"), (FinalPositionScript.current_No_Of_Parking, Time.timeScale, Text("TimeText")));
    }

    [Theory]
    [InlineData(1, "1101")]
    [InlineData(2, "0011")]
    [InlineData(3, "0001")]
    public void OkStartsTimeAndShowsTheControlsSetting(int controls, string buttons)
    {
        PlayerPrefs.SetInt("Controls", controls);
        Play(1);
        // One digit per Buttons1..4 for the saved Controls value.
        Assert.Equal(buttons, string.Concat(Enumerable.Range(1, 4).Select(n => Shown("Buttons" + n) ? 1 : 0)));
        Assert.Equal((1f, false, "01:59"), (Time.timeScale, Shown("ObjectiveDialogue"), Text("TimeText")));
    }

    [Fact]
    public void TimerShowsMinutesAndSecondsAndFailsTheLevelAtZero()
    {
        Play(1, 65);
        Assert.Equal("01:04", Text("TimeText"));
        Type("wait 5");
        Assert.Equal("00:59", Text("TimeText"));
        // Counting the click's frame, the level has not failed at 63.92 s and has failed at 64.12
        // s.
        Type("wait 58.9");
        Assert.False(Shown("FailedImg"));
        Type("wait 0.2");
        Assert.True(Shown("FailedImg") && Text("TimeText") == "00:00");
    }

    [Fact]
    public void ParkingCompletesTheLevelOnce()
    {
        // The second Player hit is ignored because current_No_Of_Parking is already 1. With a 2 s
        // timer, the 2.6 s waited afterwards would fail the level if completion left the countdown
        // running.
        Play(1, 2);
        Type("enter FinalPositionScript Player", "enter FinalPositionScript Player");
        Assert.True(Shown("CompleteImag") && !Shown("Buttons1") && GameObject.FindObjectOfType<GamePlayScript>().gamecompsound.isPlaying);
        Assert.Equal((500, 2), (PlayerPrefs.GetInt("UserCash"), PlayerPrefs.GetInt("totalLocks")));
        Type("wait 1.4");
        Assert.False(Shown("PleaseWait"));
        Type("wait 0.2");
        Assert.True(Shown("PleaseWait"));
        Type("wait 1");
        Assert.True(Shown("CompleteDialogue") && !Shown("PleaseWait") && !Shown("FailedImg") && Time.timeScale == 0 && Ads == 1);
    }

    [Theory]
    [InlineData(2, 2, "10000")]
    [InlineData(3, 5, "00000")]
    [InlineData(10, 10, "00001")]
    public void WinningPaysByLevelAndUnlocksTheNextLevelOnlyFromTheHighestAndABusOnEvenLevels(int level, int totalLocks, string buses)
    {
        PlayerPrefs.SetInt("totalLocks", totalLocks);
        Play(level);
        Type("enter FinalPositionScript Player");
        // Pay is 500 per level number. totalLocks grows only when the played level equals it.
        Assert.Equal((500 * level, level == totalLocks ? totalLocks + 1 : totalLocks), (PlayerPrefs.GetInt("UserCash"), PlayerPrefs.GetInt("totalLocks")));
        // Digits are the saved flags for buses 2 to 6: level 2 unlocks bus 2, level 10 unlocks bus
        // 6, and level 3 unlocks none.
        Assert.Equal(buses, string.Concat(Enumerable.Range(2, 5).Select(n => PlayerPrefs.GetInt("Bus" + n + "UnLocked"))));
    }

    [Fact]
    public void CrashingFailsTheLevelOnceAndOnlyForThePlayer()
    {
        Play(1);
        // A hit from an object not tagged Player must not fail the level.
        Type("enter GameFailScript Untagged");
        Assert.False(Shown("FailedImg"));
        Type("enter GameFailScript Player", "enter GameFailScript Player", "wait 0.9");
        Assert.True(Shown("FailedImg") && !Shown("Buttons1") && !Shown("PleaseWait"));
        Type("wait 0.2");
        Assert.True(Shown("PleaseWait"));
        Type("wait 1");
        // One ad after two Player hits shows the failure runs only once.
        Assert.True(Shown("FailedDialogue") && !Shown("FailedImg") && Time.timeScale == 0 && Ads == 1);
    }

    [Fact]
    public void GameOverAdShowsTheGameOverAfterARunning0Point7Seconds()
    {
        Play(1);
        // With the click's frame the game-over image is hidden at 0.62 s and shown at 0.82 s.
        Type("GameFailScript.GameOverAD", "wait 0.6");
        Assert.False(Shown("FailedImg"));
        Type("wait 0.2");
        Assert.True(Shown("FailedImg"));
    }

    [Theory]
    [InlineData("GameFailScript.HomeButtonClicked", "MainMenu", 1)]
    [InlineData("GameFailScript.RestartButtonClicked", "Level2", 0)]
    [InlineData("PauseDialogueHandler.HomeButtonClicked", "MainMenu", 0)]
    [InlineData("PauseDialogueHandler.RestartButtonClicked", "Level2", 0)]
    public void HomeAndRestartLeaveTheLevel(string click, string scene, int ads)
    {
        Play(2);
        // The 3 s wait gives timers time to be pending before leaving. Only the fail screen's home
        // button asks for an ad.
        Type("wait 3", click);
        Assert.Equal((scene, ads), (Scene, Ads));
        Assert.True(scene == "MainMenu" || Shown("ObjectiveDialogue") && Text("TimeText") == "02:00");
    }

    [Fact]
    public void PauseFreezesTheCountdownUntilResumed()
    {
        Play(1);
        // The 5 s wait runs at time scale 0, so the countdown holds at 01:59.
        Type("key Escape", "wait 5");
        Assert.True(Shown("PauseDialogue") && Text("TimeText") == "01:59" && Time.timeScale == 0 && Ads == 1);
        // After resuming, one second at scale 1 moves it to 01:58.
        Type("PauseDialogueHandler.ResumeButtonClicked", "wait 1");
        Assert.True(!Shown("PauseDialogue") && Text("TimeText") == "01:58" && Time.timeScale == 1);
        // Pausing again asks for a second ad.
        Type("PauseDialogueHandler.PauseButtonClicked");
        Assert.True(Shown("PauseDialogue") && Ads == 2);
    }
}
