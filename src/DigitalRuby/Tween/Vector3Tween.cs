/*
 * Tween specialization for Vector3 values that blends start and end with Vector3.Lerp by progress.
 */
namespace DigitalRuby.Tween
{
    using UnityEngine;

    public class Vector3Tween : Tween<Vector3>
    {
        private static readonly System.Func<ITween<Vector3>, Vector3, Vector3, float, Vector3> LerpFunc = (state, start, end, progress) => Vector3.Lerp(start, end, progress);

        public Vector3Tween() : base(LerpFunc)
        {
        }
    }
}
