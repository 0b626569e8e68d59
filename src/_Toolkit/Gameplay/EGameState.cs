/*
 * Five game states numbered 0 to 4, so the default value is LoadingLevel.
 */
using System;

namespace _Toolkit.Gameplay
{
    [Serializable]
    public enum EGameState
    {
        LoadingLevel,
        Ingame,
        Paused,
        GameOver,
        LevelEnd,
    }
}
