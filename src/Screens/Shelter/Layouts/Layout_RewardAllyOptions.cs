/*
 * Shows the ally reward choice: the options screen over the menu background, with input blocked
 * behind it. On each focus it sets up and shows the options screen's cards, then captions the
 * layout with the pack name the options screen now holds. The Popup and Scroll transitions lead to
 * layouts that show more about that pack. The Continue and Back targets of those layouts name the
 * options layout. Continue and Back here both lead to the current map's sequence start, which is
 * read again on each visit.
 */
using ALDARO.GrabBag;
using ALDARO.Screens.Shelter.GameplayScreens;
using ALDARO.Screens.ToolTips;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ALDARO.Screens.Shelter.Layouts
{
    public class Layout_RewardAllyOptions : LayoutScreen
    {
        /// <summary>
        /// Fetched by name from the screen manager. The popup and scroll layouts look up the same
        /// name to read PackName.
        /// </summary>
        private RewardAllyOptionsScreen _options;

        public Layout_RewardAllyOptions()
        {
            _options = (RewardAllyOptionsScreen)Manager.GetScreen("RewardAllyOptionsScreen_01");

            Children.AddLast(Manager.GetScreen("MenuBackground_01"));
            Children.AddLast(_options);

            // Replaced on each TakeFocus by a caption that names the pack.
            ToolTips["Character"] = new ToolTip_CaptionPermanent(
                "You have gained an ally.",
                new Vector2(
                    20,
                    20));

            MusicTrack = "MUS_loop7";
            BlockInput = true;
            ShowAds = true;
        }

        public override bool HandleBackButton()
        {
            // Back is left to the options screen, which counts it as Continue.
            return false;
        }

        public override void Initialise()
        {
            Transitions["Popup"] = new Transitions.TransitionFade(
                this,
                "RewardAllyPopupLayout_01");

            Transitions["Scroll"] = new Transitions.TransitionFade(
                this,
                "RewardAllyScrollLayout_01");

            // Repeat goes by name to the options layout with no fade.
            Transitions["Repeat"] = new Transitions.TransitionInstant(
                this,
                "RewardAllyOptionsLayout_01");

            base.Initialise();
        }

        /// <summary>
        /// Sets the same Continue and Back targets as TakeFocus. A caller can use it to point them
        /// at the map that is current now, without the layout taking focus again.
        /// </summary>
        public void UpdateTransitions()
        {
            Transitions["Continue"] = new Transitions.TransitionF2B(
                this,
                ALDARO_Game.Manager_Campaign.CurrentMap.SequenceStart);

            Transitions["Back"] = new Transitions.TransitionFade(
                this,
                ALDARO_Game.Manager_Campaign.CurrentMap.SequenceStart);
        }

        public override void TakeFocus()
        {
            // The cards are set up before the caption is built, so PackName is read after setup.
            _options.SetUpCards();
            _options.Show();

            ToolTips["Character"] = new ToolTip_CaptionPermanent(
                _options.PackName + " has joined your group.",
                new Vector2(
                    20,
                    20));

            base.TakeFocus();

            // Set after base.TakeFocus from the map that is current at this moment, so the
            // destination follows whichever map is active on each visit.
            Transitions["Continue"] = new Transitions.TransitionF2B(
                this,
                ALDARO_Game.Manager_Campaign.CurrentMap.SequenceStart);

            Transitions["Back"] = new Transitions.TransitionFade(
                this,
                ALDARO_Game.Manager_Campaign.CurrentMap.SequenceStart);
        }
    }
}
