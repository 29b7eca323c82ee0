using ALDARO.Screens;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace ALDARO.Screens.Templates
{
	public class ST_OverlayScreen : ST_StaticImageScreen
	{
		public BlendState Mode { get; set; }

		public int Alpha
		{
			get
			{
				return DrawColour.A;
			}
			set
			{
				DrawColour.A = (byte)value;
				DrawColour.R = (byte)value;
				DrawColour.G = (byte)value;
				DrawColour.B = (byte)value;
			}
		}

		// Use for overlays, excludes the clickable ones
		public ST_OverlayScreen()
		{
			// Overlays are decorative, so taps pass through to the screens beneath.
			ConsumeInput = false; // Let the input through
			DrawColour = new Color(255, 255, 255, 255);
		}

		// Sets the graphics device to the right blend state for drawing, then restores the previous state
		protected override void DrawContents(SpriteBatch spriteBatch)
		{
			BlendState oldState = spriteBatch.GraphicsDevice.BlendState;
			// Mode must be set before drawing. If it is null, the device's blend state is set to
			// null.
			spriteBatch.GraphicsDevice.BlendState = Mode;

			base.DrawContents(spriteBatch);

			spriteBatch.GraphicsDevice.BlendState = oldState;
		}
	}
}
