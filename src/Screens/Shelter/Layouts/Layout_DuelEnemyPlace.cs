/*
 * Shows the enemy placing cards, with the place popup, the dice roll screen and a status caption
 * reporting whether the roll succeeded. On focus it reads the dice screen's RollWin to set the
 * status text. While drawing, it prints the current duel's enemy roll modifier with its sign,
 * using a font loaded in Load and released in UnloadContent. UpdateLayout moves the place popup
 * and the status caption to fit the height left after ads.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ALDARO.Screens.Templates;
using ALDARO.Screens.Transitions;
using ALDARO.Screens.Shelter.GameplayScreens;
using ALDARO.Screens.ToolTips;

namespace ALDARO.Screens.Shelter.Layouts
{
    /// <summary>
    /// The Duel Screen where the enemy places their cards.
    /// </summary>
    public class Layout_DuelEnemyPlace : LayoutScreen
    {
        #region Fields
        private ST_DuelTableScreen _tableScreen;
        private ST_CardPopUpScreen _placeScreen;
        private DuelMenuScreen _duelMenuScreen;

        /// <summary>
        /// Loaded in Load and set to null in UnloadContent; DrawContents uses it only when the
        /// modifier is non-zero.
        /// </summary>
        private SpriteFont _font;
        /// <summary>
        /// Fixed position where the modifier text is drawn; UpdateLayout does not move it.
        /// </summary>
        private Vector2 _origin = new Vector2(380, 680);
        #endregion

        #region Constructors
        public Layout_DuelEnemyPlace()
        {
            _tableScreen = (ST_DuelTableScreen)Manager.GetScreen("DuelTableScreen_01");
            _placeScreen = (ST_CardPopUpScreen)Manager.GetScreen("DuelEnemyPlaceScreen_01");
            _duelMenuScreen = (DuelMenuScreen)Manager.GetScreen("DuelMenu_01");

            Children.AddLast(Manager.GetScreen("DuelBackground_01"));
            Children.AddLast(_tableScreen);
            Children.AddLast(_placeScreen);
            Children.AddLast(Manager.GetScreen("DiceRollScreen_01"));
            Children.AddLast(Manager.GetScreen("DuelStatusScreen_01"));
            Children.AddLast(_duelMenuScreen);

            ToolTips["Screen"] = new ToolTip_CaptionPermanent("The enemy places their cards...", new Vector2(20f, 110f));
            // A fading caption whose text is replaced in TakeFocus and whose Y is replaced in
            // UpdateLayout.
            ToolTips["Status"] = new ToolTip_CaptionFade("Status...", new Vector2(20f, 780f), HAlignment.Left, VAlignment.Bottom);

            MusicTrack = "MUS_loop6";
            Context = "Duel";

            ShowAds = true;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Used to handle Back Button processing
        /// </summary>
        /// <returns>True means interupt normal BackButton processing, False for normal processing</returns>
        public override bool HandleBackButton()
        {
            if (_duelMenuScreen.ButtonState == ST_ButtonScreen.State.Visible)
            {
                _duelMenuScreen.Hide();
                return true;
            }

            return base.HandleBackButton();
        }

        public override void Initialise()
        {
            Transitions["Back"] = new TransitionF2B(this, "InGameMenuLayout_01");

            Transitions["Continue"] = new TransitionFade(this, "DuelLayout_01");
            Transitions["Skip"] = new TransitionInstant(this, "DuelLayout_01");

            base.Initialise();
        }

        public override void TakeFocus()
        {
            // The base focus handling runs first; the roll result is read afterwards to choose the
            // status text, and then both captions are reset.
            base.TakeFocus();

            ST_DiceRollScreen diceRollScreen = (ST_DiceRollScreen)ALDARO_Game.Manager_Screen.GetScreen("DiceRollScreen_01");
            if (diceRollScreen.RollWin)
            {
                ToolTips["Status"].Text = "SUCCESS!";
            }
            else
            {
                ToolTips["Status"].Text = "Failed...";
            }
            ToolTips["Screen"].Reset();
            ToolTips["Status"].Reset();
        }

        public override void LoseFocus()
        {
            base.LoseFocus();
        }

        protected override void Load(Microsoft.Xna.Framework.Content.ContentManager content)
        {
            _font = content.Load<SpriteFont>("Fonts/BMF_FeatureLarge");

            base.Load(content);
        }

        public override void UnloadContent()
        {
            _font = null;

            base.UnloadContent();
        }

        protected override void DrawContents(SpriteBatch spriteBatch)
        {
            // Example: a modifier of 3 draws "+3", a modifier of -2 draws "-" followed by
            // Math.Abs(-2), giving "-2", and 0 draws nothing.
            int modifier = ALDARO_Game.Manager_Campaign.CurrentDuel.EnemyRollModifier;

            if (modifier != 0)
            {
                string modString = "";

                if (modifier > 0)
                {
                    modString = "+";
                }
                else
                {
                    modString = "-";
                }

                // The sign comes from the branch above, so only the magnitude is appended, which
                // avoids a doubled minus.
                modString += Math.Abs(modifier).ToString();

                // Issued before base.DrawContents, so anything the base draws in this batch comes
                // after the modifier text.
                spriteBatch.DrawString(_font, modString, _origin, Color.White);
            }

            base.DrawContents(spriteBatch);
        }

        public override void UpdateLayout(bool ads)
        {
            int screenHeight = ALDARO_Game.Manager_Platform.VirtualScreenHeight;
            if (ads)
            {
                screenHeight -= 80;
            }

            // A shortfall below 800 is halved and truncated into the third translation component,
            // for example 80 short gives (0, -20, -40).
            if (screenHeight < 800)
            {
                int amount = 800 - screenHeight;
                _placeScreen.OffsetMatrix = Matrix.CreateTranslation(0, -20, -(int)(amount * 0.5f));
            }
            else
            {
                _placeScreen.OffsetMatrix = Matrix.CreateTranslation(0, -20, 0);
            }

            // The status caption sits 20 above the usable bottom, for example at 700 when an 800
            // screen loses 80 to ads.
            ToolTips["Status"].Origin.Y = screenHeight - 20;

            base.UpdateLayout(ads);
        }
        #endregion
    }
}
