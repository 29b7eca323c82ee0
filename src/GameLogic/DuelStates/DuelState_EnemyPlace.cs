/*
 * Plays the enemy's hand one card at a time. On taking focus it records the hand size and swaps
 * its own "Continue" and "Skip" transitions into DuelAttackLayout_01 until it loses focus. Each
 * Update takes the bottom card of the hand and rolls for it. On a win the card is placed on or
 * used against its first target, or simply used if it takes none. A lost roll, or a card with no
 * targets, goes back on top of the hand and the loop moves on. The state completes after the
 * recorded number of cards.
 */
using System;
using ALDARO.Cards;
using ALDARO.Cards.GameCards;
using ALDARO.Cards.GameCards.GameCardTypes;
using ALDARO.GameLogic.DuelActions;
using ALDARO.Screens;
using ALDARO.Screens.Templates;
using ALDARO.Screens.Transitions;

namespace ALDARO.GameLogic.DuelStates
{
    public class DuelState_EnemyPlace : DuelState
    {
        public DuelState_EnemyPlace(Duel duel, string name) : base(duel, name)
        {
            Next = "EnemyDraw";
        }

        /// <summary>
        /// New transitions are built once and reused; Old ones hold the layout's own entries while
        /// this state has focus.
        /// </summary>
        ScreenTransition NewRollContinue = null;
        ScreenTransition OldRollContinue = null;
        ScreenTransition NewRollSkip = null;
        ScreenTransition OldRollSkip = null;
        
        public override void OnTakeFocus()
        {
            _numCards = CurrentDuel.Factions[Faction.Enemy].Hand.Count;
            InitialiseScreenTransitions();
            base.OnTakeFocus();
        }

        public override void OnLoseFocus()
        {
            ResetScreenTransitions();
            base.OnLoseFocus();
        }

        void InitialiseScreenTransitions()
        {
            if (NewRollContinue == null)
            {
                NewRollContinue = new TransitionF2B(
                    GetLayoutScreen("DuelAttackLayout_01"),
                    GetLayoutScreen("DuelLayout_01")
                );
            }

            if (NewRollSkip == null)
            {
                NewRollSkip = new TransitionInstant(
                    GetLayoutScreen("DuelAttackLayout_01"),
                    GetLayoutScreen("DuelLayout_01")            
                );
            }

            LayoutScreen layoutScreen = GetLayoutScreen("DuelAttackLayout_01");

            OldRollContinue = layoutScreen.Transitions["Continue"];
            OldRollSkip = layoutScreen.Transitions["Skip"];

            layoutScreen.Transitions["Continue"] = NewRollContinue;
            layoutScreen.Transitions["Skip"] = NewRollSkip;
        }

        void ResetScreenTransitions()
        {
            LayoutScreen layoutScreen = GetLayoutScreen("DuelAttackLayout_01");

            // Must follow InitialiseScreenTransitions in the same focus, since it writes back the
            // saved pair and then clears it.
            layoutScreen.Transitions["Continue"] = OldRollContinue;
            layoutScreen.Transitions["Skip"] = OldRollSkip;

            OldRollContinue = null;
            OldRollSkip = null;
        }

        /// <summary>
        /// Static, so every instance of this state draws from one generator.
        /// </summary>
        static Random _rand = new Random();

        /// <summary>
        /// Set from the hand size. With GetBottom and AddTop working at opposite ends, that many
        /// draws reach each card once, and cards put back on top are not retried this turn.
        /// </summary>
        int _numCards = 0;
        Card _current = null;

        int _rollValue = 0;
        bool _winRoll = false;

        private void Roll(GCM_Enemy gc)
        {
            // Next(1, 7) returns 1 to 6 inclusive.
            _rollValue = _rand.Next(1, 7);

            // Example: a roll of 3 with a modifier of 1 against a cost of 4 gives 4 ≥ 4, a win;
            // against a cost of 5 it loses.
            if (_rollValue + CurrentDuel.EnemyRollModifier >= gc.RollCost)
            {
                _winRoll = true;
            }
            else
            {
                _winRoll = false;
            }

            // The roll is shown through DuelAction_ShowRoll whether it wins or loses.
            CurrentDuel.EnqueueAction(new DuelAction_ShowRoll(gc, _rollValue, _winRoll));
        }

        private void PutBackToHand(GCM_Enemy gc)
        {
            CurrentDuel.Factions[Faction.Enemy].Hand.AddTop(_current);

            _current = null;
        }

        public override void Update()
        {
            while (true)
            {
                // When this is the last card, the enemy deck is empty and no enemy card is active,
                // the modifier becomes 6. Any roll of 1 to 6 then totals at least 7, so the roll
                // wins against any cost up to 7.
                if (_numCards == 1
                    && CurrentDuel.Factions[Faction.Enemy].DuelDeck.Count == 0)
                {
                    int numFoes = 0;

                    foreach (GameCardModel model in CurrentDuel.ActiveCards)
                    {
                        if (model.Faction == Faction.Enemy)
                        {
                            numFoes++;
                        }
                    }

                    if (numFoes == 0)
                    {
                        CurrentDuel.EnemyRollModifier = 6;
                    }
                }

                if (_numCards == 0)
                {
                    Complete = true;
                    // Reset once the hand has been gone through, so no raise to the modifier
                    // carries past this state.
                    CurrentDuel.EnemyRollModifier = 0;
                    break;
                }

                _numCards--;
                _current = CurrentDuel.Factions[Faction.Enemy].Hand.GetBottom();

                GCM_Enemy gc = (GCM_Enemy)_current.Model;

                // Place Card
                if (gc.IsDeployed)
                {
                    if (gc.GetNumTargets() == 0)
                    {
                        PutBackToHand(gc);
                    }
                    else
                    {
                        Roll(gc);

                        if (_winRoll)
                        {
                            GameCardModel target = gc.GetFirstTarget();
                            gc.Target(target);
                        }
                        else
                        {
                            PutBackToHand(gc);
                        }
                    }
                }
                // Use Card
                else if (gc.IsTargeted)
                {
                    if (gc.GetNumTargets() == 0)
                    {
                        PutBackToHand(gc);
                    }
                    else
                    {
                        Roll(gc);

                        if (_winRoll)
                        {
                            GameCardModel target = gc.GetFirstTarget();
                            gc.Target(target);
                        }
                        else
                        {
                            PutBackToHand(gc);
                        }
                    }
                }
                else
                {
                    Roll(gc);

                    if (_winRoll)
                    {
                        gc.OnUse();
                    }
                    else
                    {
                        PutBackToHand(gc);
                    }
                }

                // Only a played card leaves _current set, which ends this Update; a put-back card
                // lets the loop move on to the next one.
                if (_current != null) break;
            }

            base.Update();
        }

        public void TickMe()
        {
        }
    }
}
