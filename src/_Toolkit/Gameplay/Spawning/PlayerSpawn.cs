using UnityEngine;
using UnityEngine.UI;

namespace _Toolkit.Gameplay.Spawning
{
    /// <summary>
    /// A description of how a player spawned into the scene
    /// </summary>
    public class PlayerSpawn : SpawnLocation
    {
        
    }
}
