// Stand-in for the Rewired input library: player 0 and its named actions, pressed or held by the host
// (EngineHost.Press, PressNegative, Hold).
using UnityEngine;

namespace Rewired
{
    public static class ReInput
    {
        public static bool isReady => true;
        public static PlayerHelper players { get; } = new PlayerHelper();

        public sealed class PlayerHelper
        {
            private readonly Player _player = new Player();

            public Player GetPlayer(int playerId) => _player;
        }
    }

    public sealed class Player
    {
        public bool GetButtonDown(string actionName) => Input.ActionsDown.Contains(actionName);
        public bool GetNegativeButtonDown(string actionName) => Input.NegativeActionsDown.Contains(actionName);
        public float GetAxis(string actionName) => Input.Axes.TryGetValue(actionName, out var value) ? value : 0f;
    }
}

namespace Rewired.UI.ControlMapper
{
}

namespace Rewired.Demos
{
}
