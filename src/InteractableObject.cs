/*
 * Represents a collectible mollusc that must be pecked a set number of times in quick succession
 * before the player can pull it. Each YouJustGotPeckedBro call adds one peck and pushes back a 0.5
 * s reset deadline that Update enforces. Reaching _pecksRequired shows the score, starts the
 * resisting animation and hands the object to PlayerController. Collected later adds it to the
 * food list and notifies the spawner set by spawned; waves make it despawn and obstacles destroy
 * it.
 */
using System.Collections;
using System.Collections.Generic;
using _Toolkit.Utilities;
using Rewired;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Serialization;

public class InteractableObject : MonoBehaviour
{
    public CollectFood foodManager;
    public int scoreValue = 10;
    public float timer;
    public float holdDur = .2f;
    private EnvironmentNPC _npc;
    public EnvironmentNPC NPC => _npc;

    [FormerlySerializedAs("_buttonPressThreshold")]
    [SerializeField]
    private int _pecksRequired;
    private int _buttonPressCount;

    [SerializeField]
    private int minLifeTime;
    [SerializeField]
    private int maxLifeTime;

    /// <summary>
    /// Cleared by Despawn, so a wave can trigger the disappearance only once.
    /// </summary>
    private bool _bCanBeCollected = true;
    private bool _bCollected;

    public EScoreGroup ScoreValueGroup;

    [Header("Audio")]
    [SerializeField]
    private AudioClip _molluscAppearAudio;
    private AudioSource _audioSource;
    private bool _bBeingCollected;

    public bool BeingCollected => _bBeingCollected;
    
    /// <summary>
    /// True only until Update's reset deadline passes, because the count is zeroed 0.5 s after the
    /// last peck even once collection has started; with _pecksRequired at zero it is true from the
    /// start.
    /// </summary>
    public bool HasBeenCollected => _buttonPressCount >= _pecksRequired;

    SpawningMolluscs spawner;

    private void OnEnable()
    {
        foodManager = foodManager ? foodManager : FindObjectOfType<CollectFood>();

        _npc = GetComponent<EnvironmentNPC>();
        _npc.SetAnimationTrigger("DoAppear");
        _npc.StopAnimation();

        BirdGameAudio.current.PlayRequest(_molluscAppearAudio);

        // The int overload of Random.Range excludes its maximum, so the added yaw is a whole
        // number from -40 to 39 degrees.
        transform.localRotation *= Quaternion.Euler(0, Random.Range(-40, 40), 0);
    }

    private void Despawn()
    {
        if (!Application.isPlaying)
            return;

        _bCanBeCollected = false;
        _npc.SetAnimationTrigger("DoDisappear");

        // The delay lets the disappear animation play before the object is removed.
        Destroy(gameObject, 4f);
    }

    /// <summary>
    /// Runs on every physics step while overlapping; the two tags are checked independently.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if (other.CompareTag("Obstacle"))
        {
            Destroy(this.gameObject);
        }
        if (other.CompareTag("Wave"))
        {
            OnHitByWave();
        }
    }

    #region Collection

    private void GetFood()
    {
        ShowPeckingScore();

        _bBeingCollected = true;
        _npc.SetAnimationTrigger("StartResisting");
        PlayerController.Instance.StartCollecting(this);      
    }

    private void OnHitByWave()
    {
        if(_bCanBeCollected)
            Despawn();
    }

    #endregion Collection

    public void Collected() // Interactable objects are Collected by players in the CollectFood Script
    {
        foodManager.AddFood(this);
        // spawner is only set through spawned, which SpawningMolluscs.Spawn calls right after
        // instantiating.
        spawner.MolluscCollected();
        _bCollected = true;
        _npc.Collected();
    }

    public void spawned(SpawningMolluscs spawningMolluscs)
    {
        spawner = spawningMolluscs;
    }

    public void CancelCollection()
    {
        if (!BeingCollected)
            return;

        NPC.SetAnimationTrigger("CancelResisting");
        NPC.SetAnimationTrigger("AbortPull");
        _bBeingCollected = false;
    }

    private float _resetTimer;

    [SerializeField]
    private ParticleSystem _struggleGFXSource;
    [SerializeField]
    private ParticleSystem _popGFX;
    private ParticleSystem _struggleGFX;

    void Update()
    {
        // Example: with three pecks required, pecks at 0.0 and 0.3 s push the deadline to 0.8 s,
        // so a third peck at 0.9 s arrives after the reset and counts as the first again.
        if (_buttonPressCount > 0 && Time.time > _resetTimer)
        {
            _buttonPressCount = 0;
            _struggleGFX.Stop(true);
        }
    }

    public void YouJustGotPeckedBro()
    {
        if (_buttonPressCount < _pecksRequired)
        {
            _buttonPressCount++;

            if (_buttonPressCount == 1)
            {
                // Reuses the struggle effect across attempts and spawns it only the first time.
                _struggleGFX = _struggleGFX ? _struggleGFX : _struggleGFXSource.TrySpawn(transform);
                _struggleGFX.transform.localScale = Vector3.one * 3f;
                _struggleGFX.Play(true);
            }

            _resetTimer = Time.time + 0.5f;
            if (_buttonPressCount >= _pecksRequired)
            {
                this.GetFood();
            }
        }
    }

    public void ShrinkAndVanish()
    {
        _popGFX.TrySpawn(transform.position).transform.localScale = Vector3.one * 3;
        StartCoroutine(Shrink());
    }

    /// <summary>
    /// Time runs three times faster than real time, so the quintic ease from full size to zero
    /// takes about a third of a second before the object is destroyed.
    /// </summary>
    private IEnumerator Shrink()
    {
        var timer = 0f;
        var scale = Vector3.one;

        while (timer < 1f)
        {
            timer += Time.deltaTime * 3f;
            scale = Vector3.one * (1 - Easing.Quintic.InOut(timer));

            transform.localScale = scale;
            yield return null;
        }

        Destroy(gameObject);
    }

    public void StopIntroAnim()
    {
        NPC.StopIntro();
    }

    public void ShowPeckingScore()
    {
        BirdGameAudio.current.PopMollusc(ScoreValueGroup);
        GameCanvas.Instance.CreateFloater(scoreValue, transform.position);
    }
}
