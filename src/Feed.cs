/*
 * Drives the baby bird that the player feeds. Each frame, Update measures the squared distance to
 * the player and switches between idle and angry particle effects as the player comes near. When
 * the player is within feeding range and either the feed timer has lapsed or Peck is pressed,
 * Update starts a feed: it shows the carried food's total as a floater, then ClearList banks the
 * scores, empties the food list and releases the player. While _bFeeding is set, Update skips all
 * of this, so a feed cannot restart mid-way. OnEnable starts a coroutine that plays idle chirps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Rewired;

[RequireComponent(typeof(AudioSource))]
public class Feed : MonoBehaviour
{

    public CollectFood foodManager;
    public int _playerScore;
    bool updateScore = false;
    GameCanvas _gameCanvas;

    [Header("Player")]
    [SerializeField]
    private PlayerController _player;
    private Transform _playerTransform;

    /// <summary>
    /// _excitedDistance and _feedingDistance are compared against a squared distance in Update, so
    /// each holds the square of the intended range; a 3 unit radius needs a value of 9.
    /// </summary>
    [SerializeField]
    private float _excitedDistance;
    [SerializeField]
    private float _feedingDistance;
    [SerializeField]
    private Animator _babyBirdAnimator;
    [SerializeField]
    private float _heartScale = 4f;

    [Header("VFX")]
    [SerializeField]
    private ParticleSystem _feedGfx;
    [SerializeField]
    private ParticleSystem[] _angryGfx;
    [SerializeField]
    private ParticleSystem _idleGfx;
    [SerializeField]
    private ParticleSystem _finalFeedGfx;

    [Header("Audio")]
    [SerializeField]
    private AudioClip[] _idleChirpSounds;

    [SerializeField]
    private float _minChirpTimer;
    [SerializeField]
    private float _maxChirpTimer;

    private AudioSource _audioSource;
    private Player _playerInput; // Rewired input

    /// <summary>
    /// The one effect currently shown; SwitchGfx destroys it before storing a replacement, so only
    /// one stays alive.
    /// </summary>
    private ParticleSystem _activeGfx;

    /// <summary>
    /// Time after which Update may try a feed without a Peck press; it starts at zero, so a player
    /// already in range gets a try on the first frame.
    /// </summary>
    private float _feedTimer;

    /// <summary>
    /// Lets Update switch effects only on entering or leaving the excited range, not on every
    /// frame.
    /// </summary>
    private bool _bIsExcited;
    /// <summary>
    /// Set by TryStartFeeding and cleared by ClearList, Cancel or CancelFeeding; while it is set,
    /// Update does nothing past the distance check.
    /// </summary>
    private bool _bFeeding;

    public Animator BabyBird => _babyBirdAnimator;

    /// <summary>
    /// Fills serialized references left empty by searching the scene; _player must end up non-null,
    /// because its transform is read straight away.
    /// </summary>
    private void OnEnable()
    {
        _gameCanvas = GameCanvas.Instance;
        _audioSource = GetComponent<AudioSource>();

        _playerInput = ReInput.players.GetPlayer(0);

        foodManager = foodManager ? foodManager : FindObjectOfType<CollectFood>();
        _player = _player ? _player : FindObjectOfType<PlayerController>();

        _playerTransform = _player.transform;

        StartCoroutine(CoIdleChirp());
        SwitchGfx(_idleGfx);
    }

    /// <summary>
    /// Counts down a random interval between _minChirpTimer and _maxChirpTimer and plays a random
    /// idle chirp each time it runs out. The wait for pause comes after the decrement, so the
    /// countdown halts while paused. Adding the next interval to an overshot value keeps the
    /// average rate: a timer at -0.1 plus a draw of 3 gives the next chirp 2.9 s later. The loop
    /// ends once the component is disabled.
    /// </summary>
    private IEnumerator CoIdleChirp()
    {
        var chirpTimer = Random.Range(_minChirpTimer, _maxChirpTimer);
        while (enabled)
        {
            chirpTimer -= Time.deltaTime;

            while (LevelDirector.Instance && LevelDirector.Instance.IsPaused)
                yield return null;

            if (chirpTimer <= 0)
            {
                chirpTimer += Random.Range(_minChirpTimer, _maxChirpTimer);
                BirdGameAudio.current.PlayRequest(_idleChirpSounds[Random.Range(0, _idleChirpSounds.Length)]);
            }

            yield return null;
        }
    }

    /// <summary>
    /// Spawns the new effect first and returns if nothing was spawned, so the old effect stays
    /// rather than leaving the bird with none.
    /// </summary>
    private void SwitchGfx(ParticleSystem nextSystem)
    {
        var system = nextSystem.TrySpawn(transform);
        if (!system)
            return;
        
        if (_activeGfx)
            Destroy(_activeGfx.gameObject);

        _activeGfx = system;
        _activeGfx.transform.localPosition = Vector3.zero;
    }

    private void KillGfx()
    {
        if (_activeGfx)
            Destroy(_activeGfx.gameObject);
    }

    /// <summary>
    /// Only clears the flag; unlike CancelFeeding, it does not tell the player to stop feeding.
    /// </summary>
    public void Cancel()
    {
        _bFeeding = false;
    }

    // Feeding
    private bool TryStartFeeding()
    {
        var bIsFeeding = _babyBirdAnimator.GetBool("IsFeeding");

        // Every condition must hold at once: gameplay on, player still, animator not already
        // feeding, no feed in progress, and at least one food item carried.
        if (LevelDirector.Instance.GameplayEnabled && !PlayerController.Instance.IsMoving && !bIsFeeding 
            && foodManager && !_bFeeding && foodManager.foodObj.Count > 0)
        {
            _bFeeding = true;

            SwitchGfx(_feedGfx);
            _player.StartFeeding(this);
            _babyBirdAnimator.SetBool("IsExcited", false);
            _babyBirdAnimator.SetBool("IsFeeding", true);
            return true;
        }

        return false;
    }

    private void CancelFeeding()
    {
        _bFeeding = false;
        _player.StopFeeding();
    }

    IEnumerator CoChainAudio(int count)
    {
        for (var i = 0; i < count; ++i)
        {
            BirdGameAudio.current.PlayFeedSound();
            yield return new WaitForSeconds(0.7f);
        }
    }

    /// <summary>
    /// Banks every carried item's scoreValue into _playerScore and
    /// LevelDirector.runningPointsScore, then empties the list and resets feeding state. On an
    /// empty list it returns at once, leaving _bFeeding and the player untouched.
    /// </summary>
    public void ClearList()
    {
        CollectFood food = foodManager.GetComponent<CollectFood>();

        if (food.foodObj.Count == 0)
            return;

        var totalScore = 0;
        foreach (InteractableObject finalFood in food.foodObj)
        {
            totalScore += finalFood.scoreValue;
            _playerScore += finalFood.scoreValue;
            LevelDirector.runningPointsScore += finalFood.scoreValue;
        }
        // One feed sound per whole ten points, 0.7 s apart: 35 points plays three sounds, 9 points
        // plays none.
        StartCoroutine(CoChainAudio(totalScore / 10));

        var submitGfxSource = _finalFeedGfx.TrySpawn(transform);
        if (submitGfxSource)
        {
            var submitGfx = submitGfxSource.transform;
            submitGfx.localPosition = new Vector3(0, 2.5f, 0);
            submitGfx.localScale = Vector3.one * _heartScale;
        }
        food.ClearFood(false);

        _gameCanvas.SetCurrentScore(_playerScore);

        _bFeeding = false;
        // Holds off automatic feeding for half a second after banking.
        _feedTimer = Time.time + 0.5f;
        _player.StopFeeding();
        BirdGameAudio.current.PointsBanked();
    }

    private void Update()
    {
        if (!_playerTransform)
            return;

        var distToPlayer = (_playerTransform.position - transform.position).sqrMagnitude;

        if (!_bFeeding)
        {
            // Handle feeding/pecking input
            if (Time.time > _feedTimer || _playerInput.GetButtonDown("Peck"))
            {
                if (distToPlayer <= _feedingDistance)
                {
                    if (TryStartFeeding())
                    {
                        // Must run before ClearList, which empties the list this sums.
                        ShowFeedingScore();
                        _feedTimer = Time.time + 1;

                        // Runs ClearList on the Feed found in the scene; when that is this one,
                        // its 0.5 s delay replaces the 1 s set just above.
                        FindObjectOfType<Feed>().ClearList();

                        PlayerController.Instance.ResetCheeks();
                    }

                    // Inside feeding range, with the timer lapsed or Peck pressed, the excited
                    // check below is skipped for this frame whether or not a feed started.
                    return;
                }
            }

            // Check for excited/angry
            if (distToPlayer <= _excitedDistance)
            {
                if (!_bIsExcited)
                {
                    // Picks one of the angry effects at random each time the player enters range.
                    SwitchGfx(_angryGfx[(Random.Range(0, _angryGfx.Length))]);
                    _babyBirdAnimator.SetBool("IsExcited", true);
                    _bIsExcited = true;
                }
            }
            else
            {
                if (_bIsExcited)
                {
                    SwitchGfx(_idleGfx);
                    _babyBirdAnimator.SetBool("IsExcited", false);
                    _bIsExcited = false;
                }
            }
        }
    }

    /// <summary>
    /// Shows one floater at the bird with the total score of all carried food.
    /// </summary>
    private void ShowFeedingScore()
    {
        var finalValue = 0;
        foreach (InteractableObject obj in foodManager.foodObj)
        {
            finalValue += obj.scoreValue;
        }
        _gameCanvas.CreateFloater(finalValue, transform.position);
    }
}
