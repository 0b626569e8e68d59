using UnityEngine;
using UnityEngine.UI;

namespace _Toolkit.Gameplay.Spawning
{
    /// <summary>
    /// Defines a location, and state of that location, that can support spawning of pawn objects
    /// </summary>
    public abstract class SpawnLocation
    {
        
    }
}
