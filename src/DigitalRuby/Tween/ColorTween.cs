/*
 * Tween specialization for Color values that blends start and end with Color.Lerp by progress.
 */
namespace DigitalRuby.Tween
{
    using UnityEngine;

    public class ColorTween : Tween<Color>
    {
        private static readonly System.Func<ITween<Color>, Color, Color, float, Color> LerpFunc = (state, start, end, progress) => Color.Lerp(start, end, progress);

        public ColorTween() : base(LerpFunc)
        {
        }
    }
}
