/*
 * Renders the duel table with its own camera: an orthographic projection sized by zoom and a world
 * translation by _position. Clicks are mapped from screen points to table points, and the first
 * selectable card hit is passed to OnSelect. A double click recentres on the touch and toggles
 * between two zoom levels. Drags pan and pinches zoom. After each camera change,
 * CheckViewportBounds shifts _position so the view stays inside the table limits plus margins.
 * UpdateLayout resizes the projection to the portrait screen and clamps again.
 */
using System;
using ALDARO.Input;
using ALDARO.Screens;
using ALDARO.GrabBag;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ALDARO.GameLogic;
using ALDARO.Cards.GameCards;

namespace ALDARO.Screens.Templates
{
	internal class ST_DuelTableScreen : Screen
	{
		public delegate void SelectionDelegate(GameCardModel gcm);

		/// <summary>
		/// View size at zoom 1; dividing by zoom widens it, so at 0.12 the 480x800 area spans about
		/// 4000x6667 table units.
		/// </summary>
		private Vector2 _ortho = new Vector2(480f, 800f);

		/// <summary>
		/// Half the screen, used to measure touches from the screen centre; UpdateLayout resets Y,
		/// and X stays 240.
		/// </summary>
		private Vector2 _touchOffset = new Vector2(240f, 400f);

		private Vector2 _touchPosition = Vector2.Zero;

		private Vector3 _position = new Vector3(0f, 0f, 0f);

		private float zoom = 0.12f;

		/// <summary>
		/// The horizontal limits span 1520 - (-2400) = 3920 units, the literal width used in
		/// CheckViewportBounds.
		/// </summary>
		private const float MaxPositionX = 1520f;

		private const float MinPositionX = -2400f;

		private const float MaxPositionY = 2200f;

		private const float MinPositionY = -2200f;

		private const float MaxZoom = 1f;

		private const float MinZoom = 0.12f;

		public SelectionDelegate OnSelect;

		private float ViewportLeft;

		private float ViewportRight;

		private float ViewportTop;

		private float ViewportBottom;

		/// <summary>
		/// Set by UpdateLayout; when true, the bottom margin grows from 60 to 140 screen units.
		/// </summary>
		private bool _ads;

		private Duel duel
		{
			get { return ALDARO_Game.Manager_Campaign.CurrentDuel; }
		}

		public Trigger OnComplete { get; set; }

		private enum CardAnims : int
		{
			Idle = 0
		}

		public ST_DuelTableScreen()
		{
			LocalInputs = InputSample.Click |
				InputSample.DoubleClick |
				InputSample.FreeDrag |
				InputSample.Zoom;

			OnComplete = null;

			IsPersistant = true;
		}

		public override void Initialise()
		{
			zoom = ST_DuelTableScreen.MinZoom;
			base.Initialise();
		}

		public override void Update(GameTime gameTime)
		{
			base.Update(gameTime);
		}

		protected override void DrawContents(SpriteBatch sprite)
		{
			// The table is drawn outside the sprite batch with its own matrices, and the batch is
			// restarted once they are popped.
			ALDARO_Game.Manager_Graphics.EndSpriteBatch();
			STK1Manager_Graphics gfxManager = ALDARO_Game.Manager_Graphics;

			Vector2 scaledOrtho = _ortho * (1f / zoom);
			gfxManager.CurrentProjectionMatrix = Matrix.CreateOrthographic(scaledOrtho.X, scaledOrtho.Y, -100f, 100f);
			gfxManager.CurrentViewMatrix = Matrix.Identity;
			gfxManager.CurrentWorldMatrix = Matrix.CreateScale(4f);
			gfxManager.TransformWorldMatrix(Matrix.CreateTranslation(_position));

			if (duel != null)
			{
				duel.DrawTable();
			}

			gfxManager.PopProjectionMatrix();
			gfxManager.PopViewMatrix();
			gfxManager.PopWorldMatrix();
			gfxManager.PopWorldMatrix();
			ALDARO_Game.Manager_Graphics.BeginSpriteBatch(true);
			base.DrawContents(sprite);
		}

