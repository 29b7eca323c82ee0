/*
 * Shows a black screen for about one second, then fades to the first-play tutorial sequence. Back
 * goes there at once. The timer starts on the first Update after focus, not on TakeFocus.
 */
using System;

using ALDARO.GrabBag;
using ALDARO.Screens.Templates;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ALDARO.Screens.Shelter.Layouts
{
    public class Layout_Spacer30s : LayoutScreen
    {
        /// <summary>
        /// Zero means not started; the first Update stores the game time here.
        /// </summary>
        TimeSpan _startTime = TimeSpan.Zero;

        public Layout_Spacer30s()
        {
            Children.AddLast(Manager.GetScreen("BlackScreen_01"));
        }

        public override void Initialise()
        {
            Transitions["Timeout"] = new Transitions.TransitionFade(
                this,
                "SequenceTutorialFirstPlay_01");

            Transitions["Back"] = new Transitions.TransitionInstant(
                this,
                "SequenceTutorialFirstPlay_01");

            base.Initialise();
        }

        public override void Update(GameTime gameTime)
        {
            // Worked case: the first Update comes at 10.0 s and stores 10.0. The first Update at
            // or after 11.0 s triggers Timeout.
            if (_startTime == TimeSpan.Zero)
            {
                _startTime = gameTime.TotalGameTime;
            }
            else if ((gameTime.TotalGameTime - _startTime).TotalSeconds >= 1)
            {
                TriggerTransition("Timeout");
            }

            base.Update(gameTime);
        }

        public override void TakeFocus()
        {
            // Clearing the start time restarts the one-second wait on every visit.
            _startTime = TimeSpan.Zero;
            base.TakeFocus();
        }
    }
}
