using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace _Toolkit.Gameplay
{
    /// <summary>
    /// This is an implementation of the regular Game Manager
    /// - the functionality for holding and setting gamestate varies,
    /// as well as release / start regulation
    /// </summary>
    public abstract class TKGameDirector : MonoBehaviour
    {
        private static TKGameDirector _instance;
        private bool _bPaused;

        protected EGameState _gameState, _previousGameState;

        public static TKGameDirector Instance
        {
            get
            {
                return _instance;
            }
        }

        public static float TimeDilation
        {
            get; set;
        } = 1f;

        public static float deltaTime
        {
            get
            {
                return Time.deltaTime * TimeDilation;
            }
        }

        /// <summary>
        /// Sets the gamestate. If the new state is the same, it doesn't do anything.
        /// </summary>
        /// <param name="newState"></param>
        public void SetGameState(EGameState newState)
        {
            if (newState != _gameState)
            {
                _previousGameState = _gameState;
                _gameState = newState;
            }
        }

        #region UNITY_MESSAGES


        // Use this for initialization
        protected abstract IEnumerator Start();

        protected virtual void Awake()
        {
            _instance = this;
        }

        #endregion 
    }
}
