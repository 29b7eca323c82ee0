using System;
using ALDARO.Input;
using ALDARO.Screens;
using ALDARO.GrabBag;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using ALDARO.Advertising;

namespace ALDARO.Screens.Templates
{
	/// <summary>
	/// Loading screen. It triggers the asset load after its first frame and spins an icon until
	/// loading is done and at least 4 seconds have passed. Then it shows a tap icon and waits for a
	/// tap to continue. An interstitial ad may fade in meanwhile.
	/// </summary>
	public class ST_LoadingScreen : ST_StaticImageScreen
	{
		// Transient properties
		private STK1Manager_Advertising _adManager;

		private bool _fullyVisible;

		private float _rotation;

		private Vector2 _offsetLoading = new Vector2(64f, 64f);

		private Vector2 _positionLoading_Ads = new Vector2(240f, 64f);

		private Vector2 _positionLoading_NoAds = new Vector2(240f, 400f);

		private TimeSpan _startTime = TimeSpan.Zero;

		/// <summary>
		/// While locked, all input is ignored, including Back.
		/// </summary>
		private bool _locked = true;

		private Texture2D _textureLoading;

		private Texture2D _textureTap;

		// Ads
		private bool _ads;

		private bool _adAvailable;

		private Rectangle _interstitialRect = new Rectangle(80, 230, 320, 480);

		private Rectangle _interstitialBorder = new Rectangle(78, 228, 324, 484);

		private Color _drawColour = new Color(255, 255, 255, 255);

		private Color _borderColour = new Color(0, 0, 0, 255);

		/// <summary>
		/// R, G and B are set along with A because the colour is treated as premultiplied alpha, so
		/// the ad fades as a whole. The border colour is black, so only its alpha changes.
		/// </summary>
		private byte Alpha
		{
			get { return _drawColour.A; }
			set
			{
				_drawColour.R = value;
				_drawColour.G = value;
				_drawColour.B = value;
				_drawColour.A = value;
				_borderColour.A = value;
			}
		}

		public Vector2 PositionLoading
		{
			get
			{
				if (_ads)
				{
					return _positionLoading_Ads;
				}
				else
				{
					return _positionLoading_NoAds;
				}
			}
		}

		public ST_LoadingScreen()
		{
			ConsumeInput = true; // Make sure the input isn't leaked
			LocalInputs = InputSample.Click | InputSample.Back;
			FillMode = ImageFillMode.Fit;
		}

		public override void Initialise()
		{
			_locked = true;
			_rotation = 0f;
			_fullyVisible = false;

			if (_adManager == null)
			{
				_adManager = ALDARO_Game.Manager_Advertising;
			}

			base.Initialise();
		}

		protected override void Load(ContentManager content)
		{
			// First, load the loading and tap textures
			_textureLoading = content.Load<Texture2D>("Textures/System/TEX_IconLoading");
			_textureTap = content.Load<Texture2D>("Textures/System/TEX_IconTap");

			// Check to see if ad is needed, and set whether the ad is "available" to false, let update handle this
			if (_adManager.IsAdSupported)
			{
				ALDARO_Game.Manager_Advertising.ChooseInterstitial();
				_adAvailable = false;
				// Starts the ad fully transparent, ready to fade in once it has loaded.
				Alpha = 0;
			}

			// Lastly, get the base to load anything needing it (e.g. static image)
			base.Load(content);
		}

		public override void UnloadContent()
		{
			_textureLoading = null;
			_textureTap = null;

			base.UnloadContent();
		}

		protected override bool HandleNewInputLocal(InputHandler input, InputSample sample)
		{
			if (_locked)
			{
				return false;
			}

			switch (sample)
			{
				case InputSample.Click: // If the ad is clicked, pass it on; otherwise cancel the ad and load
				{
					// Taps on the ad go to the provider. Any other tap leaves the screen and
					// resets state, ready for the next time the screen is shown.
					if (_adManager.IsAdSupported && _adManager.CurrentInterstitialProvider != null && EDC.IsPointInsideRectangle(input.Position, _interstitialRect))
					{
						_adManager.CurrentInterstitialProvider.OnClick();
					}
					else
					{
						ALDARO_Game.Manager_Audio.PlayEffect("SFX_hit_dull");
						CurrentLayout.TriggerTransition("Continue");
						_adManager.DiscardInterstitial();
						_fullyVisible = false;
						_locked = true;
						_startTime = TimeSpan.Zero;
					}
					return true;
				}
				case InputSample.Back:
				{
					ALDARO_Game.Manager_Audio.PlayEffect("SFX_hit_dull");
					CurrentLayout.TriggerTransition("Continue");
					_adManager.DiscardInterstitial();
					_startTime = TimeSpan.Zero;
					return true;
				}
				default:
				{
					return false;
				}
			}
		}

