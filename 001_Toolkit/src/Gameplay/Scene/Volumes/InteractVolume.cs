using UnityEngine;

namespace _Toolkit.Gameplay.Scene.Volumes
{
    /// <summary>
    /// The trigger around an InteractObject: the object can be used while a pawn stands inside it.
    /// </summary>
    public class InteractVolume : MonoBehaviour
    {
        private void OnTriggerEnter(Collider other)
        {
            if (other.GetComponent<TKGamePawn>())
                SetCanActivate(true);
        }

        private void OnTriggerExit(Collider other)
        {
            if (other.GetComponent<TKGamePawn>())
                SetCanActivate(false);
        }

        private void SetCanActivate(bool canActivate)
        {
            var interactObject = GetComponent<InteractObject>();
            interactObject.VolumeActivator = this;
            interactObject.CanActivate = canActivate;
        }
    }
}
