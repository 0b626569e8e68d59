/*
 * Plays all of the bird game's sounds. The instance enabled last publishes itself in the static
 * current, so other scripts such as the pause menu reach it without a reference. Every effect goes
 * through PlayOneShot on the required AudioSource at the shared SFXVolume, so overlapping sounds
 * don't cut each other off. Music has its own source, whose volume is set through MusicVolume. The
 * play methods depend on OnEnable having run, since it fills both current and the cached source.
 */
using UnityEngine;
using UnityEngine.Serialization;

[RequireComponent(typeof(AudioSource))]
public class BirdGameAudio : MonoBehaviour
{
    /// <summary>
    /// Each OnEnable overwrites this, so with two enabled instances the later one wins; nothing in
    /// this class clears it again.
    /// </summary>
    public static BirdGameAudio current;
    
    [Header("Audio Sources // Music")]
    [SerializeField] private AudioSource _musicSource;

    [Header("Audio Clips // SFX")]
    [SerializeField] private AudioClip _uiMove;
    [SerializeField] private AudioClip _uiSelect, _levelComplete, _hitEmpty, _pointsBanked, _pointsLost;
    [SerializeField] private AudioClip _lowPop, _medPop, _highPop, _waveHitPlayer, _eatingSound;
    private float _musicVolume;

    /// <summary>
    /// The setter writes straight through to the music source, while reading returns the cached
    /// value, which is zero until something sets it.
    /// </summary>
    public float MusicVolume
    {
        get => _musicVolume;
        set
        {
            _musicSource.volume = value;
            _musicVolume = value;
        }
    }

    /// <summary>
    /// This is passed as the volume scale of every one-shot and starts at zero, so effects stay
    /// silent until it is set.
    /// </summary>
    internal float SFXVolume;
       
    private AudioSource _source;

    private void OnEnable()
    {
        current = this;
        _source = GetComponent<AudioSource>();
    }

    public void UIMove()
    {
        _source.PlayOneShot(_uiMove, SFXVolume);
    }

    public void HitEmpty()
    {
        _source.PlayOneShot(_hitEmpty, SFXVolume);
    }
    
    public void UISelect()
    {
        _source.PlayOneShot(_uiSelect, SFXVolume);
    }
    
    public void LevelComplete()
    {
        _source.PlayOneShot(_levelComplete, SFXVolume);
    }
    
    public void PointsBanked()
    {
        _source.PlayOneShot(_pointsBanked, SFXVolume);
    }
    
    public void PointsLost()
    {
        _source.PlayOneShot(_pointsLost, SFXVolume);
    }

    /// <summary>
    /// None plays nothing; each of the other score groups picks its own pop clip.
    /// </summary>
    public void PopMollusc(EScoreGroup size)
    {
        switch (size)
        {
            case EScoreGroup.None:
                break;
            case EScoreGroup.Low:
                _source.PlayOneShot(_lowPop, SFXVolume);
                break;
            case EScoreGroup.Medium:
                _source.PlayOneShot(_medPop, SFXVolume);
                break;
            case EScoreGroup.High:
                _source.PlayOneShot(_highPop, SFXVolume);
                break;
        }
    }

    public void PlayHitByWave()
    {
        _source.PlayOneShot(_waveHitPlayer,SFXVolume);
    }

    public void PlayFeedSound()
    {
        _source.PlayOneShot(_eatingSound,SFXVolume);
    }

    /// <summary>
    /// Here the caller supplies the clip rather than the inspector, but it still plays at
    /// SFXVolume.
    /// </summary>
    public void PlayRequest(AudioClip molluscAppearAudio)
    {
        _source.PlayOneShot(molluscAppearAudio, SFXVolume);
    }
}
