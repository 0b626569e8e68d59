/*
 * Bit flags that combine with |; None is 0, and every other member sets its own distinct bit.
 */
using System;

namespace _Toolkit.Gameplay
{
    [Flags]
    public enum EDamageBehaviour
    {
        None = 0,

        Ignite = 1 << 2,
        Explode = 1 << 0,

        Poison = 1 << 4,

        Freeze = 1 << 8,
        Ricochet = 1 << 12,

        Shock = 1 << 16
    }
}
