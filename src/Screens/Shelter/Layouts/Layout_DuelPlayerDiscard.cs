/*
 * Lets the player choose a card to discard from a scrolling list, with a cancel screen and a
 * permanent prompt near the bottom. The layout accepts click, free drag and drag release input.
 * The back button closes the menu if it is open. Otherwise it cancels the discard and triggers
 * Continue back to the main duel layout before the base handling runs.
 */
using Microsoft.Xna.Framework;
using ALDARO.Screens.Templates;
using ALDARO.Screens.Transitions;
using ALDARO.Screens.Shelter.GameplayScreens;
using ALDARO.Screens.ToolTips;

namespace ALDARO.Screens.Shelter.Layouts
{
    /// <summary>
    /// Choose a card to Discard
    /// </summary>
    public class Layout_DuelPlayerDiscard : LayoutScreen
    {
        #region Fields
        private ST_DuelTableScreen _tableScreen;
        private PlayerDiscardScrollScreen _scrollScreen;
        private ST_DiscardCancelScreen _discardScreen;
        private DuelMenuScreen _duelMenuScreen;
        #endregion

        #region Constructors
        public Layout_DuelPlayerDiscard()
        {
            // The flags are combined with bitwise OR so that all three input kinds are accepted on
            // this layout.
            LocalInputs = InputSample.Click | InputSample.FreeDrag | InputSample.DragRelease;

            _tableScreen = (ST_DuelTableScreen)Manager.GetScreen("DuelTableScreen_01");
            _scrollScreen = (PlayerDiscardScrollScreen)Manager.GetScreen("PlayerDiscardScrollScreen_01");
            _discardScreen = (ST_DiscardCancelScreen)Manager.GetScreen("DiscardCancelScreen_01");
            _duelMenuScreen = (DuelMenuScreen)Manager.GetScreen("DuelMenu_01");

            Children.AddLast(Manager.GetScreen("DuelBackground_01"));
            Children.AddLast(_tableScreen);
            Children.AddLast(_scrollScreen);
            Children.AddLast(Manager.GetScreen("DuelStatusScreen_01"));
            Children.AddLast(_discardScreen);
            Children.AddLast(_duelMenuScreen);

            // Right- and bottom-aligned at 460, 780; UpdateLayout later replaces the Y.
            ToolTips["Discard"] = new ToolTip_CaptionPermanent("Discard a card...", new Vector2(460f, 780f), HAlignment.Right, VAlignment.Bottom);

            MusicTrack = "MUS_loop4";
            Context = "Duel";

            ShowAds = true;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Used to handle Back Button processing
        /// </summary>
        /// <returns>True means interupt normal BackButton processing, False for normal processing</returns>
        public override bool HandleBackButton()
        {
            if (_duelMenuScreen.ButtonState == ST_ButtonScreen.State.Visible)
            {
                _duelMenuScreen.Hide();
                return true;
            }

            // Cancel is called on the cancel screen before Continue is triggered, and the base
            // handler's result is returned after both have run.
            _discardScreen.Cancel();
            TriggerTransition("Continue");
            return base.HandleBackButton();
        }

        public override void Initialise()
        {
            Transitions["Back"] = new TransitionF2B(this, "InGameMenuLayout_01");
            Transitions["Continue"] = new TransitionFade(this, "DuelLayout_01");

            base.Initialise();
        }

        public override void TakeFocus()
        {
            ToolTips["Discard"].Reset();

            base.TakeFocus();
        }

        public override void UpdateLayout(bool ads)
        {
            int screenHeight = ALDARO_Game.Manager_Platform.VirtualScreenHeight;
            if (ads)
            {
                screenHeight -= 80;
            }

            // The prompt is kept 20 above the usable bottom: 780 on an 800 screen without ads, 700
            // with them.
            ToolTips["Discard"].Origin.Y = screenHeight - 20;

            base.UpdateLayout(ads);
        }
        #endregion
    }
}
