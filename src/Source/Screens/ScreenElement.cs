/*
 * Declares an empty element class with only a parameterless constructor.
 */
using Microsoft.Xna.Framework.Graphics;

namespace ALDARO.Source.Screens
{
    public class ScreenElement
    {
        public ScreenElement()
        {
        }

    }
}
