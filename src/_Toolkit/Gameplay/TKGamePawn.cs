using UnityEngine;
using _Toolkit.Interfaces;

namespace _Toolkit.Gameplay
{
    /// <summary>
    /// Implements the basic players and enemies in the game. Health,
    /// damage and death functions / events, basic ranged and melee attack
    /// functions etc.
    /// </summary>
    public class TKGamePawn : MonoBehaviour, IGamePawn
    {
        private int _health;

        public int Health
        {
            get { return _health; }
        }

        public void Start()
        {
        }

        // Update is called once per frame
        public void Update()
        {

        }

        public virtual void TakeDamage(DamageData damageData)
        {

        }

        public virtual void TakeDamage()
        {


        }
    }
}
