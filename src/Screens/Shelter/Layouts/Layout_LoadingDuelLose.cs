/*
 * Loading screen shown after a lost duel; input is blocked and back is not handled. On focus it
 * saves the game, then sends Continue to the nag layout or to the campaign map, depending on the
 * ShowNagScreen flag.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;

using ALDARO.Screens.Shelter.GameplayScreens;
using ALDARO.Screens.Transitions;

namespace ALDARO.Screens.Shelter.Layouts
{
    public class Layout_LoadingDuelLose : LayoutScreen
    {
        public Layout_LoadingDuelLose()
        {
            Children.AddLast(Manager.GetScreen("LoadDuelLose_01"));
            MusicTrack = "MUS_loop6";
            BlockInput = true;
        }

        public override bool HandleBackButton()
        {
            // Returns false without calling the base handler, so this layout never handles back.
            return false;
        }

        public override void TakeFocus()
        {
            // Saving runs on every focus, before the route is chosen.
            ALDARO_Game.Manager_Campaign.STKGame.SaveData();

            if (ALDARO_Game.Manager_Campaign.STKGame.ShowNagScreen == true)
                Transitions["Continue"] = new TransitionF2B(this, "NagLayout_01");
            else
                Transitions["Continue"] = new TransitionF2B(this, "CampaignMapLayout_01");
            
            base.TakeFocus();
        }
    }
}
