/*
 * Assembles the main duel table view from screens looked up by name in the screen manager, and
 * routes each duel phase to another layout through named transitions. The constructor keeps the
 * table, tutorial and menu screens because later methods act on them, and Initialise registers the
 * phase transitions before the base setup runs. Each time the layout takes focus, the tutorial
 * popup is reloaded from the current duel's location, and the duel's update state is set from
 * whether that popup is enabled. The back button closes the menu first, then the tutorial, and
 * only otherwise falls through to the base handling.
 */
using Microsoft.Xna.Framework;
using ALDARO.Screens.Templates;
using ALDARO.Screens.Transitions;
using ALDARO.Screens.Shelter.GameplayScreens;

namespace ALDARO.Screens.Shelter.Layouts
{
    /// <summary>
    /// The starting screen for the Duel Screens.
    /// </summary>
    public class Layout_Duel : LayoutScreen
    {
        #region Fields
        /// <summary>
        /// Held as fields because HandleBackButton and TakeFocus act on these screens after
        /// construction; the casts assume the manager holds screens of these types under these
        /// names.
        /// </summary>
        private ST_TutorialPopupScreen _tutorialScreen;
        private ST_DuelTableScreen _tableScreen;
        private DuelMenuScreen _duelMenuScreen;
        #endregion

        #region Constructors
        public Layout_Duel()
        {
            _tableScreen = (ST_DuelTableScreen)Manager.GetScreen("DuelTableScreen_01");
            _tutorialScreen = (ST_TutorialPopupScreen)Manager.GetScreen("DuelTutorialScreen_01");
            _duelMenuScreen = (DuelMenuScreen)Manager.GetScreen("DuelMenu_01");

            // Children are appended in a fixed order with the menu last; the background and status
            // screens are not cached because nothing here touches them after they are added.
            Children.AddLast(Manager.GetScreen("DuelBackground_01"));
            Children.AddLast(_tableScreen);
            Children.AddLast(Manager.GetScreen("DuelStatusScreen_01"));
            Children.AddLast(_tutorialScreen);
            Children.AddLast(_duelMenuScreen);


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
            // The menu is checked before the tutorial, so one back press closes only the menu even
            // when the tutorial is also showing; returning true skips the base handling.
            if (_duelMenuScreen.ButtonState == ST_ButtonScreen.State.Visible)
            {
                _duelMenuScreen.Hide();
                return true;
            }
            else if (_tutorialScreen.Enabled)
            {
                _tutorialScreen.Hide();

                return true;
            }
            return base.HandleBackButton();
        }

        public override void Initialise()
        {
            // Each key maps to the layout its transition leads to; keys are assigned
            // unconditionally, so a repeated Initialise replaces the earlier transition objects.
            Transitions["Back"] = new TransitionF2B(this, "InGameMenuLayout_01");

            Transitions["DrawEnemy"] = new TransitionInstant(this, "DuelEnemyDrawLayout_01");
            Transitions["DrawPlayer"] = new TransitionInstant(this, "DuelPlayerDrawLayout_01");

            Transitions["EnemyTurn"] = new TransitionInstant(this, "DuelEnemyStartLayout_01");
            Transitions["EnemyPlace"] = new TransitionInstant(this, "DuelEnemyPlaceLayout_01");

            Transitions["PlayerTurn"] = new TransitionInstant(this, "DuelPlayerStartLayout_01");
            Transitions["PlayerPlay"] = new TransitionFade(this, "DuelPlayerPlayLayout_01");

            Transitions["Attack"] = new TransitionF2B(this, "DuelAttackLayout_01");

            Transitions["Win"] = new TransitionF2B(this, "SequenceDuelWin_01");
            Transitions["Lose"] = new TransitionF2B(this, "SequenceDuelLose_01");

            base.Initialise();
        }

        public override void TakeFocus()
        {
            GameLogic.Duel duel = ALDARO_Game.Manager_Campaign.CurrentDuel;

            // When the duel asks for no tutorial, the popup is left untouched and the duel is
            // simply set active.
            if (duel.ShowTutorial)
            {
                GameLogic.Location currentLocation = duel.Location;

                if (currentLocation.HasPopUps)
                {
                    // The popup is unloaded and reloaded around the text change so that
                    // LoadContent sees the new text, or null when the location has no popups.
                    _tutorialScreen.UnloadContent();
                    _tutorialScreen._tutorialText = currentLocation.PopUps;
                    _tutorialScreen.LoadContent();
                }
                else
                {
                    _tutorialScreen.UnloadContent();
                    _tutorialScreen._tutorialText = null;
                    _tutorialScreen.LoadContent();
                }


                // Enabled is read after the reload, so the duel's state follows the freshly loaded
                // popup: an enabled popup sets the duel Inactive, otherwise it is Active.
                if (_tutorialScreen.Enabled)
                {
                    duel.UpdateState = GameLogic.DuelUpdateState.Inactive;
                }
                else
                {
                    duel.UpdateState = GameLogic.DuelUpdateState.Active;
                }
            }
            else
            {
                duel.UpdateState = GameLogic.DuelUpdateState.Active;
            }

            base.TakeFocus();
        }
        #endregion
    }
}