		public override void Update(GameTime gameTime)
		{
			// First things first: increase the rotation of the loading symbol
			_rotation += 12f;

			// Work out if the screen is already fully visible
			if (!_fullyVisible && _startTime != TimeSpan.Zero) // Second check means "after the first update"
			{
				_fullyVisible = true;
				ALDARO_Game.Manager_Asset.StartLoading();
			}

			// Next: work out the start time, to unlock later
			if (_startTime == TimeSpan.Zero)
			{
				_startTime = gameTime.TotalGameTime;
			}
			else if ((gameTime.TotalGameTime - _startTime).TotalSeconds >= 4.0 && !ALDARO_Game.Manager_Asset.AssetLoadPending)
			{
				_startTime = TimeSpan.Zero;
				_locked = false;
			}

			// Finally, check to see if there is an ad, and whether it has been instantiated, and whether it is validated
			if (_ads)
			{
				UpdateAd();
			}

			// Lastly, call base to do anything it needs to do
			base.Update(gameTime);
		}

		protected override void DrawContents(SpriteBatch spriteBatch)
		{
			base.DrawContents(spriteBatch);

			if (_fullyVisible && _textureTap != null && _textureLoading != null)
			{
				// Handles drawing the loading/tap images
				if (_locked)
				{
					// Drawing the spinning icon
					spriteBatch.Draw(_textureLoading,
						PositionLoading,
						null,
						Color.White,
						_rotation,
						_offsetLoading,
						1f,
						SpriteEffects.None,
						0f);
				}
				else
				{
					// Drawing the static icon
					spriteBatch.Draw(_textureTap,
						PositionLoading,
						null,
						Color.White,
						0f,
						_offsetLoading,
						1f,
						SpriteEffects.None,
						0f);
				}

				if (_adAvailable)
				{
					DrawAd(spriteBatch);
				}
			}
		}
		
		// Check to see whether the ad has fully instantiated yet, the fade in process and update sizing as appropriate
		// Then clean up and retry if it hasn't been validated
		private void UpdateAd()
		{
			ALDARO.Advertising.AdProvider iad = ALDARO_Game.Manager_Advertising.CurrentInterstitialProvider;
			if (_adAvailable)
			{
				if (Alpha < 255)
				{
					// Fades in by 10 per update, clamped to 255, so a full fade takes 26 updates.
					int value = Alpha + 10;
					if (value > 255)
					{
						value = 255;
					}
					Alpha = (byte)value;
				}
			}
			else if (iad != null && iad.IsLoaded)
			{
				// An invalid ad is dropped and another one is chosen. The check runs again on
				// later updates.
				if (!iad.IsValid)
				{
					ALDARO_Game.Manager_Advertising.RemoveInterstitial(ALDARO_Game.Manager_Advertising.CurrentInterstitialProvider);
					ALDARO_Game.Manager_Advertising.ChooseInterstitial();
					return;
				}
				_adAvailable = true;
				
				// The ad is centred at a point inside DrawRect (50, 60). Its pixel size is
				// converted to virtual units with the screen transform scale.
				Vector2 point = GetPointInsideRectangle(DrawRect, 50, 60);
				_interstitialRect.X = (int)(point.X - (iad.AdWidth / (2f * ALDARO_Game.Manager_Graphics.ScreenTransformScaleX)));
				_interstitialRect.Y = (int)(point.Y - (iad.AdHeight / (2f * ALDARO_Game.Manager_Graphics.ScreenTransformScaleY)));
				_interstitialRect.Width = (int)(iad.AdWidth / ALDARO_Game.Manager_Graphics.ScreenTransformScaleX);
				_interstitialRect.Height = (int)(iad.AdHeight / ALDARO_Game.Manager_Graphics.ScreenTransformScaleY);
				_interstitialBorder.X = _interstitialRect.X - 2;
				_interstitialBorder.Y = _interstitialRect.Y - 2;
				_interstitialBorder.Width = _interstitialRect.Width + 4;
				_interstitialBorder.Height = _interstitialRect.Height + 4;
			}
		}

		// Actually draws the ad
		private void DrawAd(SpriteBatch sprite)
		{
			sprite.Draw(ALDARO_Game.Manager_Graphics.TextureFiller, _interstitialBorder, _borderColour);
			_adManager.CurrentInterstitialProvider.Draw(sprite, _interstitialRect, _drawColour);
		}

		public override void UpdateLayout(bool ads)
		{
			if (ads)
			{
				// This just shouldn't happen
				throw new NotSupportedException("Cannot show banner on loading screen");
			}
			_ads = _adManager.IsAdSupported;

			base.UpdateLayout(ads);

			// Update the positions of the loading/tap icon and the ad if it is shown
			_positionLoading_Ads.Y = 64 + DrawRect.Y;
			_positionLoading_NoAds.Y = 400 + DrawRect.Y;

			_interstitialRect.Y = 230 + DrawRect.Y;
			_interstitialBorder.Y = 228 + DrawRect.Y;
		}
	}
}
