/*
 * Spawns molluscs and obstacles for each wave from a per-level configuration. OnEnable groups the
 * mollusc prefabs by score group and picks the level's obstacle prefabs, which also caches the
 * LevelData that TriggerMolluscSpawn reads, so it must run before the first mollusc spawn. Each
 * mollusc spawn first ages the blocked spawn points, then fills the low, medium and high zones at
 * unblocked points. Obstacle spawns spread a random total over the low and medium zones and return
 * the created obstacles.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using JetBrains.Annotations;
using Rewired.Demos;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Serialization;
using Random = UnityEngine.Random;

public class SpawningMolluscs : MonoBehaviour
{
    [Serializable]
    private class ObstacleCounts
    {
        [SerializeField] private LevelData _levelOne;
        [SerializeField] private LevelData _levelTwo;
        [SerializeField] private LevelData _levelThree;
        [SerializeField] private LevelData _levelFour;
        [SerializeField] private LevelData _levelFive;
        [SerializeField] private LevelData _levelSix;
        [SerializeField] private LevelData _levelSeven;
        [SerializeField] private LevelData _levelEight;
        [SerializeField] private LevelData _levelNine;
        [SerializeField] private LevelData _levelTen;

        /// <summary>
        /// Levels 1 to 9 map to their own slot; every other value, including 0, negatives and
        /// anything above 10, uses the level-ten data.
        /// </summary>
        public LevelData GetLevelData(int level) => level switch
        {
            1 => _levelOne,
            2 => _levelTwo,
            3 => _levelThree,
            4 => _levelFour,
            5 => _levelFive,
            6 => _levelSix,
            7 => _levelSeven,
            8 => _levelEight,
            9 => _levelNine,
            _ => _levelTen
        };
    }


    [Serializable]
    public class LevelData
    {
        [Serializable]
        public struct ObstacleData
        {
            [Tooltip("How many unique obstacles are selected from the pool")]
            public int MaxObstaclesSelected;
            public MinMaxRange ObstaclesPerWave;
        }

        [Serializable]
        public struct MolluscData
        {
            public MinMaxRange LowValueMolluscs;
            public MinMaxRange MedValueMolluscs;
            public MinMaxRange MaxValueMolluscs;
        }

        [Serializable]
        public struct MinMaxRange
        {
            public int Minimum;
            public int Maximum;
            /// <summary>
            /// The int overload excludes its upper bound, so adding one makes Maximum reachable:
            /// Minimum 2 and Maximum 4 yield 2, 3 or 4.
            /// </summary>
            public int Random() => UnityEngine.Random.Range(Minimum, Maximum + 1);
        }

        [Header("Obstacles")] 
        public ObstacleData Obstacles;

        [Header("Molluscs")]
        [FormerlySerializedAs("Molluscs")] 
        public MolluscData MolluscsPerWave;

        [Header("Score")]
        public int ScoreRequiredForLevel = 100;
    }

    public List<InteractableObject> molluscPrefabs;

    private List<Obstacle> _obstaclePrefabs = new List<Obstacle>();
    private Dictionary<EScoreGroup, List<InteractableObject>> _spawnGroups = new Dictionary<EScoreGroup, List<InteractableObject>>();
    /// <summary>
    /// Maps a spawn point to the number of mollusc waves it stays blocked; entries are removed when
    /// the count reaches zero.
    /// </summary>
    private Dictionary<Transform, int> _blockedSpawnLocations = new Dictionary<Transform, int>();

    #region Obstacles

    [SerializeField] private Obstacle[] _obstaclePool;

    [FormerlySerializedAs("_obstacleCounts")]
    [SerializeField]
    private ObstacleCounts _levelConfiguration;
    
    [SerializeField]
    private Transform _lowValue;
    [SerializeField]
    private Transform _medValue;
    [SerializeField]
    private Transform _highValue;

    #endregion Obstacles

    private int _spawnChildIndex;
    /// <summary>
    /// Captured by DetermineObstacles, so TriggerMolluscSpawn and SpawnObstacles see a level change
    /// only after it runs again; GetCurrentLevelData looks the level up fresh on every call.
    /// </summary>
    private LevelData _currentLevelData;
    private bool _bSetupObstacles;

    private void DetermineObstacles()
    {
        _currentLevelData = _levelConfiguration.GetLevelData(LevelDirector.CurrentLevel);

        _obstaclePrefabs.Clear();

        if (_currentLevelData.Obstacles.MaxObstaclesSelected < _obstaclePool.Length)
        {
            // Draws with rejection: a repeat pick undoes the increment, so the loop keeps drawing
            // until it holds MaxObstaclesSelected different prefabs, for example 3 from a pool of
            // 5.
            for (var i = 0; i < _currentLevelData.Obstacles.MaxObstaclesSelected; ++i)
            {
                var obstacle = _obstaclePool[Random.Range(0, _obstaclePool.Length)];
                if (_obstaclePrefabs.Contains(obstacle))
                    --i;
                else
                    _obstaclePrefabs.Add(obstacle);
            }
        }
        else // Assign all the obstacles (user likely wants more obstacles than are in the pool).
            _obstaclePrefabs = new List<Obstacle>(_obstaclePool);

        _bSetupObstacles = true;
    }

    public LevelData GetCurrentLevelData() => _levelConfiguration.GetLevelData(LevelDirector.CurrentLevel);
    
    public void TriggerMolluscSpawn()
    {
        var freedLocations = new List<Transform>();
        // Iterates over a copy so counts can change and entries can be removed without disturbing
        // the loop. A point blocked with 3 during a wave drops to 2, then 1, over the next two
        // waves and is freed at the start of the third, in time for that wave to use it.
        foreach (var kv in new Dictionary<Transform, int>(_blockedSpawnLocations))
        {
            _blockedSpawnLocations[kv.Key]--;
            if (_blockedSpawnLocations[kv.Key] == 0)
                freedLocations.Add(kv.Key);
        }

        foreach (var key in freedLocations)
        {
            _blockedSpawnLocations.Remove(key);
        }

        // Each zone draws its own count from the level's inclusive range, in low, medium, high
        // order.
        Spawn(_lowValue, _currentLevelData.MolluscsPerWave.LowValueMolluscs.Random(), EScoreGroup.Low);
        Spawn(_medValue, _currentLevelData.MolluscsPerWave.MedValueMolluscs.Random(), EScoreGroup.Medium);
        Spawn(_highValue, _currentLevelData.MolluscsPerWave.MaxValueMolluscs.Random(), EScoreGroup.High);
    }

    public List<Obstacle> TriggerObstacleSpawn(OceanWave movementParent)
    {
        return SpawnObstacles(movementParent);
    }

    private void OnEnable()
    {
        // Creating all three lists up front gives a group with no prefabs an empty list, which
        // Spawn treats as nothing to spawn.
        _spawnGroups[EScoreGroup.Low] = new List<InteractableObject>();
        _spawnGroups[EScoreGroup.Medium] = new List<InteractableObject>();
        _spawnGroups[EScoreGroup.High] = new List<InteractableObject>();

        foreach (var mollusc in molluscPrefabs)
        {
            _spawnGroups[mollusc.ScoreValueGroup].Add(mollusc);
        }

        DetermineObstacles();
    }

    private void Spawn(Transform targetRoot, int objects, EScoreGroup scoreGroup)
    {
        // Holds the indices of the zone's unblocked children; each pick removes its index, so no
        // point receives two molluscs in one call.
        var availableChildren = new List<int>();

        for (var i = 0; i < targetRoot.childCount; ++i)
        {
            if (!_blockedSpawnLocations.ContainsKey(targetRoot.GetChild(i)))
                availableChildren.Add(i);
        }

        var scoreGroupPrefabs = _spawnGroups[scoreGroup];

        if (scoreGroupPrefabs.Count == 0)
            return;

        // Stops early when the zone runs out of free points, so fewer molluscs than requested may
        // appear.
        for (var i = 0; i < objects && availableChildren.Count > 0; ++i)
        {
            _spawnChildIndex = availableChildren[Random.Range(0, availableChildren.Count)];

            // Instantiate the object choosing randomly from the score group list this transform is associated with.
            var newObj = Instantiate(scoreGroupPrefabs[Random.Range(0, scoreGroupPrefabs.Count)]);
            newObj.transform.position = targetRoot.GetChild(_spawnChildIndex).position;
            // Gives the mollusc a back-reference so that its Collected can report to this spawner.
            newObj.spawned(this);
            newObj.NPC.Appear(newObj.transform.position);
            // Blocks the point for three waves; see TriggerMolluscSpawn.
            _blockedSpawnLocations.Add(targetRoot.GetChild(_spawnChildIndex), 3);
            // Remove takes a value, and the list holds child indices as values, so this drops
            // exactly the chosen point.
            availableChildren.Remove(_spawnChildIndex);
        }
    }

   

    public void MolluscCollected()
    {
    }

    private List<Obstacle> SpawnObstacles(OceanWave movementParent)
    {

        // Falls back to choosing prefabs if DetermineObstacles has not run yet.
        if (!_bSetupObstacles)
            DetermineObstacles();

        if (_obstaclePrefabs.Count == 0)
        {
            // Callers get null, not an empty list, when there are no obstacle prefabs.
            return null;
        }

        var totalObstacleList = new List<Obstacle>();

        var totalCount = Random.Range(_currentLevelData.Obstacles.ObstaclesPerWave.Minimum, _currentLevelData.Obstacles.ObstaclesPerWave.Maximum + 1);

        // Each zone takes 40 to 70 percent of what remains and subtracts what it places: from a
        // total of 10, the low zone may place 5 and the medium zone 40 percent of the remaining 5,
        // which is 2, leaving 3 unplaced.
        SpawnObstaclesInGroup(movementParent, _lowValue, ref totalCount, ref totalObstacleList);
        SpawnObstaclesInGroup(movementParent, _medValue, ref totalCount, ref totalObstacleList);

        return totalObstacleList;
    }

    /// <summary>
    /// Places obstacles at distinct random children of targetZone, each with a random prefab from
    /// the selected set, and decrements obstacleCount per placement so the caller sees what is
    /// left. The int cast truncates the share, so a remaining count of 1 yields zero placements
    /// unless bUseRemaining asks for the whole count. These placements do not consult the mollusc
    /// blocking table.
    /// </summary>
    private void SpawnObstaclesInGroup(OceanWave movementParent, Transform targetZone, 
        ref int obstacleCount, ref List<Obstacle> totalObstacleList, bool bUseRemaining = false)
    {
        var freeChildren = new List<int>();
        // Spawn the rest of the obstacles in the third group
        var obstaclesToSpawnInGroup = bUseRemaining
            ? obstacleCount
            : (int)(obstacleCount * Random.Range(0.4f, 0.7f));

        for (var i = 0; i < targetZone.childCount; ++i)
        {
            freeChildren.Add(i);
        }

        for (var i = 0; i < obstaclesToSpawnInGroup && freeChildren.Count > 0; ++i)
        {
            var obstacle = Instantiate(_obstaclePrefabs[Random.Range(0, _obstaclePrefabs.Count)]);
            var rndChild = freeChildren[Random.Range(0, freeChildren.Count)];

            // Passes the wave the obstacle should move with and the chosen child's world position.
            obstacle.CreateObstacle(movementParent, targetZone.GetChild(rndChild).position);

            totalObstacleList.Add(obstacle);
                  
            freeChildren.Remove(rndChild);
            --obstacleCount;
        }
    }
}
