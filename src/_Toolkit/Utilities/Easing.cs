/*
 * Stateless easing curves grouped by shape; Out eases into the end, and InOut eases at both ends
 * and passes 0.5 at k = 0.5.
 */
using UnityEngine;

namespace _Toolkit.Utilities
{
    /// <summary>
    /// Easing curves that map a progress of 0..1 to an eased value, 0 at the start and 1 at the end.
    /// </summary>
    public static class Easing
    {
        public static class Quintic
        {
            public static float InOut(float k)
            {
                // Doubling splits 0..1 into two halves of 0..2: k = 0.75 becomes 1.5, shifts to
                // -0.5 and gives 0.5 * (2 - 0.03125) = 0.984375.
                if ((k *= 2f) < 1f)
                    return 0.5f * k * k * k * k * k;
                return 0.5f * ((k -= 2f) * k * k * k * k + 2f);
            }
        }

        public static class Circular
        {
            public static float Out(float k)
            {
                // With k = 0.5 this gives sqrt(0.75) ≈ 0.866; k outside 0..2 makes the root
                // negative and returns NaN.
                return Mathf.Sqrt(1f - ((k -= 1f) * k));
            }
        }

        public static class Bounce
        {
            public static float Out(float k)
            {
                // Four parabolic arcs; k = 0.5 falls in the second, (0.5 - 0.5455)² · 7.5625 +
                // 0.75 = 0.765625.
                if (k < 1f / 2.75f)
                    return 7.5625f * k * k;
                if (k < 2f / 2.75f)
                    return 7.5625f * (k -= 1.5f / 2.75f) * k + 0.75f;
                if (k < 2.5f / 2.75f)
                    return 7.5625f * (k -= 2.25f / 2.75f) * k + 0.9375f;
                return 7.5625f * (k -= 2.625f / 2.75f) * k + 0.984375f;
            }
        }

        public static class Elastic
        {
            public static float InOut(float k)
            {
                if (k <= 0f)
                    return 0f;
                if (k >= 1f)
                    return 1f;
                if ((k *= 2f) < 1f)
                    return -0.5f * Mathf.Pow(2f, 10f * (k -= 1f)) * Mathf.Sin((k - 0.1f) * (2f * Mathf.PI) / 0.4f);
                return Mathf.Pow(2f, -10f * (k -= 1f)) * Mathf.Sin((k - 0.1f) * (2f * Mathf.PI) / 0.4f) * 0.5f + 1f;
            }
        }
    }
}
