/*
 * Start is a coroutine that sets the score target, enters play, and counts down a frame at a time
 * before deciding the outcome. Meanwhile Update and TogglePause move the state into and out of
 * Paused. CurrentLevel and runningPointsScore are static, so they survive NextLevel's reload of
 * the scene.
 */
using System;
using System.Collections;
using _Toolkit.Gameplay;
using Rewired;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Runs one level: shows its score target, counts its length down, pauses it, and ends it complete or
/// failed by the score banked at the nest.
/// </summary>
public class LevelDirector : TKGameDirector
{
    /// <summary>
    /// Starts at 1, and NextLevel raises it before reloading.
    /// </summary>
    public static int CurrentLevel = 1;
    public static int runningPointsScore;

    public new static LevelDirector Instance => TKGameDirector.Instance as LevelDirector;

    [SerializeField] private float _levelLength = 60f;
    [SerializeField] private SpawningMolluscs _spawner;
    [SerializeField] private Feed _nest;
    [SerializeField] private BirdPauseMenu _pauseMenuPrefab;

    private Player _input;

    public bool IsPaused => _gameState == EGameState.Paused;
    public bool GameplayEnabled => _gameState == EGameState.Ingame;

    protected override void Awake()
    {
        base.Awake();
        _input = ReInput.players.GetPlayer(0);
    }

    protected override IEnumerator Start()
    {
        // Time dilation is set to 1 so time runs at full rate from the start.
        TimeDilation = 1f;
        var levelData = _spawner.GetCurrentLevelData();
        GameCanvas.Instance.SetScoreTarget(levelData.ScoreRequiredForLevel);
        SetGameState(EGameState.Ingame);

        // Starting at -1 forces the first pass to show the time.
        var shownSeconds = -1;
        for (var timeRemaining = _levelLength; timeRemaining > 0f; timeRemaining -= deltaTime)
        {
            // Rounding up shows 60 with 59.98 left and 1 with 0.3 left, so 0 appears only after
            // the loop ends.
            var seconds = Mathf.CeilToInt(timeRemaining);
            if (seconds != shownSeconds)
            {
                shownSeconds = seconds;
                GameCanvas.Instance.SetCountdownText(seconds);
            }
            yield return null;
        }
        GameCanvas.Instance.SetCountdownText(0);

        // The banked score must reach the target, for example 60 at level 2, with equality
        // counting as complete.
        if (_nest._playerScore >= levelData.ScoreRequiredForLevel)
        {
            SetGameState(EGameState.LevelEnd);
            GameCanvas.Instance.ShowLevelComplete();
            BirdGameAudio.current.LevelComplete();
        }
        else
        {
            SetGameState(EGameState.GameOver);
            // Only a failed level registers the running score, under the user's account name.
            BirdLeaderboard.Instance.RegisterScore(runningPointsScore, CurrentLevel, Environment.UserName);
            GameCanvas.Instance.ShowLevelFailed();
        }
    }

    private void Update()
    {
        // Pause is read only in Ingame, so pressing it while paused or after the level ends opens
        // no second menu.
        if (GameplayEnabled && _input.GetButtonDown("Pause"))
            TogglePause(true);
    }

    /// <summary>
    /// Pausing spawns a fresh menu and sets dilation to 0; unpausing restores whatever state came
    /// before the pause and sets dilation back to 1.
    /// </summary>
    public void TogglePause(bool pause)
    {
        if (pause)
        {
            Instantiate(_pauseMenuPrefab);
            SetGameState(EGameState.Paused);
        }
        else
            SetGameState(_previousGameState);
        TimeDilation = pause ? 0f : 1f;
    }

    public void NextLevel()
    {
        CurrentLevel++;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void ReturnToMenu()
    {
        SceneManager.LoadScene("MainMenu");
    }
}
