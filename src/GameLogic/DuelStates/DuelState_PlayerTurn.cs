using System;
using ALDARO.Screens;
using ALDARO.Screens.Templates;
using ALDARO.Cards;
using ALDARO.GrabBag;

namespace ALDARO.GameLogic.DuelStates
{
    /// <summary>
    /// Opens the player's turn: shows the turn card on the "Player's turn!" layout and hands over
    /// once the card has gone.
    /// </summary>
    public class DuelState_PlayerTurn : DuelState
    {
        private Card _turnCard = null;
        private Trigger _completionTrigger;

        public DuelState_PlayerTurn(Duel duel, string name) : base(duel, name)
        {
            Next = "PlayerDraw";

            // The turn card screen fires this trigger once its exit animation has played.
            _completionTrigger = new Trigger(ShowCardComplete);
        }

        /// <summary>
        /// The banner is only started from the main duel layout, where the enemy's draw ends.
        /// </summary>
        protected override void HandleScreenSwitch()
        {
            LayoutScreen layoutScreen = GetLayoutScreen("DuelLayout_01");

            if (ScreenManager.Layout == layoutScreen)
            {
                _completionTrigger.Reset();

                // The card is built once per duel from the duel's trigger card set and reused.
                if (_turnCard == null)
                {
                    _turnCard = ALDARO_Game.Manager_Card.BuildCard("PlayerTurn", RC.Duel);
                }

                ST_CardPopUpScreen turnScreen = (ST_CardPopUpScreen)ScreenManager.GetScreen("TurnChangeScreen_01");
                turnScreen.UnloadContent();
                turnScreen.DisplayCard = _turnCard.View;
                turnScreen.LoadContent();
                turnScreen.CompletionTrigger = _completionTrigger;
                turnScreen.Enabled = true;

                layoutScreen.TriggerTransition("PlayerTurn");
                base.HandleScreenSwitch();
            }
        }

        public override void OnTakeFocus()
        {
            ScreenSwitchPending = true;

            base.OnTakeFocus();
        }

        private void ShowCardComplete()
        {
            Complete = true;
        }
    }
}
