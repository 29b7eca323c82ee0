using System;
using ALDARO.Screens;
using ALDARO.Screens.Templates;
using ALDARO.Cards.GameCards;

namespace ALDARO.GameLogic.DuelStates
{
    /// <summary>
    /// Player discard phase: the player may discard one card from the hand, or cancel. With an
    /// empty hand the discard layout is skipped.
    /// </summary>
    public class DuelState_PlayerDiscard : DuelState
    {
        public DuelState_PlayerDiscard(Duel duel, string name) : base(duel, name)
        {
            Next = "EnemyTurn";
        }

        private bool _discardShown = false;

        public override void OnTakeFocus()
        {
            _discardShown = false;
            ScreenSwitchPending = true;

            base.OnTakeFocus();
        }

        public override void OnLoseFocus()
        {
            PlayerSelection = null;

            base.OnLoseFocus();
        }

        /// <summary>
        /// First the play layout moves on to the discard layout (or past it); once the choice is
        /// made the discard layout goes back to the main layout, unless Back has already left it.
        /// </summary>
        protected override void HandleScreenSwitch()
        {
            if (!_discardShown)
            {
                LayoutScreen playLayout = GetLayoutScreen("DuelPlayerPlayLayout_01");

                if (ScreenManager.Layout == playLayout)
                {
                    _discardShown = true;

                    if (CurrentDuel.Factions[Faction.Player].Hand.Count > 0)
                    {
                        playLayout.TriggerTransition("Discard");
                    }
                    else
                    {
                        playLayout.TriggerTransition("SkipDiscard");
                        Complete = true;
                    }

                    base.HandleScreenSwitch();
                }
            }
            else
            {
                LayoutScreen discardLayout = GetLayoutScreen("DuelPlayerDiscardLayout_01");

                if (ScreenManager.Layout == discardLayout)
                {
                    discardLayout.TriggerTransition("Continue");
                }

                base.HandleScreenSwitch();
            }
        }

        /// <summary>
        /// The Discard button selects the front card of the discard list: it leaves the hand for
        /// the graveyard.
        /// </summary>
        protected override void OnPlayerSelectionChange(GameCardModel c)
        {
            // Only one card is discarded, while the discard layout is up.
            if (c != null)
            {
                if (_discardShown && !Complete)
                {
                    CurrentDuel.RemoveCardsFromHand(c.Card, Faction.Player);
                    CurrentDuel.Factions[Faction.Player].Graveyard.AddTop(c.Card);
                    CurrentDuel.CheckProgress();

                    Finish();
                }

                c = null;
            }

            base.OnPlayerSelectionChange(c);
        }

        /// <summary>
        /// Cancel (or Back) discards nothing.
        /// </summary>
        public override void CancelAction()
        {
            Finish();
        }

        /// <summary>
        /// The way back to the main layout is taken on the next update, after the button (or Back)
        /// has finished with the discard layout.
        /// </summary>
        void Finish()
        {
            if (_discardShown)
            {
                Complete = true;
                ScreenSwitchPending = true;
            }
        }
    }
}
