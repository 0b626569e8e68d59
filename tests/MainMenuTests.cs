/*
 * Boots from the first registered scene and drives the main menu through named UI objects: Submit
 * ends the intro, and the buttons then open play, settings, leaderboard and quit. Settings tests
 * check that slider, toggle and resolution changes stay pending until Apply and can then be read
 * back by a fresh GameSettings. The leaderboard test resets the host and boots again to check that
 * registered runs are read back.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class MainMenuTests : SceneTest
{
    [Fact]
    public void BootReachesTheMainMenuShowingTheVersionWithTheMusicPlaying()
    {
        Boot();

        Assert.Equal("MainMenu", ActiveScene);
        Assert.Equal("version 1.0.0 [e51feaa]", Text("VersionLabel"));
        var music = GameObject.Find("Music").GetComponent<AudioSource>();
        // The playing music's volume must equal the stored music volume.
        Assert.True(music.isPlaying && music.volume == BirdGameAudio.current.MusicVolume);
    }

    [Fact]
    public void SubmitEndsTheIntroPlaysItsTweenAndSelectsTheFirstButton()
    {
        Boot();

        Submit();
        var buttons = GameObject.Find("Buttons").transform;
        // Two frames after Submit the buttons are still low (y below -250); after 40 more they
        // have tweened to near y = 0.
        EngineHost.Step(2);

        Assert.Null(GameObject.Find("Intro"));
        Assert.True(buttons.localPosition.y < -250f);
        EngineHost.Step(40);
        Assert.True(Math.Abs(buttons.localPosition.y) < 5f);
        Assert.Equal("Play", EventSystem.current.currentSelectedGameObject.name);
    }

    [Fact]
    public void PlayResetsTheRunSendsTheEventAndLoadsTheLevel()
    {
        Boot();
        Submit();
        // Non-default values make Play's reset of the run visible.
        LevelDirector.CurrentLevel = 4;
        LevelDirector.runningPointsScore = 90;

        Click("Play");
        EngineHost.Step();

        Assert.Equal(1, LevelDirector.CurrentLevel);
        Assert.Equal(0, LevelDirector.runningPointsScore);
        Assert.Contains("PlayFab event: PlayerStartedGame", EngineHost.Log);
        Assert.Equal("Beach", ActiveScene);
    }

    [Fact]
    public void SettingsApplyOnlyWhatIsPendingAndSaveIt()
    {
        Boot();
        Submit();
        Click("Settings");
        EngineHost.Step();

        Slider("SFXSlider").value = 0.2f;
        // Revert discards the pending 0.2, so Apply leaves the SFX volume at 1.
        Click("Revert");
        Click("Apply");
        Assert.Equal(1f, BirdGameAudio.current.SFXVolume);

        Slider("SFXSlider").value = 0.3f;
        Slider("MusicSlider").value = 0.6f;
        Click("WindowedToggle");
        EventSystem.current.SetSelectedGameObject(GameObject.Find("Resolution"));
        // UIHorizontal on the selected Resolution control steps to the next resolution; nothing is
        // applied yet, so SFX is still 1.
        Press("UIHorizontal");
        Assert.Equal(1f, BirdGameAudio.current.SFXVolume);
        Click("Apply");

        Assert.Equal(0.3f, BirdGameAudio.current.SFXVolume);
        Assert.Equal(0.6f, BirdGameAudio.current.MusicVolume);
        Assert.False(Screen.fullScreen);
        // A new GameSettings loads from the saved store, showing Apply saved SFX, windowed mode
        // and the 2560-wide resolution.
        var fresh = Make<GameSettings>();
        fresh.LoadSettings();
        Assert.Equal(0.3f, fresh.ActiveSettings.SFXVolume);
        Assert.True(fresh.ActiveSettings.WindowedMode);
        Assert.Equal(2560, fresh.ActiveSettings.SelectedResolution.width);
    }

    [Fact]
    public void ResolutionControlStepsThroughTheDisplaysResolutionsBothWays()
    {
        Boot();
        Submit();
        Click("Settings");
        EngineHost.Step();
        EventSystem.current.SetSelectedGameObject(GameObject.Find("Resolution"));

        // Two forward steps go 2560x1440 then 1280x720, and a negative step returns to 2560x1440.
        Press("UIHorizontal");
        Assert.Equal("2560x1440", Text("ResolutionLabel"));
        Press("UIHorizontal");
        Assert.Equal("1280x720", Text("ResolutionLabel"));
        EngineHost.PressNegative("UIHorizontal");
        EngineHost.Step();
        Assert.Equal("2560x1440", Text("ResolutionLabel"));
    }

    [Fact]
    public void LeaderboardShowsTheBestFiveRunsAlsoAfterReadingThemBack()
    {
        Boot();
        Submit();
        Click("Leaderboard");
        Assert.Equal("No Scores Yet", Text("LeaderboardText"));
        Click("Back");

        // Of six runs the 10-point one drops out; the other five are listed by score from highest
        // down, one line each ending in a newline.
        foreach (var (score, level) in new[] { (50, 1), (300, 3), (120, 2), (900, 5), (10, 1), (400, 4) })
            BirdLeaderboard.Instance.RegisterScore(score, level, "Bird");
        Click("Leaderboard");
        const string best = "Bird - 900 (Lv. 5)\nBird - 400 (Lv. 4)\nBird - 300 (Lv. 3)\nBird - 120 (Lv. 2)\nBird - 50 (Lv. 1)\n";
        Assert.Equal(best, Text("LeaderboardText"));

        // Resetting the host and booting again must show the same list.
        EngineHost.Reset();
        Boot();
        Submit();
        Click("Leaderboard");
        Assert.Equal(best, Text("LeaderboardText"));
    }

    [Fact]
    public void QuitEndsTheHost()
    {
        Boot();
        Submit();

        // Quit only sets the host's QuitRequested flag, so the test process keeps running.
        Click("Quit");

        Assert.True(EngineHost.QuitRequested);
    }
}
