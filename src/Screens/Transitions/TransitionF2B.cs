/*
 * Transition that dips through black over 30 counts with both screens frozen. A black fill rises
 * to full opacity over the outgoing screen's capture; at the halfway count the incoming capture
 * replaces it and the fill fades away.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ALDARO.Screens.Transitions
{
    // A quick dip through black
    public class TransitionF2B : ScreenTransition
    {
        public TransitionF2B( LayoutScreen f, string t )
            : base( f, t, TransitionFrozen.Both )
        {
            Duration = 30;
        }

        public TransitionF2B( LayoutScreen f, LayoutScreen t )
            : base( f, t, TransitionFrozen.Both )
        {
            Duration = 30;
        }

        /// <summary>
        /// Overlay colour: Reset makes it transparent black, and Update changes only its alpha.
        /// </summary>
        Color c;
        public override void Reset( )
        {
            c = new Color( 0, 0, 0, 0 );

            base.Reset( );
        }

        public override void Update( )
        {
            // Twice the single-pass rate, since each half spans only 15 counts: 2 × 255 / 30 is
            // 17, and fifteen steps of 17 total 255.
            float step = 2 * ( 255f / Duration );

            if ( Counter < Duration / 2 )
            {
                c.A += ( byte )( step );

                if ( c.A > 255 )
                {
                    c.A = 255;
                }
            }
            else
            {
                c.A -= ( byte )( step );

                if ( c.A < 0 )
                {
                    c.A = 0;
                }
            }


            base.Update( );
        }

        /// <summary>
        /// Swaps the capture at the same halfway count that Update uses, so the switch happens
        /// while the fill is at its darkest.
        /// </summary>
        public override void Draw( SpriteBatch sprite )
        {
            // draw the core UI first
            if ( Counter < Duration / 2 )
            {
                // Draw the FROM screen
                sprite.Draw( From.ScreenCapture, From.PortraitRect, Color.White );
            }
            else
            {
                // draw TO screen
                sprite.Draw( To.ScreenCapture, To.PortraitRect, Color.White );
            }

            // NonPremultiplied lets the overlay's alpha act as plain transparency over the whole
            // virtual screen.
            sprite.GraphicsDevice.BlendState = BlendState.NonPremultiplied;
            sprite.Draw( ALDARO_Game.Manager_Graphics.TextureFiller, ALDARO_Game.Manager_Platform.VirtualScreenBoundaries, c );
            sprite.GraphicsDevice.BlendState = BlendState.AlphaBlend;

            base.Draw( sprite );
        }
    }
}