		protected override bool HandleNewInputLocal(InputHandler input, InputSample sample)
		{
			bool consumed = false;
			switch (sample)
			{
				case InputSample.Click:
				{
					if (OnSelect != null && duel != null)
					{
						GameCardModel gcm = null;
						if (duel.SelectableCards != null)
						{
							// Work out where the touch is on the table
							_touchPosition = (input.Position - _touchOffset) * (1f / zoom);
							_touchPosition.Y = -_touchPosition.Y;
							_touchPosition.X -= _position.X;
							_touchPosition.Y -= _position.Y;

							// The first card whose IsSelected returns true wins, so list order
							// decides overlapping cards.
							foreach (GameCardModel item in duel.SelectableCards)
							{
								if (item.IsSelected(_touchPosition))
								{
									ALDARO_Game.Manager_Audio.PlayEffect("SFX_hit_dull");
									gcm = item;
									break;
								}
							}
						}
						if (gcm != null)
						{
							OnSelect(gcm);
						}
						// The click counts as handled even if no card was hit, as long as OnSelect
						// and a duel exist.
						consumed = true;
					}
					if (!consumed)
					{
						return false;
					}
					return true;
				}
				case InputSample.DoubleClick:
				{
					// Example: a touch at (340, 400) with zoom 0.12 gives x = 100 / 0.12 ≈ 833, so
					// _position.X drops by about 833.
					_touchPosition = (input.Position - _touchOffset) * (1f / zoom);
					_position.X += -_touchPosition.X;
					_position.Y += _touchPosition.Y;
					ALDARO_Game.Manager_Console.WriteLine("DUEL", String.Format("Table double click, position: ({0}, {1})", _position.X, _position.Y));
					// Exactly 0.5 returns to MinZoom; any other zoom jumps to 0.5.
					if (zoom == 0.5f)
					{
						zoom = ST_DuelTableScreen.MinZoom;
					}
					else
					{
						zoom = 0.5f;
					}
					CheckViewportBounds();
					return true;
				}
				case InputSample.FreeDrag:
				{
					// The drag position is used as a step and scaled by 1/zoom, so the table moves
					// with the finger at any zoom.
					Vector2 freeStep = input.Position;
					_position.X += freeStep.X * (1f / zoom);
					_position.Y -= freeStep.Y * (1f / zoom);
					CheckViewportBounds();
					return true;
				}
				case InputSample.Zoom:
				{
					// A relative value is added and an absolute one multiplies. Example: zoom 0.2
					// times 0.5 gives 0.1, which is clamped up to 0.12.
					if (input.Relative)
					{
						zoom += input.Value;
					}
					else
					{
						zoom *= input.Value;
					}
					if (zoom > ST_DuelTableScreen.MaxZoom)
					{
						zoom = ST_DuelTableScreen.MaxZoom;
					}
					if (zoom < ST_DuelTableScreen.MinZoom)
					{
						zoom = ST_DuelTableScreen.MinZoom;
					}
					CheckViewportBounds();
					return true;
				}
				default:
				{
					return false;
				}
			}
		}

		public void CheckViewportBounds()
		{
			// Example: with zoom 0.12 and _position.X 0, the left edge is -2000 and the right is
			// 2000. That width, 4000, exceeds 3920, so the centring branch runs.
			ViewportLeft = -_position.X - _touchOffset.X * (1f / zoom);
			ViewportRight = -_position.X + _touchOffset.X * (1f / zoom);
			ViewportTop = _position.Y - _touchOffset.Y * (1f / zoom);
			ViewportBottom = _position.Y + _touchOffset.Y * (1f / zoom);

			float marginTop = 180f;
			float marginBottom = _ads ? 140 : 60;
			// Margins are scaled by 1/zoom so they stay a fixed size on screen.
			float ViewportMinY = ST_DuelTableScreen.MinPositionY - marginTop * (1f / zoom);
			float ViewportMaxY = ST_DuelTableScreen.MaxPositionY + marginBottom * (1f / zoom);

			// First: See if scrolled too far left or right
			if ((ViewportLeft < ST_DuelTableScreen.MinPositionX && ViewportRight > ST_DuelTableScreen.MaxPositionX) ||
				(ViewportRight - ViewportLeft > 3920f))
			{
				// Continuing the example: -400 + -480 = -880, so _position.X rises by 440 and the
				// view overhangs 40 on each side.
				float displaceLeft = ST_DuelTableScreen.MinPositionX - ViewportLeft;
				float displaceRight = ST_DuelTableScreen.MaxPositionX - ViewportRight;
				float displaceTotal = displaceRight + displaceLeft;
				_position.X -= displaceTotal / 2f;
			}
			else
			{
				// Otherwise the view is shifted by the overhang on whichever side it crosses.
				if (ViewportLeft < ST_DuelTableScreen.MinPositionX)
				{
					float screenDisplace = ST_DuelTableScreen.MinPositionX - ViewportLeft;
					_position.X += (0f - screenDisplace);
				}
				if (ViewportRight > ST_DuelTableScreen.MaxPositionX)
				{
					float screenDisplace = ST_DuelTableScreen.MaxPositionX - ViewportRight;
					_position.X += (0f - screenDisplace);
				}
			}

			// Then check y
			if ((ViewportTop < ViewportMinY && ViewportBottom > ViewportMaxY) ||
				(ViewportBottom - ViewportTop > ViewportMaxY - ViewportMinY))
			{
				float displaceDown = ViewportMinY - ViewportTop;
				float displaceUp = ViewportMaxY - ViewportBottom;
				float displaceTotal = displaceUp + displaceDown;
				_position.Y += displaceTotal / 2f;
			}
			else
			{
				if (ViewportTop < ViewportMinY)
				{
					float screenDisplace = ViewportMinY - ViewportTop;
					_position.Y += screenDisplace;
				}
				if (ViewportBottom > ViewportMaxY)
				{
					float screenDisplace = ViewportMaxY - ViewportBottom;
					_position.Y += screenDisplace;
				}
			}
		}

		public override void UpdateLayout(bool ads)
		{
			_ads = ads;

			// The projection takes the portrait size, and the clamp below uses these values
			// together with the current _ads.
			_ortho.X = PortraitRect.Width;
			_ortho.Y = PortraitRect.Height;
			_touchOffset.Y =  PortraitRect.Height / 2;
			// Bounds are checked with the ortho and offset values just taken from PortraitRect.
			CheckViewportBounds();
			
			base.UpdateLayout(ads);
		}
	}
}
