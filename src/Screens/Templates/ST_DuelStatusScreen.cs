/*
 * Draws the current duel's status strip: a background, an end-turn button while Enabled, and the
 * player's health and action points. A short click on the button shows or hides the duel menu. A
 * long click ends the turn, but only while the duel is in the "PlayerPlay" state. The duel is read
 * from the campaign manager on every access. The menu screen is looked up by name in Initialise,
 * which must run before clicks arrive.
 */
using ALDARO.Input;
using ALDARO.Screens;
using ALDARO.GrabBag;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using ALDARO.Screens.Shelter.GameplayScreens;
using ALDARO.GameLogic;
using ALDARO.Cards.GameCards;

namespace ALDARO.Screens.Templates
{
	public class ST_DuelStatusScreen : Screen
	{
		#region STATICS

		/// <summary>
		/// Textures and font are static, so every instance shares them; _staticLoaded makes
		/// LoadStatic load them only once, and DrawContents draws nothing until it is set.
		/// </summary>
		private static Texture2D _background;

		private static Texture2D _buttonEndTurn;

		private static SpriteFont _font;

		private static bool _staticLoaded = false;

		#endregion

		private DuelMenuScreen _duelMenu;

		public bool Enabled { get; set; }

		private Duel Duel
		{
			get { return ALDARO_Game.Manager_Campaign.CurrentDuel; }
		}

		private Vector2 _originHealth = new Vector2(72, 24);

		private Vector2 _originAP = new Vector2(252, 24);

		private Rectangle _bounds = new Rectangle(0, 0, 480, 120);

		/// <summary>
		/// The button is the right-hand 120x120 square of the 480x120 strip, x from 360 to 480.
		/// </summary>
		private Rectangle _endTurn = new Rectangle(360, 0, 120, 120);

		public ST_DuelStatusScreen()
		{
			ConsumeInput = false;
			Enabled = true;

			LocalInputs = InputSample.Click |
				InputSample.LongClick;

			IsPersistant = true;
		}

		protected override bool HandleNewInputLocal(InputHandler input, InputSample sample)
		{
			// While disabled, both clicks fall through unhandled, and DrawContents also hides the
			// button.
			if (!Enabled)
			{
				return false;
			}

			bool consumed = false;

			switch (sample)
			{
				case InputSample.Click: // End turn press
				{
					if (EDC.IsPointInsideRectangle(input.Position, _endTurn))
					{
						ALDARO_Game.Manager_Audio.PlayEffect("SFX_hit_hard");

						// Toggles the menu: it is shown only from Hidden, and any other button
						// state hides it.
						if (_duelMenu.ButtonState == ST_ButtonScreen.State.Hidden)
						{
							_duelMenu.ShowMenu();
						}
						else
						{
							_duelMenu.HideMenu();
						}
						consumed = true;
					}
					if (!consumed)
					{
						return false;
					}
					return true;
				}
				case InputSample.LongClick: // End turn
				{
					Duel duel = ALDARO_Game.Manager_Campaign.CurrentDuel;
					// Ending the turn means flagging the entry for the current state as Complete
					// in duel.States.
					if (duel != null && (duel.CurrentState == "PlayerPlay") &&
						EDC.IsPointInsideRectangle(input.Position, _endTurn))
					{
						duel.States[duel.CurrentState].Complete = true;
						ALDARO_Game.Manager_Audio.PlayEffect("SFX_hit_hard");
						consumed = true;
					}
					if (!consumed)
					{
						return false;
					}
					return true;
				}
				default:
				{
					return false;
				}
			}
		}

		public override void Initialise()
		{
			// Click handling dereferences _duelMenu, so this lookup must happen before any input
			// is handled.
			_duelMenu = (DuelMenuScreen)Manager.GetScreen("DuelMenu_01");

			base.Initialise();
		}

		protected override void LoadStatic(ContentManager content)
		{
			if (!_staticLoaded)
			{
				_background = content.Load<Texture2D>("Textures/Menus/DuelScreen/TEX_GUI_DuelStatusBG");
				_buttonEndTurn = content.Load<Texture2D>("Textures/Menus/DuelScreen/TEX_GUI_ButtonEndTurn");

				_font = content.Load<SpriteFont>("Fonts/BMF_FeatureLarge");

				_staticLoaded = true;
			}

			base.LoadStatic(content);
		}

		public override void Update(GameTime gameTime)
		{
			base.Update(gameTime);
		}

		protected override void DrawContents(SpriteBatch spriteBatch)
		{
			if (_staticLoaded)
			{
				spriteBatch.Draw(_background, _bounds, Color.White);
				if (Enabled)
				{
					spriteBatch.Draw(_buttonEndTurn, _endTurn, Color.White);
				}
				if (Duel != null)
				{
					string playerHealth;
					// "D2" pads to at least two digits: 7 becomes "07" and 123 stays "123"; a
					// negative value is shown as "--".
					if (Duel.PlayerHealth >= 0)
					{
						playerHealth = Duel.PlayerHealth.ToString("D2");
					}
					else
					{
						playerHealth = "--";
					}
					string playerAP;
					if (Duel.PlayerAP >= 0)
					{
						playerAP = Duel.PlayerAP.ToString("D2");
					}
					else
					{
						playerAP = "--";
					}
					spriteBatch.DrawString(_font, playerHealth, _originHealth, Color.White);
					spriteBatch.DrawString(_font, playerAP, _originAP, Color.White);
				}
			}

			base.DrawContents(spriteBatch);
		}
	}
}
