/*
 * Shows the game splash, then fades to the main menu once two seconds have passed and the platform
 * has no ownership update pending. Back goes to the main menu at once. The timer starts on the
 * first Update after focus.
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
    public class Layout_SplashGame : LayoutScreen
    {
        TimeSpan _startTime = TimeSpan.Zero;

        public Layout_SplashGame() : base()
        {
            Children.AddLast(Manager.GetScreen("SplashScreen_01"));
            MusicTrack = "MUS_loop1";
        }

        public override void Initialise()
        {
            Transitions["Timeout"] = new Transitions.TransitionFade(
                this,
                "MainMenuLayout_01");

            Transitions["Back"] = new Transitions.TransitionInstant(
                this,
                "MainMenuLayout_01");
            
            base.Initialise();
        }

        public override void Update(GameTime gameTime)
        {
            // After two seconds, the splash stays up for as long as UpdateOwnershipPending is
            // true, so the main menu is not reached until that check settles.
            if (_startTime == TimeSpan.Zero)
            {
                _startTime = gameTime.TotalGameTime;
            }
            else if ((gameTime.TotalGameTime - _startTime).TotalSeconds >= 2
                && !ALDARO_Game.Manager_Platform.UpdateOwnershipPending)
            {
                TriggerTransition("Timeout");
            }

            base.Update(gameTime);
        }

        public override void TakeFocus()
        {
            // Clearing the start time restarts the wait on each visit.
            _startTime = TimeSpan.Zero;
            base.TakeFocus();
        }
    }
}
