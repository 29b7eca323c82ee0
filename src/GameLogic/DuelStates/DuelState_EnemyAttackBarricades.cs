/*
 * Runs the enemy's attacks on the barricades, starting at most one per Update. On taking focus it
 * queues every unstunned enemy card in the EnemyDeploy row whose Attack is above 0, ordered by
 * column. It also swaps the "Continue" and "Skip" transitions of DuelAttackLayout_01 for its own,
 * which lead to DuelLayout_01. Each Update pops attackers until one has a target, makes it
 * PlayerSelection and targets it. The state completes once the queue is empty, and losing focus
 * restores the saved transitions.
 */
using System;
using System.Collections.Generic;
using ALDARO.Screens;
using ALDARO.Screens.Templates;
using ALDARO.Time;
using ALDARO.Cards.GameCards;
using ALDARO.Cards.GameCards.GameCardTypes;
using ALDARO.Screens.Transitions;

namespace ALDARO.GameLogic.DuelStates
{
    public class DuelState_EnemyAttackBarricades : DuelState
    {
        public DuelState_EnemyAttackBarricades(Duel duel, string name) : base(duel, name)
        {
            Next = "EnemyTurnEnd";
        }

        /// <summary>
        /// The New transitions are built once and reused on later turns; the Old ones hold the
        /// layout's own entries while this state has focus.
        /// </summary>
        ScreenTransition NewAttackContinue = null;
        ScreenTransition OldAttackContinue = null;
        ScreenTransition NewAttackSkip = null;
        ScreenTransition OldAttackSkip = null;

        public override void OnTakeFocus()
        {
            QueueAttacks();
            InitialiseScreenTransitions();
            base.OnTakeFocus();
        }

        public override void OnLoseFocus()
        {
            ResetScreenTransitions();
            PlayerSelection = null;
            base.OnLoseFocus();
        }

        void InitialiseScreenTransitions()
        {
            if (NewAttackContinue == null)
            {
                NewAttackContinue = new TransitionF2B(
                    GetLayoutScreen("DuelAttackLayout_01"),
                    GetLayoutScreen("DuelLayout_01")
                );
            }

            if (NewAttackSkip == null)
            {
                NewAttackSkip = new TransitionInstant(
                    GetLayoutScreen("DuelAttackLayout_01"),
                    GetLayoutScreen("DuelLayout_01")
                );
            }

            LayoutScreen layoutScreen = GetLayoutScreen("DuelAttackLayout_01");

            OldAttackContinue = layoutScreen.Transitions["Continue"];
            OldAttackSkip = layoutScreen.Transitions["Skip"];

            layoutScreen.Transitions["Continue"] = NewAttackContinue;
            layoutScreen.Transitions["Skip"] = NewAttackSkip;
        }

        /// <summary>
        /// Relies on InitialiseScreenTransitions having run in the same focus: it writes back the
        /// saved pair and then clears it, so a second call in a row would write nulls.
        /// </summary>
        void ResetScreenTransitions()
        {
            LayoutScreen layoutScreen = GetLayoutScreen("DuelAttackLayout_01");

            layoutScreen.Transitions["Continue"] = OldAttackContinue;
            layoutScreen.Transitions["Skip"] = OldAttackSkip;

            OldAttackContinue = null;
            OldAttackSkip = null;
        }

        Queue<GameCardModel> _attacking = new Queue<GameCardModel>();
        CreatureComparer _creatureComparer = new CreatureComparer();

        /// <summary>
        /// Sorts by ascending column; e.g. columns 3 and 1 return 2, so the column-1 card attacks
        /// first.
        /// </summary>
        public class CreatureComparer : IComparer<GameCardModel>
        {
            public int Compare(GameCardModel x, GameCardModel y)
            {
                return ((x.CurrentSlot.Column) - (y.CurrentSlot.Column));
            }
        }

        public override void Update()
        {
            // Attackers without a target are dropped and the loop tries the next one, so an Update
            // either starts one attack or completes the state.
            while (true)
            {
                if (_attacking.Count == 0)
                {
                    Complete = true;
                    break;
                }

                GameCardModel gc = _attacking.Dequeue();
                GameCardModel target = gc.GetFirstTarget();

                if (target != null)
                {
                    PlayerSelection = gc;
                    gc.Target(target);
                    break;
                }
            }

            base.Update();
        }

        public void QueueAttacks()
        {
            List<GameCardModel> attackers = new List<GameCardModel>();

            foreach (GameCardModel gc in CurrentDuel.ActiveCards)
            {
                // The cast assumes each such card is a GCM_EnemyCreature; any other type throws
                // InvalidCastException.
                if (gc.CurrentSlot.Row == CardRow.EnemyDeploy
                    && gc.Faction == Faction.Enemy
                    && !((GCM_EnemyCreature)gc).Stunned
                    && gc.IntProperties["Attack"].Value > 0)
                {
                    attackers.Add(gc);
                }
            }

            // List.Sort is unstable, so cards sharing a column may attack in either order.
            attackers.Sort(_creatureComparer);

            foreach (GameCardModel gc in attackers)
            {
                _attacking.Enqueue(gc);
            }
        }
    }
}
