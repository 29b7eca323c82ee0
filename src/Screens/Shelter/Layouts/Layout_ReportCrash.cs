/*
 * Crash-report page: the campaign-reset background, the report screen, and four permanent captions
 * at fixed positions that ask the player to send a report or cancel. Continue and Back both lead
 * to the main menu. The layout has no focus, update or layout overrides, so the captions never
 * move and are not reset here.
 */
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;

using ALDARO.Screens.ToolTips;
using ALDARO.Screens.Transitions;

namespace ALDARO.Screens.Shelter.Layouts
{
    public class Layout_ReportCrash : LayoutScreen
    {
        public Layout_ReportCrash()
        {
            Children.AddLast(Manager.GetScreen("CampaignResetBackground_01"));
            Children.AddLast(Manager.GetScreen("ReportCrashScreen_01"));

            // Captions are placed at fixed coordinates that alternate between the left and the
            // middle of the screen, going down.
            ToolTips["Fatal"] = new ToolTip_CaptionPermanent("Hrrrnnnnkkkk!!! Fatal Error!", new Vector2(20, 20));
            ToolTips["Report"] = new ToolTip_CaptionPermanent("I can't go on, but if you pass on the story of how I died, together we could save another from the same fate.", new Vector2(210, 280));
            ToolTips["Send"] = new ToolTip_CaptionPermanent("Hit continue to send an email to Support...", new Vector2(20, 440));
            ToolTips["Cancel"] = new ToolTip_CaptionPermanent("...Or press cancel to return to the main menu.", new Vector2(220, 520));

            MusicTrack = "MUS_loop1";
        }

        public override void Initialise()
        {
            // Both transitions share a destination, so sending and cancelling end in the same
            // place.
            Transitions["Continue"] = new TransitionF2B(this, "MainMenuLayout_01");
            Transitions["Back"] = new TransitionF2B(this, "MainMenuLayout_01");

            base.Initialise();
        }
    }
}
