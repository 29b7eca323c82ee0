/*
 * Lists the tutorials over the menu background and starts the chosen tutorial sequence with a
 * front-to-back transition. Where there is no device back button, a back screen is added and the
 * caption is right- and bottom-aligned at (460, 112). Otherwise the caption sits at the top left.
 * Back and Continue return to the previous layout only when that layout is modal.
 */
using ALDARO.Screens.ToolTips;

using Microsoft.Xna.Framework;

namespace ALDARO.Screens.Shelter.Layouts
{
    public class Layout_TutorialList : LayoutScreen
    {
        public Layout_TutorialList()
        {
            // Not modal, so the settings layout's Back will not return here.
            IsModal = false;

            Children.AddLast(Manager.GetScreen("MenuBackground_01"));
            Children.AddLast(Manager.GetScreen("TutorialListScreen_01"));

            
            if (!ALDARO_Game.Manager_Platform.UseDeviceBackButton)
            {
                Children.AddLast(Manager.GetScreen("BackScreen_01"));
                ToolTips["Top"] = new ToolTip_CaptionPermanent(
                "Tutorials",
                new Vector2(
                    460,
                    112),
                HAlignment.Right,
                VAlignment.Bottom);
            }
            else
            {
                ToolTips["Top"] = new ToolTip_CaptionPermanent(
                "Tutorials",
                new Vector2(
                    20,
                    20));
            }

            
        }

        public override void Initialise()
        {
            Transitions["Scavenging"] = new Transitions.TransitionF2B(
                this,
                "SequenceTutorialScavenging_01");

            Transitions["Duelling"] = new Transitions.TransitionF2B(
                this,
                "SequenceTutorialDuelling_01");

            Transitions["Cards"] = new Transitions.TransitionF2B(
                this,
                "SequenceTutorialCards_01");

            ToolTips["Top"].Reset();

            base.Initialise();
        }

        public override void TakeFocus()
        {
            LayoutScreen prev = Manager.PreviousLayout;

            // With a modal predecessor, both Back and Continue return to it. With a non-modal
            // predecessor, neither is set here.
            if(prev.IsModal)
            {
                Transitions["Back"] = new Transitions.TransitionF2B(
                    this,
                    prev);
                Transitions["Continue"] = new Transitions.TransitionF2B(
                    this,
                    prev);
            }

            base.TakeFocus();
        }
    }
}
