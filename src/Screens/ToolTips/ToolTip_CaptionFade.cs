/*
 * Timed tooltip caption: every constructor sets DurationVisible to 60 and DurationFade to 10, then
 * places the tip at the given origin.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ALDARO.Screens.ToolTips
{
    public class ToolTip_CaptionFade : ToolTip
    {
        /// <summary>
        /// Defaults to left and top alignment.
        /// </summary>
        public ToolTip_CaptionFade( string message, Vector2 origin ) : this( message, origin, HAlignment.Left, VAlignment.Top ) { }

        public ToolTip_CaptionFade( string message, Vector2 origin, HAlignment ha, VAlignment va )
            : base( message, ha, va )
        {
            DurationVisible = 60;
            DurationFade = 10;

            Origin = origin;
        }

        /// <summary>
        /// Same, but also passes a maximum width to the base tooltip.
        /// </summary>
        public ToolTip_CaptionFade( string message, Vector2 origin, HAlignment ha, VAlignment va, int maxWidth )
            : base( message, ha, va, maxWidth )
        {
            DurationVisible = 60;
            DurationFade = 10;

            Origin = origin;
        }
    }
}
