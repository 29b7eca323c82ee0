/*
 * Dissolve transition with both screens frozen. The incoming capture is drawn opaque, and the
 * outgoing capture is drawn over it with an alpha that falls from 255 to 0 across 30 counts.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ALDARO.Screens.Transitions
{
    // A dissolve
    public class TransitionFade : ScreenTransition
    {
        public TransitionFade( LayoutScreen f, string t )
            : base( f, t, TransitionFrozen.Both )
        {
            Duration = 30;
        }

        public TransitionFade( LayoutScreen f, LayoutScreen t )
            : base( f, t, TransitionFrozen.Both )
        {
            Duration = 30;
        }

        Color c;

        public override void Reset( )
        {
            // Starts as opaque white, so the outgoing capture first covers the incoming one
            // untinted.
            c = new Color( 255, 255, 255, 255 );

            base.Reset( );
        }

        public override void Update( )
        {
            // At Counter 15 this gives 255 - 127.5, which truncates to an alpha of 127.
            float step = Counter * ( 255f / Duration );

            c.A = ( byte )( 255 - step );

            base.Update( );
        }

        /// <summary>
        /// Each capture is drawn only when present, so a missing one leaves its layer empty.
        /// </summary>
        public override void Draw( SpriteBatch sprite )
        {
            // draw the core UI first
            if( To.ScreenCapture != null )
            {
                // draw TO screen
                sprite.Draw( To.ScreenCapture, To.PortraitRect, Color.White );
            }

            sprite.GraphicsDevice.BlendState = BlendState.NonPremultiplied;

            if( From.ScreenCapture != null )
            {
                // Draw the FROM screen
                sprite.Draw( From.ScreenCapture, From.PortraitRect, c );
            }

            sprite.GraphicsDevice.BlendState = BlendState.AlphaBlend;

            base.Draw( sprite );
        }
    }
}
