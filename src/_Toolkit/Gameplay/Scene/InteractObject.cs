using _Toolkit.Gameplay.Scene.Volumes;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.UI;


namespace _Toolkit.Gameplay.Scene
{
    /// <summary>
    /// An object that, when used by a pawn, invokes an event during gameplay.
    /// </summary>
    [RequireComponent(typeof(InteractVolume))]
    public class InteractObject : MonoBehaviour
    {
        public enum EInteractType
        {
            UseOnce,
            Repeat,
            TimedRepeat
        }

        #region _INTERNAL

        public KeyCode ActivateKey;

        internal InteractVolume VolumeActivator;

        public float ReactivateDelay;

        public EInteractType InteractionType;

        private float activationTime;

        /// <summary>
        /// The event that is invoked when this object is used properly
        /// </summary>
        public UnityEvent InteractEvent;

        public bool CanActivate { get; set; }



        #endregion 

        // Update is called once per frame
        void Update()
        {
            if (CanActivate && Time.time > activationTime)
            {
                if (Input.GetKeyDown(ActivateKey))
                {
                    InteractEvent.Invoke();

                    switch (InteractionType)
                    {
                        case EInteractType.UseOnce:
                            Destroy(gameObject);
                            break;
                        case EInteractType.Repeat:
                            break;
                        case EInteractType.TimedRepeat:
                            activationTime = Time.time + ReactivateDelay;
                            break;
                        default:
                            throw new System.ArgumentOutOfRangeException();
                    }
                }
            }
        }



    }
}
