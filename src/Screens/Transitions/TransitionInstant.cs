/*
 * Transition with zero duration and neither screen frozen; it draws the target screen live instead
 * of a captured image.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ALDARO.Screens.Transitions
{
    // Instant, as demanded
    public class TransitionInstant : ScreenTransition
    {
        public TransitionInstant( LayoutScreen f, string t )
            : base( f, t, TransitionFrozen.Neither )
        {
            Duration = 0;
        }

        public TransitionInstant( LayoutScreen f, LayoutScreen t )
            : base( f, t, TransitionFrozen.Neither )
        {
            Duration = 0;
        }

        /// <summary>
        /// The source screen is not drawn at all.
        /// </summary>
        public override void Draw( SpriteBatch sprite )
        {
            // draw the core UI first
            To.Draw( sprite );

            base.Draw( sprite );
        }
    }
}
