/*
 * Lets the player pick rewards one at a time from a list, with a popup screen added over it. On
 * each focus the caption's height depends on whether ads are shown. The Continue target is chosen
 * from the campaign's remaining reward points. With two or more points, Continue reopens the
 * reward layout by name at once for another pick. Otherwise it leaves for the nag layout or the
 * campaign map.
 */
using ALDARO.Screens.Templates;
using ALDARO.Screens.ToolTips;
using ALDARO.Screens.Shelter.GameplayScreens;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ALDARO.Screens.Shelter.Layouts
{
    public class Layout_RewardPlayer : LayoutScreen
    {
        private RewardPlayerListScreen _rewards;

        public Layout_RewardPlayer()
        {
            _rewards = (RewardPlayerListScreen)Manager.GetScreen("RewardPlayerListScreen_01");

            Children.AddLast(Manager.GetScreen("MenuBackground_01"));
            Children.AddLast(_rewards);
            // Added last, after the list screen.
            Children.AddLast(Manager.GetScreen("RewardPlayerPopupScreen_01"));

            ToolTips["Top"] = new ToolTip_CaptionPermanent(
                "Choose a reward...",
                new Vector2(
                    20,
                    20));
            
            MusicTrack = "MUS_loop7";
            ShowAds = true;
        }

        public override void Initialise()
        {
            Transitions["Back"] = new Transitions.TransitionF2B(
                this,
                "InGameMenuLayout_01");

            ToolTips["Top"].Reset();

            base.Initialise();
        }

        public override void TakeFocus()
        {
            // With ads shown the caption sits at y 8 instead of 20. The constructor sets ShowAds
            // to true, so this branch is taken unless ShowAds is changed later.
            if (ShowAds)
            {
                ToolTips["Top"] = new ToolTip_CaptionPermanent(
                    "Choose a reward...",
                    new Vector2(
                        20,
                        8));
            }
            else
            {
                ToolTips["Top"] = new ToolTip_CaptionPermanent(
                    "Choose a reward...",
                    new Vector2(
                        20,
                        20));
            }
            
            // Worked case: with 3 points, Continue is an instant switch to RewardPlayerLayout_01.
            // With 1 or 0 points, it fades to the nag layout when the game asks for it, and to the
            // campaign map otherwise.
            if (ALDARO_Game.Manager_Campaign.NumRewardPoints <= 1)
            {
                //revert back to map if reward mode is complete

                if (((ALDARO_Game)ALDARO_Game.Manager_Campaign.Game).ShowNagScreen)
                {
                    Transitions["Continue"] = new Transitions.TransitionF2B(
                        this,
                        "NagLayout_01");
                }
                else
                {
                    Transitions["Continue"] = new Transitions.TransitionF2B(
                        this,
                        "CampaignMapLayout_01");
                }
            }
            else
            {
                Transitions["Continue"] = new Transitions.TransitionInstant(
                    this,
                    "RewardPlayerLayout_01");
            }

            base.TakeFocus();
        }
    }
}
