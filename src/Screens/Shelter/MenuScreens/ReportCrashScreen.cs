/*
 * Shows a crash screen with two buttons. One opens an email to support with DebugMessage as the
 * body and then returns; the other returns directly. Returning clears DebugMessage and fires the
 * layout's "Continue" transition.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Content;

using ALDARO.Screens.Templates;

namespace ALDARO.Screens.Shelter.MenuScreens
{
    internal class ReportCrashScreen : ST_ButtonScreen
    {
        /// <summary>
        /// Read as the email body in Report and set to null by ReturnToMenu, so each report carries
        /// only the message set since the last return.
        /// </summary>
        public string DebugMessage;

        Rectangle _boundaryContinue = new Rectangle(120, 620, 240, 60);
        Rectangle _boundaryCancel = new Rectangle(120, 700, 240, 60);
        public ReportCrashScreen()
            : base()
        {
            Buttons.Add(new TextureButton(_boundaryContinue, @"Textures/Menus/Reward/TEX_GUI_ButtonContinue", Report));
            Buttons.Add(new TextureButton(_boundaryCancel, @"Textures/Menus/DuelScreen/TEX_GUI_ButtonCancel", ReturnToMenu));
            ButtonState = State.Visible;
            HideOnPress = false;
        }
        private void Report()
        {
            ALDARO_Game.Manager_Platform.OpenEmail("support@studio.example", "[SHELTER-AUTO]Shelter Crash Report", DebugMessage);
            // Returns after opening the email, so the message is cleared and the layout moves on
            // in both paths.
            ReturnToMenu();
        }
        private void ReturnToMenu()
        {
            DebugMessage = null;
            CurrentLayout.TriggerTransition("Continue");
        }
        public override void UpdateLayout(bool ads)
        {
            // Ad layout is refused outright: asking for it throws instead of rearranging the
            // screen.
            if (ads)
            {
                throw new InvalidOperationException("Ads should not be displayed on crash screen");
            }

            base.UpdateLayout(ads);
        }
    }
}
