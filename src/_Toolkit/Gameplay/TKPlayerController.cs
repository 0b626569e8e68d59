using UnityEngine;

namespace _Toolkit.Gameplay
{
    /// <summary>
    /// An abstract class that serves as base functionality for creating a new player controller.
    /// </summary>
    public abstract class TKPlayerController : MonoBehaviour
    {
        // The player pawn that this player is controlling.
        protected TKGamePawn _pawn;

        #region UNITY_MESSAGES
        /// <summary>
        /// Provides base update functionality for all player controllers.
        /// </summary>
        protected abstract void Update();

        #endregion
    }
}
