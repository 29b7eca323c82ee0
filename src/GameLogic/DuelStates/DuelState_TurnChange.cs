using System;
using ALDARO.Screens;
using ALDARO.Screens.Templates;
using ALDARO.Cards;
using ALDARO.GrabBag;

namespace ALDARO.GameLogic.DuelStates
{
    /// <summary>
    /// Opens a turn: shows the turn card (built from the duel's trigger card of the turn's name) on
    /// the turn's layout (the main layout's transition of the same name) and hands over once the
    /// card has gone.
    /// </summary>
    public abstract class DuelState_TurnChange : DuelState
    {
        private readonly string _turn;
        private Card _turnCard = null;
        private Trigger _completionTrigger;

        protected DuelState_TurnChange(Duel duel, string name, string turn) : base(duel, name)
        {
            _turn = turn;

            // The turn card screen fires this trigger once its exit animation has played.
            _completionTrigger = new Trigger(ShowCardComplete);
        }

        /// <summary>
        /// The banner is only started from the main duel layout, where the draw or discard before it
        /// ends.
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
                    _turnCard = ALDARO_Game.Manager_Card.BuildCard(_turn, RC.Duel);
                }

                ST_CardPopUpScreen turnScreen = (ST_CardPopUpScreen)ScreenManager.GetScreen("TurnChangeScreen_01");
                turnScreen.UnloadContent();
                turnScreen.DisplayCard = _turnCard.View;
                turnScreen.LoadContent();
                turnScreen.CompletionTrigger = _completionTrigger;
                turnScreen.Enabled = true;

                layoutScreen.TriggerTransition(_turn);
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
