/*
 * Tween specialization for Quaternion rotations that blends start and end with Quaternion.Lerp by
 * progress.
 */
namespace DigitalRuby.Tween
{
    using UnityEngine;

    public class QuaternionTween : Tween<Quaternion>
    {
        private static readonly System.Func<ITween<Quaternion>, Quaternion, Quaternion, float, Quaternion> LerpFunc = (state, start, end, progress) => Quaternion.Lerp(start, end, progress);

        public QuaternionTween() : base(LerpFunc)
        {
        }
    }
}
