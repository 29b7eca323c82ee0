/*
 * Tops up the enemy's hand and shows the drawn cards. On taking focus it draws up to a hand of 5
 * plus any pending draw modifier, subscribes the drawn views and requests a screen switch. The
 * switch passes the cards and a completion trigger to the draw screen and plays "DrawEnemy"; the
 * trigger firing completes the state. On losing focus every active enemy card gets its turn-end
 * hook.
 */
using System;
using ALDARO.Screens;
using ALDARO.Screens.Templates;
using ALDARO.Cards;
using ALDARO.Cards.GameCards;
using ALDARO.GrabBag;

namespace ALDARO.GameLogic.DuelStates
{
    public class DuelState_EnemyDraw : DuelState
    {
        private Card[] _drawn = null;
        private int _numDrawn = 0;
        private Trigger _completionTrigger;

        public DuelState_EnemyDraw(Duel duel, string name) : base(duel, name)
        {
            Next = "PlayerTurn";

            _completionTrigger = new Trigger(ShowCardsComplete);
        }

        protected override void HandleScreenSwitch()
        {
            if (_numDrawn == 0) return;

            LayoutScreen layoutScreen = (LayoutScreen)ALDARO_Game.Manager_Screen.GetScreen("DuelLayout_01");

            // The draw transition starts only from DuelLayout_01; from any other layout this call
            // does nothing.
            if (ALDARO_Game.Manager_Screen.Layout == layoutScreen)
            {
                // Reset before reuse, since the same trigger instance serves every turn.
                _completionTrigger.Reset();

                ST_CardDrawScreen drawScreen = (ST_CardDrawScreen)ALDARO_Game.Manager_Screen.GetScreen("GameCardDraw_01");
                drawScreen.Drawn = _drawn;
                drawScreen.CompletionTrigger = _completionTrigger;

                layoutScreen.TriggerTransition("DrawEnemy");
                base.HandleScreenSwitch();
            }
        }

        public override void OnTakeFocus()
        {
            ScreenSwitchPending = true;

            _drawn = null;
            _numDrawn = 0;
            // Example: 3 cards in hand and a modifier of 1 give 5 - 3 + 1 = 3; a full hand of 5
            // with no modifier gives 0 and completes at once.
            int numToDraw = 5 - CurrentDuel.Factions[Faction.Enemy].Hand.Count + CurrentDuel.EnemyDrawModifier;
            // The modifier applies to one draw only and is cleared whether or not a card is drawn.
            CurrentDuel.EnemyDrawModifier = 0;

            if (numToDraw > 0)
            {
                _numDrawn = CurrentDuel.DrawCardsToHand(
                    numToDraw,
                    out _drawn,
                    Faction.Enemy
                );

                // Nothing could be drawn, so there is nothing to show and HandleScreenSwitch
                // returns early.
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
            }
            else
            {
                Complete = true;
            }

            base.OnTakeFocus();
        }

        public override void OnLoseFocus()
        {
            foreach (GameCardModel gc in CurrentDuel.ActiveCards)
            {
                if (gc.Faction == Faction.Enemy)
                {
                    gc.OnTurnEnd();
                }
            }

            base.OnLoseFocus();
        }

        public override void Update()
        {
            base.Update();
        }

        private void ShowCardsComplete()
        {
            Complete = true;
        }
    }
}
