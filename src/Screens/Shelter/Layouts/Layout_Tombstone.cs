/*
 * Shows a static load screen for about one second, then returns to the layout that was active
 * before it. Taking focus records that layout as the Continue target. The back button is
 * swallowed, so the wait cannot be cut short.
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
    public class Layout_Tombstone : LayoutScreen
    {
        TimeSpan _startTime = TimeSpan.Zero;

        public Layout_Tombstone()
        {
            Children.AddLast(Manager.GetScreen("StaticLoadScreen_01"));

            IsModal = false;
            // Not modal, so layouts that return only to a modal predecessor will not target this
            // one.
            IsPersistant = true;
        }

        public override bool HandleBackButton()
        {
            //Disable backbutton
            return true;
        }

        public override void TakeFocus()
        {
            _startTime = TimeSpan.Zero;
            LayoutScreen previousLayout = Manager.PreviousLayout;

            // Skipped when the previous layout is this one, so Continue never points back at
            // itself and keeps its earlier target.
            if(previousLayout != this)
            {
                Transitions["Continue"] = new Transitions.TransitionF2B(
                    this,
                    previousLayout);
            }

            base.TakeFocus();
        }

        public override void Update(GameTime gameTime)
        {
            // The first Update records the time. Continue fires from the first frame that comes
            // one second or more later.
            if (_startTime == TimeSpan.Zero)
            {
                _startTime = gameTime.TotalGameTime;
            }
            else if ((gameTime.TotalGameTime - _startTime).TotalSeconds >= 1)
            {
                TriggerTransition("Continue");
            }

            base.Update(gameTime);
        }
    }
}
