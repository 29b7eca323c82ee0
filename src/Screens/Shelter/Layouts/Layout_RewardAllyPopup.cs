/*
 * Shows the ally's card popup over the menu background, and fades back to the ally options layout
 * when the popup completes or Back is pressed. The popup's completion trigger calls Continue,
 * which fires the Continue transition on whatever layout is current. The caption reads the pack
 * name from the options screen each time the layout takes focus.
 */
using ALDARO.GrabBag;
using ALDARO.Screens.ToolTips;
using ALDARO.Screens.Shelter.GameplayScreens;
using ALDARO.Screens.Templates;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ALDARO.Screens.Shelter.Layouts
{
    public class Layout_RewardAllyPopup : LayoutScreen
    {
        public Layout_RewardAllyPopup()
        {
            ST_CardPopUpScreen popup = (ST_CardPopUpScreen)Manager.GetScreen("RewardAllyPopupScreen_01");
            // The popup ends by calling Continue below, so finishing it acts like the Continue
            // transition.
            popup.CompletionTrigger = new Trigger(Continue);

            Children.AddLast(Manager.GetScreen("MenuBackground_01"));
            Children.AddLast(popup);

            ToolTips["Character"] = new ToolTip_CaptionPermanent(
                "You have gained an ally.",
                new Vector2(
                    20,
                    20));

            MusicTrack = "MUS_loop7";
            ShowAds = true;
        }

        public override void Initialise()
        {
            Transitions["Continue"] = new Transitions.TransitionFade(
                this, 
                "RewardAllyOptionsLayout_01");

            Transitions["Back"] = new Transitions.TransitionFade(
                this,
                "RewardAllyOptionsLayout_01");

            base.Initialise();
        }

        private void Continue()
        {
            // Goes through CurrentLayout rather than this, so the transition runs on the layout
            // that is active when the popup finishes.
            CurrentLayout.TriggerTransition("Continue");
        }

        public override void TakeFocus()
        {
            // Looked up by name on every focus, so the caption uses the pack name the options
            // screen holds at that moment.
            RewardAllyOptionsScreen options = (RewardAllyOptionsScreen)Manager.GetScreen("RewardAllyOptionsScreen_01");

            ToolTips["Character"] = new ToolTip_CaptionPermanent(
                "About " + options.PackName + "...",
                new Vector2(
                    20,
                    20));

            base.TakeFocus();
        }
    }
}
