/*
 * Tween specialization for Vector4 values that blends start and end with Vector4.Lerp by progress.
 */
namespace DigitalRuby.Tween
{
    using UnityEngine;

    public class Vector4Tween : Tween<Vector4>
    {
        private static readonly System.Func<ITween<Vector4>, Vector4, Vector4, float, Vector4> LerpFunc = (state, start, end, progress) => Vector4.Lerp(start, end, progress);

        public Vector4Tween() : base(LerpFunc)
        {
        }
    }
}
