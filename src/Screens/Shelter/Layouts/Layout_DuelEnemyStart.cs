/*
 * Announces the enemy's turn with a turn-change popup over the duel table and a fading tap prompt.
 * TakeFocus resets the timer. Update then records the game time on its first frame and hides the
 * popup card once three seconds have passed since that moment. Continue goes straight to the main
 * duel layout, and UpdateLayout moves the popup and the prompt to fit the height left after ads.
 */
using System;
using Microsoft.Xna.Framework;
using ALDARO.Screens.Templates;
using ALDARO.Screens.Transitions;
using ALDARO.Screens.Shelter.GameplayScreens;
using ALDARO.Screens.ToolTips;

namespace ALDARO.Screens.Shelter.Layouts
{
    /// <summary>
    /// The Duel Screen announcing the enemy's turn.
    /// </summary>
    public class Layout_DuelEnemyStart : LayoutScreen
    {
        #region Fields
        private ST_DuelTableScreen _tableScreen;
        private ShowCardScreen _popup;
        private DuelMenuScreen _duelMenuScreen;

        /// <summary>
        /// Zero means the timer has not started; TakeFocus sets it back to Zero so that each visit
        /// times three seconds from its first Update.
        /// </summary>
        private TimeSpan _startTime = TimeSpan.Zero;
        #endregion

        #region Constructors
        public Layout_DuelEnemyStart()
        {
            _tableScreen = (ST_DuelTableScreen)Manager.GetScreen("DuelTableScreen_01");
            _popup = (ShowCardScreen)Manager.GetScreen("TurnChangeScreen_01");
            _duelMenuScreen = (DuelMenuScreen)Manager.GetScreen("DuelMenu_01");

            Children.AddLast(Manager.GetScreen("DuelBackground_01"));
            Children.AddLast(_tableScreen);
            Children.AddLast(_popup);
            Children.AddLast(Manager.GetScreen("DuelStatusScreen_01"));
            Children.AddLast(_duelMenuScreen);

            ToolTips["Screen"] = new ToolTip_CaptionPermanent("Enemy's turn!", new Vector2(20f, 110f));
            ToolTips["Tap"] = new ToolTip_CaptionFade("Tap to continue...", new Vector2(460f, 780f), HAlignment.Right, VAlignment.Bottom);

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
            Transitions["Continue"] = new TransitionInstant(this, "DuelLayout_01");

            base.Initialise();
        }

        public override void Update(GameTime gameTime)
        {
            // Because Zero marks an unstarted timer, a first frame whose total game time is
            // exactly zero is recorded again on the next frame.
            if (_startTime == TimeSpan.Zero)
            {
                _startTime = gameTime.TotalGameTime;
            }
            else if (gameTime.TotalGameTime - _startTime >= TimeSpan.FromSeconds(3))
            {
                _popup.HideCard();
            }
            base.Update(gameTime);
        }

        public override void TakeFocus()
        {
            _startTime = TimeSpan.Zero;

            ToolTips["Screen"].Reset();
            ToolTips["Tap"].Reset();

            base.TakeFocus();
        }

        public override void UpdateLayout(bool ads)
        {
            int screenHeight = ALDARO_Game.Manager_Platform.VirtualScreenHeight;
            if (ads)
            {
                screenHeight -= 80;
            }

            if (screenHeight < 800)
            {
                int amount = 800 - screenHeight;
                // Unlike the draw layouts, the popup also shifts on Y. With an amount of 80, Y is
                // -20 + (int)(80 * 0.225) = -20 + 18 = -2 and the third component is -40.
                _popup.OffsetMatrix = Matrix.CreateTranslation(0, -20 + (int)(amount * 0.225f), -(int)(amount * 0.5f));
            }
            else
            {
                _popup.OffsetMatrix = Matrix.CreateTranslation(0, -20, 0);
            }

            // The tap prompt stays 20 above the usable bottom.
            ToolTips["Tap"].Origin.Y = screenHeight - 20;
            base.UpdateLayout(ads);
        }
        #endregion

    }
}
