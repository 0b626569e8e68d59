using System.Collections.Generic;
using _Toolkit.Gameplay;
using UnityEngine;

/// <summary>
/// The wave: washes up the beach and back once a cycle while gameplay is enabled. Each cycle brings
/// new shellfish and a new set of obstacles riding on it, and takes the last cycle's obstacles away.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class OceanWave : MonoBehaviour
{
    [SerializeField] private SpawningMolluscs _spawner;
    [SerializeField] private Vector3 _washDistance = new Vector3(0f, 0f, 8f);
    [SerializeField] private float _cycleLength = 6f;

    private readonly List<Obstacle> _obstacles = new List<Obstacle>();
    private AudioSource _seaSound;
    private Vector3 _restPosition;
    private float _cycleTimer;

    private void OnEnable()
    {
        _seaSound = GetComponent<AudioSource>();
        _restPosition = transform.position;
        _cycleTimer = _cycleLength;
        UpdateVolume();
    }

    private void Update()
    {
        if (!LevelDirector.Instance || !LevelDirector.Instance.GameplayEnabled)
            return;

        _cycleTimer += TKGameDirector.deltaTime;
        if (_cycleTimer >= _cycleLength)
        {
            _cycleTimer -= _cycleLength;
            StartCycle();
        }

        transform.position = _restPosition + _washDistance * Mathf.Sin(Mathf.PI * _cycleTimer / _cycleLength);
    }

    private void StartCycle()
    {
        foreach (var obstacle in _obstacles)
        {
            if (obstacle)
                Destroy(obstacle.gameObject);
        }
        _obstacles.Clear();

        _spawner.TriggerMolluscSpawn();
        var spawned = _spawner.TriggerObstacleSpawn(this);
        if (spawned != null)
            _obstacles.AddRange(spawned);
    }

    public void UpdateVolume()
    {
        _seaSound.volume = BirdGameAudio.current.SFXVolume;
    }
}
