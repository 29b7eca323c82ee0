using ALDARO.Input;
using ALDARO.Screens;
using ALDARO.GrabBag;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace ALDARO.Screens.Templates
{
	/// <summary>
	/// A screen that displays a static image with no interaction.
	/// </summary>
	public class ST_StaticImageScreen : Screen
	{
		public string TexturePath;

		protected Texture2D Texture;

		/// <summary>
		/// VirtualRect is the design-size image rectangle (480x800). DrawRect is where it lands on
		/// the real screen.
		/// </summary>
		public Rectangle VirtualRect = new Rectangle(0, 0, 480, 800);
		 
		public Rectangle DrawRect = new Rectangle(0, 0, 480, 800);

		public Color DrawColour = Color.White;

		/// <summary>
		/// With a banner ad shown, 80 pixels are taken from the available height.
		/// </summary>
		public bool FitToAds = true;

		public ImageFillMode FillMode = ImageFillMode.Stretch;

		// Use these on splash, loading, fullscreen menus, custom overlays
		public ST_StaticImageScreen()
		{
			// Opaque full-screen images block input to screens underneath.
			ConsumeInput = true; // Make sure the input isn't leaked
			IsPersistant = true;
		}

		protected override void Load(ContentManager content)
		{
			Texture = content.Load<Texture2D>(TexturePath);

			base.Load(content);
		}

		public override void UnloadContent()
		{
			Texture = null;

			base.UnloadContent();
		}

		protected override void DrawContents(SpriteBatch spriteBatch)
		{
			if (Texture != null)
			{
				spriteBatch.Draw(Texture, DrawRect, DrawColour);
			}

			base.DrawContents(spriteBatch);
		}

		public override void UpdateLayout(bool ads)
		{
			int height = PortraitRect.Height;
			if (ads && FitToAds)
			{
				height -= 80;
			}

			switch (FillMode)
			{
				case ImageFillMode.Stretch:
				{
					DrawRect = PortraitRect; // stretch the image
					break;
				}
				case ImageFillMode.Fit:
				{
					switch (ValueComparer.Compare<int>(height, VirtualRect.Height))
					{
						case ComparisonResult.EqualTo:
						{
							// If the two heights are equal: no transformation to do
							// Therefore we just set the drawing rectangle to the constant rectangle
							DrawRect = VirtualRect;
							break;
						}
						case ComparisonResult.GreaterThan:
						{
							// If the available height is greater: the image is smaller than the space
							// The image keeps its size and is only moved
							DrawRect = VirtualRect;
							DrawRect.Y = (height - VirtualRect.Height) / 2; // Center it vertically
							break;
						}
						case ComparisonResult.LessThan:
						{
							// If the available height is less: the image is too big; scale it to fit
							// First get the scale factor to get the new width
							float scaleFactor = (float)height / (float)VirtualRect.Height;
							int width = (int)(scaleFactor * VirtualRect.Width);
							// Next, get the x offset
							// The space the image occupies isn't the whole width of the screen, we have to account for this
							DrawRect.X = (PortraitRect.Width - width) / 2;
							// The y offset will always be 0, regardless
							DrawRect.Y = 0;
							// Now set the width and height to the scaled width and height
							DrawRect.Width = width;
							DrawRect.Height = height;
							break;
						}
					}
					break;
				}
				case ImageFillMode.Fill:
				{
					switch (ValueComparer.Compare<int>(height, VirtualRect.Height))
					{
						case ComparisonResult.EqualTo:
						{
							// If the two heights are equal: no transformation to do
							// Therefore we just set the drawing rectangle to the constant rectangle
							DrawRect = VirtualRect;
							break;
						}
						case ComparisonResult.GreaterThan:
						{
							// If the available height is greater: the image is too small; scale it to fill
							// First get the scale factor to get the new width to fit the height
							float scaleFactor = (float)height / (float)VirtualRect.Height;
							int width = (int)(scaleFactor * VirtualRect.Width);
							// Next, get the x offset
							DrawRect.X = (PortraitRect.Width - width) / 2; // Center it horizontally
							// The y offset will always be 0, regardless - the height is good
							DrawRect.Y = 0;
							// Now set the width and height to the scaled width and height
							DrawRect.Width = width;
							DrawRect.Height = height;
							break;
						}
						case ComparisonResult.LessThan:
						{
							// If the available height is less: scale it to the screen width
							// First get the scale factor to get the new height
							float scaleFactor = (float)VirtualRect.Width / (float)PortraitRect.Width;
							int vHeight = (int)(scaleFactor * VirtualRect.Height);
							// Next, get the y offset accounting for if the image takes up the whole screen or not
							DrawRect.X = 0;
							DrawRect.Y = (height - vHeight) / 2;
							// Now we set the width to the screen width and the height to the scaled height
							DrawRect.Width = PortraitRect.Width;
							DrawRect.Height = vHeight;
							break;
						}
					}
					break;
				}
				case ImageFillMode.Center:
				{
					DrawRect = VirtualRect;
					// Offsets can be negative when the screen is smaller than 480x800, cropping
					// equally on both sides.
					DrawRect.X = (PortraitRect.Width - VirtualRect.Width) / 2;
					DrawRect.Y = (height - VirtualRect.Height) / 2;
					break;
				}
			}

			base.UpdateLayout(ads);
		}
	}
}
