/*
 * Loading screen shown after a won duel; input is blocked and back is not handled. On focus it
 * saves the game, then sends Continue to the reward layout when any reward points are pending, or
 * to the campaign map when there are none.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;

using ALDARO.Screens.Shelter.GameplayScreens;
using ALDARO.Screens.Transitions;

namespace ALDARO.Screens.Shelter.Layouts
{
    public class Layout_LoadingDuelWin : LayoutScreen
    {
        public Layout_LoadingDuelWin()
        {
            Children.AddLast(Manager.GetScreen("LoadDuelWin_01"));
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
            ALDARO_Game.Manager_Campaign.STKGame.SaveData();

            // Only an exact count of zero goes to the map; any other value leads to the reward
            // layout.
            if (ALDARO_Game.Manager_Campaign.NumRewardPoints == 0)
                Transitions["Continue"] = new TransitionF2B(this, "CampaignMapLayout_01");
            else
                Transitions["Continue"] = new TransitionF2B(this, "RewardPlayerLayout_01");

            base.TakeFocus();
        }
    }
}
