/*
 * Drives the in-game HUD labels for score, target, cheek score, level and countdown, and the
 * level-complete and level-failed modals, through a lazily found static Instance. Numbers are
 * shown with n0 formatting, and in its last ten seconds the countdown switches to a wiggling
 * display that ends tilted. Each modal selects its button for keyboard or gamepad navigation, but
 * a coroutine keeps that button non-interactable for two seconds.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class GameCanvas : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI _currentScore;
    [SerializeField] private TextMeshProUGUI _targetScore;
    [SerializeField] private TextMeshProUGUI _currentLevel;
    [Header("Modals")]
    [FormerlySerializedAs("completeLevelNotif")]
    [SerializeField] private GameObject _completeLevelNotif;
    [FormerlySerializedAs("levelFailedNotif")]
    [SerializeField] private GameObject _levelFailedNotif;
    [SerializeField] private TextMeshProUGUI _countdownText;
    [SerializeField] private TextMeshProUGUI _cheekScore;
    [SerializeField] private GameObject _continueButton;
    [SerializeField] private GameObject _failedButton;

    [SerializeField] private TextFloater _floaterPrefab;

    private static GameCanvas _instance;
    private UISelectableEffects _countdownShaker;

    /// <summary>
    /// True while either end-of-level modal is active in the hierarchy.
    /// </summary>
    public bool ShowingEndOfLevel => _completeLevelNotif.activeInHierarchy || _levelFailedNotif.activeInHierarchy;

    public static GameCanvas Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<GameCanvas>();
            }

            return _instance;
        }
    }

    public void CreateFloater(int value, Vector3 position)
    {
        Debug.Log("Stacktrace floater");
        // Spawns a new floater at the given world position with no rotation and passes it the
        // value to play.
        Instantiate(_floaterPrefab, position, Quaternion.identity).SetupAndPlay(value);
    }
    private void OnEnable()
    {
        // Refreshes the level label each time the canvas is enabled, so level 1234 reads 1,234
        // under an English culture.
        _currentLevel.text = $"{LevelDirector.CurrentLevel:n0}";
        
    }

    public void SetCurrentScore(int score)
    {
        _currentScore.text = $"{score:n0}";
    }
    public void SetCheekScore(int cheekScore)
    {
        _cheekScore.text = $"{cheekScore:n0}";
    }

    public void SetCountdownText(int countdown)
    {
        // For 75 seconds this gives minutes 1, seconds 15 and the text 01:15.
        int minutes = countdown / 60;
        int seconds = countdown % 60;

        if (countdown <= 10)
        {
            // The effect is added to the label's parent once and reused on later ticks, and its
            // wiggle speed rises as time runs out, from 0 at ten seconds to 50 at zero.
            _countdownShaker = _countdownShaker ? _countdownShaker : _countdownText.transform.parent.gameObject.AddComponent<UISelectableEffects>();
            _countdownShaker._wiggleSpeed = (10 - countdown) * 5;
            _countdownShaker._wiggleStrength = 10;
            _countdownShaker._bAlwaysWiggle = true;
        }

        // Relies on the shaker created above in the same call, since zero also meets countdown <=
        // 10; at zero the wiggle stops and the parent rests tilted by -8 degrees.
        if (countdown == 0)
        {
            _countdownShaker._wiggleStrength = 0;
            _countdownShaker.transform.localRotation = Quaternion.Euler(0,0,-8);
        }

        _countdownText.text = $"{minutes:00}:{seconds:00}";
    }

    public void ShowLevelComplete()
    {
        _completeLevelNotif.SetActive(true);
        _continueButton.GetComponent<Button>().interactable = false;
        EventSystem.current.SetSelectedGameObject(_continueButton);
        // WaitForSeconds counts scaled time, so the button comes back after two seconds of game
        // time.
        StartCoroutine(DelayAction(2f, () => _continueButton.GetComponent<Button>().interactable = true));
        
    }

    private IEnumerator DelayAction(float duration, Action action)
    {
        yield return new WaitForSeconds(duration);
        // Runs the action once after the delay and skips a null action.
        action?.Invoke();
    }

    public void ShowLevelFailed()
    {
        _levelFailedNotif.SetActive(true);
        _failedButton.GetComponent<Button>().interactable = false;
        EventSystem.current.SetSelectedGameObject(_failedButton);
        StartCoroutine(DelayAction(2f, () => _failedButton.GetComponent<Button>().interactable = true));
        
    }

    public void SetScoreTarget(int pointsThreshold)
    {
        _targetScore.text = $"{pointsThreshold:n0}";
    }
}
