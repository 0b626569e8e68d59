using UnityEngine;

namespace _Toolkit.Gameplay
{
    /// <summary>
    /// Contains information about a damage event.
    /// </summary>
    public class DamageData
    {
        /// <summary>
        /// Has a target been set for this damage event?
        /// </summary>
        public bool HasTarget => _target != null;

        /// <summary>
        /// Gets the timestamp (using Unity Time) that this damage took place.
        /// </summary>
        public float Timestamp => _timestamp;

        /// <summary>
        /// Gets how much the target should take as damage.
        /// </summary>
        public int Damage => _damage;

        /// The entity that is making this damage event. (ie, the player, or an enemy entity)
        private TKGamePawn _instigator;

        /// The entity that is being attacked in this damage event.
        private TKGamePawn _target;

        /// The timestamp of when this damage event took place.
        private float _timestamp;

        /// How much the target should take as damage.
        private int _damage;

        /// What type of damage is this? Scratch, stab, bash, fire, cold etc.
        private EDamageType _damageType;

        /// <summary>
        /// Gets or sets the damageBehaviours, flags for controlling post-damage retaliation, infliction etc
        /// </summary>
        private EDamageBehaviour _damageBehaviour;

        /// <summary>
        /// Instantiates a new damage instance.
        /// </summary>
        /// <param name="instigator">The entity delivering the damage. If no such entity exists,
        /// you should be using the default constructor</param>
        /// <param name="target">The entity receiving the damage. If no such entity exists,
        /// you should be using the default constructor</param>
        /// <param name="damage">How much the target should take as damage.</param>
        /// <param name="damageType">The type of damage taken</param>
        public DamageData(TKGamePawn instigator, TKGamePawn target, int damage, EDamageType damageType, EDamageBehaviour behaviour)
        {
            _instigator = instigator;
            _target = target;
            _timestamp = Time.time;
            _damage = damage;
            _damageType = damageType;
            _damageBehaviour = behaviour;
        }

        /// <summary>
        /// Returns whether this damage data still contains the damage behaviour flag that we're querying
        /// </summary>
        /// <param name="behaviour"></param>
        /// <returns></returns>
        public bool ContainsBehaviour(EDamageBehaviour behaviour)
        {
            return (_damageBehaviour & behaviour) != 0;
        }
    }
}
