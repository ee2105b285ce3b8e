/*
 * Moves from one value to another along an eased curve, clamping t to 0..1 first. A t of 0 gives
 * from and a t of 1 gives to.
 */
using UnityEngine;

namespace Common.Utils
{
    public enum EaseType { InOutBounce, OutBack }

    public static class Easing
    {
        public static float Ease(EaseType type, float from, float to, float t)
        {
            t = Mathf.Clamp01(t);
            return from + (to - from) * (type == EaseType.OutBack ? OutBack(t) : InOutBounce(t));
        }

        /// <summary>
        /// Overshoots past 1 before settling: t = 0.8 gives 0.04 * 1.161264 + 1, about 1.046.
        /// </summary>
        static float OutBack(float t) => (t - 1) * (t - 1) * (2.70158f * (t - 1) + 1.70158f) + 1;

        static float InOutBounce(float t) => t < 0.5f ? (1 - OutBounce(1 - 2 * t)) / 2 : (1 + OutBounce(2 * t - 1)) / 2;

        /// <summary>
        /// Four parabolic bands share the 7.5625 factor and bottom out at 0, 0.75, 0.9375 and
        /// 0.984375. For example, t = 1 gives 0.015625 + 0.984375 = 1.
        /// </summary>
        static float OutBounce(float t)
        {
            if (t < 1 / 2.75f)
                return 7.5625f * t * t;
            if (t < 2 / 2.75f)
                return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
            if (t < 2.5f / 2.75f)
                return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
            return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
        }
    }
}
