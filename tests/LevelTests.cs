/*
 * Plays the Beach scene through SceneTest and checks the game rules end to end: three quick pecks
 * pull a low-value shell into the cheeks, standing at the nest banks the carried score, the wave
 * takes carried food and washes shells and obstacles away, and the countdown ends the level in
 * success or failure against its target. The player is moved by setting its transform directly and
 * then stepping. Results are read from UI text, the played-clip count, the host output in Shown
 * and static LevelDirector fields.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class LevelTests : SceneTest
{
    /// <summary>
    /// Both lookups run on every access, so they follow whatever scene is currently loaded.
    /// </summary>
    private static PlayerController Player => PlayerController.Instance;
    private static CollectFood Cheeks => Object.FindObjectOfType<CollectFood>();

    private static InteractableObject Shell(EScoreGroup group) =>
        Object.FindObjectsOfType<InteractableObject>().First(s => s.ScoreValueGroup == group && !s.BeingCollected);

    private static InteractableObject PeckLowShell(int framesBetweenPecks)
    {
        var shell = Shell(EScoreGroup.Low);
        // Places the bird one unit on the -z side of the shell before pecking.
        Player.transform.position = shell.transform.position + new Vector3(0f, 0f, -1f);
        for (var peck = 0; peck < 3; peck++)
        {
            Press("Peck");
            // 10 frames (0.2 s) between pecks is quick enough to start the collection, while 30
            // frames (0.6 s) is not, as PecksTooFarApartStartOver shows.
            EngineHost.Step(framesBetweenPecks);
        }
        return shell;
    }

    private static InteractableObject CollectLowShell()
    {
        var shell = PeckLowShell(10);
        Assert.True(shell.BeingCollected);
        // 200 frames are 4 s, enough for the pull into the cheeks to finish and the shell object
        // to be destroyed.
        EngineHost.Step(200);
        return shell;
    }

    [Fact]
    public void PeckingAShellQuicklyEnoughPullsItIntoTheCheeks()
    {
        StartLevel();
        // A peck with no shell in reach plays the hitEmpty clip.
        Press("Peck");
        Assert.Equal(1, PlayedCount("hitEmpty"));

        var shell = CollectLowShell();

        Assert.Contains("[ScoreLabel] 10", Shown.ToString());
        Assert.Equal(1, PlayedCount("lowPop"));
        Assert.Same(shell, Assert.Single(Cheeks.foodObj));
        Assert.Equal("10", Text("CheekScore"));
        Assert.False(shell);
    }

    [Fact]
    public void PecksTooFarApartStartOver()
    {
        StartLevel();

        var shell = PeckLowShell(30);

        Assert.False(shell.BeingCollected);
    }

    [Fact]
    public void StandingStillAtTheNestBanksTheCarriedScore()
    {
        StartLevel();
        // Starting at 5 and banking 10 must give 15, which shows that banking adds to the running
        // score.
        LevelDirector.runningPointsScore = 5;
        CollectLowShell();

        // Moves the bird to the nest spot used by these tests; two still frames there are enough
        // to bank.
        Player.transform.position = new Vector3(0f, 0f, -7f);
        EngineHost.Step(2);

        Assert.Equal(10, Object.FindObjectOfType<Feed>()._playerScore);
        Assert.Equal(15, LevelDirector.runningPointsScore);
        Assert.Equal("10", Text("CurrentScore"));
        Assert.Equal("0", Text("CheekScore"));
        Assert.Empty(Cheeks.foodObj);
        Assert.Equal(1, PlayedCount("pointsBanked"));
    }

    [Fact]
    public void FeedingWithoutItsEffectsStillBanksTheCarriedScore()
    {
        StartLevel();
        var nest = Object.FindObjectOfType<Feed>();
        // Clears both private effect fields to show that banking does not depend on the feed
        // effects.
        EngineHost.Set(nest, "_feedGfx", null);
        EngineHost.Set(nest, "_finalFeedGfx", null);
        CollectLowShell();

        Player.transform.position = new Vector3(0f, 0f, -7f);
        EngineHost.Step(2);

        Assert.Equal(10, nest._playerScore);
        Assert.Empty(Cheeks.foodObj);
    }

    [Fact]
    public void TheBirdRunsOnTheMoveAxesOnlyWhileTheLevelRuns()
    {
        StartLevel();
        var start = Player.transform.position;

        // Holding the axis at 1 for 10 frames (0.2 s) moves the bird 1 unit in x, compared to two
        // decimal places.
        EngineHost.Hold("MoveHorizontal", 1f);
        EngineHost.Step(10);
        Assert.True(Player.IsMoving);
        Assert.Equal(start.x + 1f, Player.transform.position.x, 2);

        // After the pause, the held axis no longer moves the bird and IsMoving is false.
        Press("Pause");
        var paused = Player.transform.position;
        EngineHost.Step(10);
        Assert.False(Player.IsMoving);
        Assert.Equal(paused.x, Player.transform.position.x);
    }

    [Fact]
    public void TheWaveTakesCarriedFoodAndWashesShellsAway()
    {
        StartLevel();
        CollectLowShell();
        var washed = Object.FindObjectsOfType<InteractableObject>().First(s => !s.BeingCollected);
        // Puts the remaining shell and the bird in the wave's path at z = 6.
        washed.transform.position = new Vector3(-6f, 0f, 6f);
        Player.transform.position = new Vector3(0f, 0f, 6f);

        // 300 frames are 6 s; by then the wave has taken the carried food, shown a -10 label and
        // played pointsLost once, and 250 frames later the washed shell is gone.
        EngineHost.Step(300);

        Assert.Empty(Cheeks.foodObj);
        Assert.Contains("[ScoreLabel] -10", Shown.ToString());
        Assert.Equal(1, PlayedCount("pointsLost"));
        Assert.True(PlayedCount("waveHitPlayer") > 0);
        EngineHost.Step(250);
        Assert.False(washed);
    }

    [Fact]
    public void ObstaclesRideTheWaveRemoveShellsTheyTouchAndGoWithTheNextCycle()
    {
        StartLevel(2);
        var obstacle = Object.FindObjectsOfType<Obstacle>().First();
        var shell = Object.FindObjectsOfType<InteractableObject>().First();

        // In level 2 obstacles are children of the Wave object, so they ride along with it.
        Assert.Equal("Wave", obstacle.transform.parent.name);
        shell.transform.position = obstacle.transform.position;
        // A shell placed on an obstacle is removed within one frame.
        EngineHost.Step();
        Assert.False(shell);
        EngineHost.Step(300);
        Assert.False(obstacle);
        Assert.NotEmpty(Object.FindObjectsOfType<Obstacle>());
    }

    [Fact]
    public void AWaveFillsEveryFreePointItRollsFor()
    {
        StartLevel(2);
        var spawner = Object.FindObjectOfType<SpawningMolluscs>();
        var level = spawner.GetCurrentLevelData();
        // Setting Minimum equal to Maximum makes each roll fixed: 4 low-value shells are spawned,
        // and an obstacle roll of 20 still returns 8 obstacles.
        level.MolluscsPerWave.LowValueMolluscs = new SpawningMolluscs.LevelData.MinMaxRange { Minimum = 4, Maximum = 4 };
        level.Obstacles.ObstaclesPerWave = new SpawningMolluscs.LevelData.MinMaxRange { Minimum = 20, Maximum = 20 };

        spawner.TriggerMolluscSpawn();

        Assert.Equal(4, Object.FindObjectsOfType<InteractableObject>().Count(s => s.ScoreValueGroup == EScoreGroup.Low));
        Assert.Equal(8, spawner.TriggerObstacleSpawn(Object.FindObjectOfType<OceanWave>()).Count);
    }

    [Fact]
    public void ReachingTheTargetCompletesTheLevelAndContinuesToTheNext()
    {
        // A 3 s level: 160 frames (3.2 s) run past its end, and a banked score of 30 is enough for
        // level 1.
        StartLevel(1, 3f);
        Object.FindObjectOfType<Feed>()._playerScore = 30;

        EngineHost.Step(160);
        Assert.Contains("[Countdown] 00:02", Shown.ToString());
        Assert.Equal("00:00", Text("Countdown"));
        Assert.NotNull(GameObject.Find("LevelComplete"));
        Assert.Equal(1, PlayedCount("levelComplete"));

        // 110 frames (2.2 s) pass before Submit continues to level 2, whose target shows as 60.
        EngineHost.Step(110);
        Submit();
        EngineHost.Step();
        Assert.Equal(2, LevelDirector.CurrentLevel);
        Assert.Equal("60", Text("TargetScore"));
        Assert.Equal("2", Text("CurrentLevel"));
    }

    [Fact]
    public void MissingTheTargetFailsTheLevelRecordsTheRunAndReturnsToTheMenu()
    {
        StartLevel(1, 3f);
        // A run score of 70 that misses the target is recorded with level 1 and the OS user name.
        LevelDirector.runningPointsScore = 70;

        EngineHost.Step(160);
        Assert.NotNull(GameObject.Find("LevelFailed"));
        var run = Assert.Single(BirdLeaderboard.Instance.RequestLeaderboard(5));
        Assert.Equal((70, 1, Environment.UserName), (run.MaxScore, run.MaxLevel, run.Username));

        EngineHost.Step(110);
        Click("ToMenu");
        EngineHost.Step();
        Assert.Equal("MainMenu", ActiveScene);
    }

    [Fact]
    public void PauseStopsTheCountdownAndTheChirpsUntilResumed()
    {
        StartLevel();
        // 300 frames (6 s) give the chirps time to play before pausing.
        EngineHost.Step(300);
        var chirps = PlayedCount("chirp");
        Assert.True(chirps > 0);

        Press("Pause");
        Assert.True(LevelDirector.Instance.IsPaused);
        Assert.NotNull(Object.FindObjectOfType<BirdPauseMenu>());
        var countdown = Text("Countdown");
        EngineHost.Step(300);
        // Over 300 paused frames neither the countdown text nor the chirp count changes.
        Assert.Equal(countdown, Text("Countdown"));
        Assert.Equal(chirps, PlayedCount("chirp"));

        Click("Resume");
        EngineHost.Step(60);
        Assert.False(LevelDirector.Instance.IsPaused);
        Assert.Null(Object.FindObjectOfType<BirdPauseMenu>());
        Assert.NotEqual(countdown, Text("Countdown"));
    }

    [Fact]
    public void PauseMenuSlidersSetTheVolumesAtOnceAndSaveThemOnClosing()
    {
        StartLevel();
        Press("Pause");
        EngineHost.Step();

        // Slider changes reach the audio at once and are written to PlayerPrefs when the menu is
        // closed.
        Slider("PauseSFX").value = 0.3f;
        Slider("PauseMusic").value = 0.5f;
        Assert.Equal(0.3f, BirdGameAudio.current.SFXVolume);
        Assert.Equal(0.5f, GameObject.Find("Music").GetComponent<AudioSource>().volume);

        Click("Resume");
        EngineHost.Step();
        // The default of 1 makes a key that was never saved fail the check.
        Assert.Equal(0.3f, PlayerPrefs.GetFloat("settings_sfx_volume", 1f));
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("settings_music_volume", 1f));
        // After closing, the wave's audio source follows the SFX volume of 0.3.
        Assert.Equal(0.3f, GameObject.Find("Wave").GetComponent<AudioSource>().volume);
    }

    [Fact]
    public void QuittingToTheMenuAsksFirst()
    {
        StartLevel();
        Press("Pause");
        EngineHost.Step();

        Click("QuitToMenu");
        // 30 frames let the confirm prompt scale in to about 1 while the scene stays Beach.
        EngineHost.Step(30);
        Assert.Equal("Beach", ActiveScene);
        Assert.InRange(GameObject.Find("ConfirmPrompt").transform.localScale.x, 0.9f, 1.1f);
        // Resume while the prompt is up leaves the pause menu open.
        Click("Resume");
        EngineHost.Step();
        Assert.NotNull(Object.FindObjectOfType<BirdPauseMenu>());
        Click("ConfirmCancel");
        // Cancel hides the prompt at once (scale 0) and makes the pause panel interactive again.
        Assert.Equal(0f, GameObject.Find("ConfirmPrompt").transform.localScale.x);
        Assert.True(GameObject.Find("PausePanel").GetComponent<UnityEngine.UI.CanvasGroup>().interactable);
        Click("QuitToMenu");
        EngineHost.Step(30);

        Click("ConfirmConfirm");
        EngineHost.Step();
        Assert.Equal("MainMenu", ActiveScene);
    }
}
