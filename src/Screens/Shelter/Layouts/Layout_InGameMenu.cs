/*
 * In-game menu, reached from a duel: a background, the menu screen, and two permanent captions
 * that are reset on both Initialise and TakeFocus. On each focus, if the layout it came from is
 * modal, Continue is pointed back at that layout. UpdateLayout keeps the bottom caption 20 above
 * the usable bottom.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;

using ALDARO.Screens.ToolTips;
using ALDARO.Screens.Transitions;

namespace ALDARO.Screens.Shelter.Layouts
{
    public class Layout_InGameMenu : LayoutScreen
    {
        public Layout_InGameMenu()
        {
            Children.AddLast(Manager.GetScreen("MenuBackground_01"));
            Children.AddLast(Manager.GetScreen("InGameMenu_01"));

            ToolTips["Top"] = new ToolTip_CaptionPermanent("In-Game Menu!", new Vector2(20, 20));
            ToolTips["Bottom"] = new ToolTip_CaptionPermanent("Drag / flick to move, Tap to select.", new Vector2(460, 780), HAlignment.Right, VAlignment.Bottom);

            MusicTrack = "MUS_loop3";
        }

        public override void Initialise()
        {
            Transitions["Back"] = new TransitionF2B(this, "MainMenuLayout_01");
            Transitions["Tutorial"] = new TransitionF2B(this, "TutorialListLayout_01");
            Transitions["Options"] = new TransitionF2B(this, "SettingsLayout_01");
            // ReturnToMenu and Back both lead to the main menu.
            Transitions["ReturnToMenu"] = new TransitionF2B(this, "MainMenuLayout_01");

            ToolTips["Top"].Reset();
            ToolTips["Bottom"].Reset();

            base.Initialise();
        }

        public override void TakeFocus()
        {
            ToolTips["Top"].Reset();
            ToolTips["Bottom"].Reset();

            // If the previous layout is not modal, Continue keeps whatever value it was given on
            // an earlier focus, or stays unset if it never was.
            LayoutScreen l = Manager.PreviousLayout;
            if (l.IsModal == true)
            {
                Transitions["Continue"] = new TransitionF2B(this, l);
            }

            base.TakeFocus();
        }

        public override void UpdateLayout(bool ads)
        {
            int height = ALDARO_Game.Manager_Platform.VirtualScreenHeight;

            if (ads == true)
                height = height - 80;

            // The bottom caption sits 20 above the usable height, which is 80 less when ads are
            // shown.
            ToolTips["Bottom"].Origin.Y = height - 20;

            base.UpdateLayout(ads);
        }
    }
}
