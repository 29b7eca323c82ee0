using System;
using ALDARO.Screens;
using ALDARO.Screens.Templates;
using ALDARO.Cards;
using ALDARO.Cards.GameCards;
using ALDARO.GrabBag;

namespace ALDARO.GameLogic.DuelStates
{
    /// <summary>
    /// Player draw phase: refills the hand and shows the drawn cards; the draw layout then leads
    /// on to the play layout.
    /// </summary>
    public class DuelState_PlayerDraw : DuelState
    {
        private Card[] _drawn = null;
        private int _numDrawn = 0;
        private Trigger _completionTrigger;

        public DuelState_PlayerDraw(Duel duel, string name) : base(duel, name)
        {
            Next = "PlayerTurnStart";

            // The trigger ends the state when the draw screen reports that it has finished.
            _completionTrigger = new Trigger(ShowCardsComplete);
        }

        protected override void HandleScreenSwitch()
        {
            // With nothing drawn there is no draw screen to show.
            if (_numDrawn == 0) return;

            LayoutScreen layoutScreen = GetLayoutScreen("DuelLayout_01");

            // The draw screen is only started from the main duel layout, where the turn banner
            // ends; otherwise the switch stays pending until the layout matches.
            if (ScreenManager.Layout == layoutScreen)
            {
                _completionTrigger.Reset();

                ST_CardDrawScreen drawScreen = (ST_CardDrawScreen)ScreenManager.GetScreen("GameCardDraw_01");
                drawScreen.Drawn = _drawn;
                drawScreen.CompletionTrigger = _completionTrigger;

                layoutScreen.TriggerTransition("DrawPlayer");
                base.HandleScreenSwitch();
            }
        }

        public override void OnTakeFocus()
        {
            ScreenSwitchPending = true;

            _drawn = null;
            _numDrawn = 0;
            // As for the enemy: the hand is refilled to five cards plus any bonus stored for this
            // turn, and the bonus is used up by this draw.
            int numToDraw = 5 - CurrentDuel.Factions[Faction.Player].Hand.Count + CurrentDuel.PlayerDrawModifier;
            CurrentDuel.PlayerDrawModifier = 0;

            if (numToDraw > 0)
            {
                _numDrawn = CurrentDuel.DrawCardsToHand(
                    numToDraw,
                    out _drawn,
                    Faction.Player
                );
            }

            if (_numDrawn == 0)
            {
                Complete = true;
            }
            else
            {
                CurrentDuel.CheckProgress();

                foreach (Card card in _drawn)
                {
                    card.View.Subscribe();
                }
            }

            base.OnTakeFocus();
        }

        private void ShowCardsComplete()
        {
            Complete = true;
        }
    }
}
