/*
 * Opens the player's turn by showing the table, a turn-change popup, the status screen and the
 * duel menu, along with a permanent caption and a fading tap prompt. Update starts a timer on its
 * first frame after focus and hides the popup card once three seconds have passed. TakeFocus
 * resets the timer and both tooltips, so each turn runs through this again. UpdateLayout moves the
 * popup and the tap prompt to fit the usable height.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;

using ALDARO.Screens.ToolTips;
using ALDARO.Screens.Shelter.GameplayScreens;
using ALDARO.Screens.Templates;
using ALDARO.Screens.Transitions;

namespace ALDARO.Screens.Shelter.Layouts
{
    public class Layout_DuelPlayerStart : LayoutScreen
    {
        /// <summary>
        /// TimeSpan.Zero means the timer has not started; the first Update after TakeFocus stores
        /// the current game time.
        /// </summary>
        TimeSpan _startTime = TimeSpan.Zero;

        ShowCardScreen _popup;
        ST_DuelTableScreen _tableScreen;
        DuelMenuScreen _duelMenuScreen;

        public Layout_DuelPlayerStart()
        {
            _tableScreen = (ST_DuelTableScreen)Manager.GetScreen("DuelTableScreen_01");
            _popup = (ShowCardScreen)Manager.GetScreen("TurnChangeScreen_01");
            _duelMenuScreen = (DuelMenuScreen)Manager.GetScreen("DuelMenu_01");

            Children.AddLast(Manager.GetScreen("DuelBackground_01"));
            Children.AddLast(_tableScreen);
            Children.AddLast(_popup);
            Children.AddLast(Manager.GetScreen("DuelStatusScreen_01"));
            Children.AddLast(_duelMenuScreen);

            ToolTips["Screen"] = new ToolTip_CaptionPermanent("Player's turn!", new Vector2(20, 110));
            ToolTips["Tap"] = new ToolTip_CaptionFade("Tap to continue...", new Vector2(460, 780), HAlignment.Right, VAlignment.Bottom);

            MusicTrack = "MUS_loop4";
            Context = "Duel";
            ShowAds = true;
        }

        /// <summary>
        /// A visible duel menu takes the back press; otherwise the base handler decides.
        /// </summary>
        public override bool HandleBackButton()
        {
            if (_duelMenuScreen.ButtonState == ST_ButtonScreen.State.Visible)
            {
                _duelMenuScreen.Hide();
                return true;
            }
            else
            {
                return base.HandleBackButton();
            }
        }

        public override void Initialise()
        {
            Transitions["Back"] = new TransitionF2B(this, "InGameMenuLayout_01");
            // Continue switches instantly to the main duel layout.
            Transitions["Continue"] = new TransitionInstant(this, "DuelLayout_01");

            base.Initialise();
        }

        public override void Update(GameTime gameTime)
        {
            if (_startTime == TimeSpan.Zero)
            {
                _startTime = gameTime.TotalGameTime;
            }
            else if ((gameTime.TotalGameTime - _startTime).TotalSeconds >= 3)
            {
                // Once three seconds have passed, HideCard is called on every frame, not just
                // once.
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
            int height = ALDARO_Game.Manager_Platform.VirtualScreenHeight;

            if (ads == true)
                height = height - 80;

            if (height < 800)
            {
                int delta = 800 - height;
                // Example: a height of 750 gives a delta of 50, so Y = -20 + (int)11.25 = -9 and Z
                // = -(int)25 = -25; at 800 or more the popup only moves up by 20.
                _popup.OffsetMatrix = Matrix.CreateTranslation(0, -20 + (int)(delta * 0.225f), -(int)(delta * 0.5f));
            }
            else
            {
                _popup.OffsetMatrix = Matrix.CreateTranslation(0, -20, 0);
            }

            // Keeps the tap prompt 20 above the bottom of the usable height.
            ToolTips["Tap"].Origin.Y = height - 20;

            base.UpdateLayout(ads);
        }
    }
}
