/*
 * Preview of the player cards: a menu background, the preview screen, a permanent title and a
 * fading hint. Both captions are reset on Initialise and again on every TakeFocus, so the hint
 * fades again on each visit. The only transition is Back, to the main menu.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;

using ALDARO.Screens.ToolTips;
using ALDARO.Screens.Transitions;

namespace ALDARO.Screens.Shelter.Layouts
{
    public class Layout_PreviewPlayerCards : LayoutScreen
    {
        public Layout_PreviewPlayerCards()
        {
            Children.AddLast(Manager.GetScreen("MenuBackground_01"));
            Children.AddLast(Manager.GetScreen("PreviewPlayerCards_01"));

            ToolTips["Top"] = new ToolTip_CaptionPermanent("Player Cards (Preview)", new Vector2(20, 20));
            // The fading caption is positioned at a fixed 780, and unlike the menus this layout
            // has no UpdateLayout that moves it.
            ToolTips["Bottom"] = new ToolTip_CaptionFade("Drag / flick to move, Press back to return to menu.", new Vector2(460, 780), HAlignment.Right, VAlignment.Bottom);

            MusicTrack = "MUS_loop3";
        }

        public override void Initialise()
        {
            // Back is the only transition registered here.
            Transitions["Back"] = new TransitionF2B(this, "MainMenuLayout_01");

            ToolTips["Top"].Reset();
            ToolTips["Bottom"].Reset();

            base.Initialise();
        }

        public override void TakeFocus()
        {
            ToolTips["Top"].Reset();
            ToolTips["Bottom"].Reset();

            base.TakeFocus();
        }
    }
}
