/*
 * Shows the developer splash for two seconds, then fades to the splash layout. Back goes there at
 * once, unless the platform lets the game exit, in which case Back exits. The timer starts at the
 * first Update after focus and restarts on each TakeFocus.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using ALDARO.GrabBag;

namespace ALDARO.Screens.Shelter.Layouts
{
    public class Layout_SplashDev : LayoutScreen
    {
        /// <summary>
        /// Zero marks the timer as not started.
        /// </summary>
        TimeSpan _startTime = TimeSpan.Zero;

        public Layout_SplashDev() : base()
        {
            Children.AddLast(Manager.GetScreen("DevScreen_01"));
            MusicTrack = "MUS_loop1";
        }

        public override void Initialise()
        {
            Transitions["Timeout"] = new Transitions.TransitionFade(
                this,
                "SplashLayout_01");

            Transitions["Back"] = new Transitions.TransitionInstant(
                this,
                "SplashLayout_01");
            
            base.Initialise();
        }

        public override void Update(GameTime gameTime)
        {
            // The first frame only records the start time. Timeout fires from the first frame that
            // comes at least two seconds later.
            if (_startTime == TimeSpan.Zero)
            {
                _startTime = gameTime.TotalGameTime;
            }
            else if ((gameTime.TotalGameTime - _startTime).TotalSeconds >= 2)
            {
                TriggerTransition("Timeout");
            }

            base.Update(gameTime);
        }

        public override bool HandleBackButton()
        {
            // Asks the game to exit, then returns true to report the back press as handled. Where
            // exit is not allowed, the base handling applies.
            if (ALDARO_Game.Manager_Platform.IsExitable)
            {
                ALDARO_Game.Manager_Screen.Game.Exit();
                return true;
            }
            else
            {
                return base.HandleBackButton();
            }
        }

        public override void TakeFocus()
        {
            // Restarts the two-second wait on each visit.
            _startTime = TimeSpan.Zero;
            base.TakeFocus();
        }
    }
}
