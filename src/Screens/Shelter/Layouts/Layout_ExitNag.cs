/*
 * Shows the exit screen with input blocked and refuses the back button; three seconds after its
 * first update it exits the game.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;

using ALDARO.Screens.ToolTips;
using ALDARO.Screens.Transitions;

namespace ALDARO.Screens.Shelter.Layouts
{
    public class Layout_ExitNag : LayoutScreen
    {
        public Layout_ExitNag()
        {
            BlockInput = true;
            Children.AddLast(Manager.GetScreen("ExitScreen_01"));
            MusicTrack = "MUS_loop1";
        }
        /// <summary>
        /// Zero means not started; the first Update records the start time.
        /// </summary>
        TimeSpan _startTime = TimeSpan.Zero;

        public override bool HandleBackButton()
        {
            // Returning true takes the back press, so the layout cannot be left before the game
            // exits.
            return true;
        }

        public override void Update(GameTime gameTime)
        {
            if (_startTime == TimeSpan.Zero)
            {
                _startTime = gameTime.TotalGameTime;
            }
            else if ((gameTime.TotalGameTime - _startTime).TotalSeconds >= 3)
            {
                // Game.Exit is called on every frame from three seconds onward, because nothing
                // stops the timer.
                ALDARO_Game.Manager_Screen.Game.Exit();
            }

            base.Update(gameTime);
        }
    }
}
