using UnityEngine;
using UnityEngine.UI;

namespace _Toolkit.Gameplay.Spawning
{
    /// <summary>
    /// Defines an spawn location that can support enemy agent spawning
    /// </summary>
    public class EnemySpawn : SpawnLocation
    {
        
    }
}
