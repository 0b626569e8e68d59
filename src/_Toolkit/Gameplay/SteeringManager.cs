using UnityEngine;

namespace _Toolkit.Gameplay
{
    /// <summary>
    /// Provides convenient management of all ISteeringBehaviours in the game.
    /// </summary>
    public class SteeringManager
    {
        public SteeringManager()
        {
        }
    }
}
