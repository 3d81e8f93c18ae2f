/*
 * Tween specialization for Vector2 values that blends start and end with Vector2.Lerp by progress.
 */
namespace DigitalRuby.Tween
{
    using UnityEngine;

    public class Vector2Tween : Tween<Vector2>
    {
        private static readonly System.Func<ITween<Vector2>, Vector2, Vector2, float, Vector2> LerpFunc = (state, start, end, progress) => Vector2.Lerp(start, end, progress);

        public Vector2Tween() : base(LerpFunc)
        {
        }
    }
}
