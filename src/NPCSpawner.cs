/*
 * Spawns environment NPCs on a random timer. Each spawn picks a random prefab and parents a copy
 * under a random child of the zone matching its ScoringGroup (3 low, 2 mid, 1 high), then triggers
 * its appear animation.
 */
using UnityEngine;

public class NPCSpawner : MonoBehaviour
{
    [SerializeField]  private Transform _lowValue;
    [SerializeField]
    private Transform _midValue;
    [SerializeField]
    private Transform _highValue;
    [SerializeField]
    private EnvironmentNPC[] _spawnableNPCs;

    [Header("Spawning")]
    [SerializeField] 
    private int _initialSpawnCountPerZone;


  

    private float _nextSpawnTimer;
    
    private void Update()
    {
        if (Time.time >= _nextSpawnTimer)
        {
            // Adds 2 to 12 s to the previous target rather than to the current time; the target
            // starts at zero, so the first spawn happens on the first frame.
            _nextSpawnTimer +=  2 + (Random.value * 10);

            
            var randomNPC = _spawnableNPCs[Random.Range(0, _spawnableNPCs.Length)];

            Transform spawnLocation = null;


            switch (randomNPC.ScoringGroup)
            {
                case 3:
                    spawnLocation = _lowValue.GetChild(Random.Range(0, _lowValue.childCount));
                    break;
                case 2:
                    spawnLocation = _midValue.GetChild(Random.Range(0, _midValue.childCount));
                    break;
                case 1:
                    spawnLocation = _highValue.GetChild(Random.Range(0, _highValue.childCount));
                    break;

            }

            // Any other ScoringGroup leaves spawnLocation null, so the copy is created at the
            // scene root.
            var newNPC = Instantiate(randomNPC, spawnLocation, false);
            newNPC.SetAnimationTrigger("DoAppear");
        }
    }
}
