/*
 * Internal contract letting callers start, update and damage an implementing object.
 */
using _Toolkit.Gameplay;

namespace _Toolkit.Interfaces
{
    internal interface IGamePawn
    {
        void Start();

        void Update();

        void TakeDamage( DamageData damageData );
    }
}
