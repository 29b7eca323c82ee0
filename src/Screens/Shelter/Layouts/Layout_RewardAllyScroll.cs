/*
 * Shows the ally's cards in a scroll screen, with a continue screen, over the menu background. It
 * fades back to the ally options layout on Continue or Back. Each time it takes focus it shows the
 * continue screen again and rebuilds the caption from the pack name held by the options screen.
 */
using ALDARO.Screens.ToolTips;
using ALDARO.Screens.Shelter.GameplayScreens;
using ALDARO.Screens.Templates;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ALDARO.Screens.Shelter.Layouts
{
    public class Layout_RewardAllyScroll : LayoutScreen
    {
        private RewardAllyContinueScreen _continue;
        private RewardAllyScrollScreen _scroll;

        public Layout_RewardAllyScroll()
        {
            _continue = (RewardAllyContinueScreen)Manager.GetScreen("RewardAllyContinueScreen_01");
            _scroll = (RewardAllyScrollScreen)Manager.GetScreen("RewardAllyScrollScreen_01");

            Children.AddLast(Manager.GetScreen("MenuBackground_01"));
            Children.AddLast(_scroll);
            // Added after the scroll screen. TakeFocus calls Show on it on each visit.
            Children.AddLast(_continue);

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

        public override void TakeFocus()
        {
            // Shown on every visit, not only the first one.
            _continue.Show();

            // Fetched by name rather than kept in a field, so the pack name is whatever the
            // options screen holds at this focus.
            RewardAllyOptionsScreen opt = (RewardAllyOptionsScreen)Manager.GetScreen("RewardAllyOptionsScreen_01");

            ToolTips["Character"] = new ToolTip_CaptionPermanent(
                opt.PackName + "'s cards...",
                new Vector2(
                    20,
                    20));

            base.TakeFocus();
        }
    }
}
