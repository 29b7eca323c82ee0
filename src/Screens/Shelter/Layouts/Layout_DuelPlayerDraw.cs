/*
 * Shows the card-draw screen over the duel table while the player draws, with a fixed caption.
 * Unlike the enemy draw layout, Continue and Skip lead to the player's play layout rather than
 * back to the main duel layout. Leaving focus unloads the draw screen. UpdateLayout shifts the
 * draw screen when the height left after ads is under 800.
 */
using Microsoft.Xna.Framework;
using ALDARO.Screens.Templates;
using ALDARO.Screens.Transitions;
using ALDARO.Screens.Shelter.GameplayScreens;
using ALDARO.Screens.ToolTips;

namespace ALDARO.Screens.Shelter.Layouts
{
    /// <summary>
    /// The Duel Screen where the player draws new cards.
    /// </summary>
    public class Layout_DuelPlayerDraw : LayoutScreen
    {
        #region Fields
        private ST_DuelTableScreen _tableScreen;
        private ST_CardDrawScreen _drawScreen;
        private DuelMenuScreen _duelMenuScreen;
        #endregion

        #region Constructors
        public Layout_DuelPlayerDraw()
        {
            _tableScreen = (ST_DuelTableScreen)Manager.GetScreen("DuelTableScreen_01");
            _drawScreen = (ST_CardDrawScreen)Manager.GetScreen("GameCardDraw_01");
            _duelMenuScreen = (DuelMenuScreen)Manager.GetScreen("DuelMenu_01");

            Children.AddLast(Manager.GetScreen("DuelBackground_01"));
            Children.AddLast(_tableScreen);
            Children.AddLast(_drawScreen);
            Children.AddLast(Manager.GetScreen("DuelStatusScreen_01"));
            Children.AddLast(_duelMenuScreen);

            // Permanent caption at a fixed position; TakeFocus resets it on each visit.
            ToolTips["Screen"] = new ToolTip_CaptionPermanent(
                "The player draws new cards", new Vector2(20f, 110f));

            MusicTrack = "MUS_loop4";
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
            // Only an open menu intercepts the back button; otherwise the base handling applies.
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

            // Both keys lead to the play layout and differ only in the transition type.
            Transitions["Continue"] = new TransitionFade(this, "DuelPlayerPlayLayout_01");
            Transitions["Skip"] = new TransitionInstant(this, "DuelPlayerPlayLayout_01");

            base.Initialise();
        }

        public override void TakeFocus()
        {
            ToolTips["Screen"].Reset();

            base.TakeFocus();
        }

        public override void LoseFocus()
        {
            // The draw screen is looked up by name and its content is unloaded on every focus
            // loss.
            ST_CardDrawScreen drawScreen = (ST_CardDrawScreen)Manager.GetScreen("GameCardDraw_01");
            drawScreen.UnloadContent();

            base.LoseFocus();
        }

        public override void UpdateLayout(bool ads)
        {
            // Example: 800 with ads becomes 720, giving an amount of 80 and a translation of (0,
            // -20, -40); 800 or more gives (0, -20, 0).
            int screenHeight = ALDARO_Game.Manager_Platform.VirtualScreenHeight;
            if (ads)
            {
                screenHeight -= 80;
            }

            if (screenHeight < 800)
            {
                int amount = 800 - screenHeight;
                _drawScreen.OffsetMatrix = Matrix.CreateTranslation(0, -20, -(int)(amount * 0.5f));
            }
            else
            {
                _drawScreen.OffsetMatrix = Matrix.CreateTranslation(0, -20, 0);
            }
            base.UpdateLayout(ads);
        }
        #endregion

    }
}
