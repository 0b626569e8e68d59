using UnityEngine;

namespace _Toolkit.Gameplay.Scene.Volumes
{
    /// <summary>
    /// The trigger around an InteractObject: the object can be used while a pawn stands inside it.
    /// </summary>
    public class InteractVolume : MonoBehaviour
    {
        private int _pawnsInside;

        private void OnTriggerEnter(Collider other)
        {
            if (other.GetComponent<TKGamePawn>())
                CountPawns(1);
        }

        private void OnTriggerExit(Collider other)
        {
            if (other.GetComponent<TKGamePawn>())
                CountPawns(-1);
        }

        private void CountPawns(int change)
        {
            _pawnsInside += change;
            var interactObject = GetComponent<InteractObject>();
            interactObject.VolumeActivator = this;
            interactObject.CanActivate = _pawnsInside > 0;
        }
    }
}
