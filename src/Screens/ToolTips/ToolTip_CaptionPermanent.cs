/*
 * Tooltip caption that stays up: each constructor sets DurationVisible to -1 and places the tip at
 * the given origin, setting no fade duration.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ALDARO.Screens.ToolTips
{
    public class ToolTip_CaptionPermanent : ToolTip
    {
        /// <summary>
        /// Defaults to left and top alignment.
        /// </summary>
        public ToolTip_CaptionPermanent( string message, Vector2 origin ) : this( message, origin, HAlignment.Left, VAlignment.Top ) { }

        public ToolTip_CaptionPermanent( string message, Vector2 origin, HAlignment ha, VAlignment va )
            : base( message, ha, va )
        {
            DurationVisible = -1;   // permanent message - don't de-increment

            Origin = origin;
        }

        /// <summary>
        /// Same, but also passes a maximum width to the base tooltip.
        /// </summary>
        public ToolTip_CaptionPermanent( string message, Vector2 origin, HAlignment ha, VAlignment va, int maxWidth )
            : base( message, ha, va, maxWidth )
        {
            DurationVisible = -1;   // permanent message - don't de-increment

            Origin = origin;
        }

    }
}
