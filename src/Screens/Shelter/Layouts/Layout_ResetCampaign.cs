/*
 * Confirmation page for clearing the campaign: the campaign-reset background, the reset screen,
 * and four permanent captions that warn the story place and deck will be lost. Continue and Back
 * both return to the main menu. TakeFocus only calls the base class.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;

using ALDARO.Screens.ToolTips;
using ALDARO.Screens.Transitions;

namespace ALDARO.Screens.Shelter.Layouts
{
    public class Layout_ResetCampaign : LayoutScreen
    {
        public Layout_ResetCampaign()
        {
            Children.AddLast(Manager.GetScreen("CampaignResetBackground_01"));
            Children.AddLast(Manager.GetScreen("CampaignResetScreen_01"));

            // The four warnings are laid out like the crash-report captions, alternating left and
            // middle as they go down.
            ToolTips["Confirm"] = new ToolTip_CaptionPermanent("Are you sure you want to clear your campaign?", new Vector2(20,20));
            ToolTips["LoseStory"] = new ToolTip_CaptionPermanent("You will lose your place in the story...", new Vector2(210, 280));
            ToolTips["LoseDeck"] = new ToolTip_CaptionPermanent("Your dueling deck will be wiped...", new Vector2(20, 360));
            ToolTips["Instructions"] = new ToolTip_CaptionPermanent("Press confirm to wipe, or the back button to cancel.", new Vector2(220, 440));

            MusicTrack = "MUS_loop1";
        }

        public override void Initialise()
        {
            // Confirming and cancelling both return to the main menu.
            Transitions["Continue"] = new TransitionF2B(this, "MainMenuLayout_01");
            Transitions["Back"] = new TransitionF2B(this, "MainMenuLayout_01");

            base.Initialise();
        }

        public override void TakeFocus()
        {
            // Adds nothing beyond the base behaviour.
            base.TakeFocus();
        }
    }
}
