/*
 * Makes the enemy's barricade cards attack the player, one card per Update. On taking focus it
 * resets the enemy roll modifier and runs the turn-start hook of each enemy card in the
 * EnemyDeploy and EnemySwarms rows. It then queues each unstunned enemy card in the Barricades row
 * by column. Each Update dequeues one card, makes it PlayerSelection and enqueues a
 * DuelAction_EnemyAttackPlayer for it, completing once the queue is empty. On losing focus every
 * card in the duel's EnemyStartQueue gets its turn-start hook.
 */
using System;
using System.Collections.Generic;
using ALDARO.Screens;
using ALDARO.Screens.Templates;
using ALDARO.Time;
using ALDARO.Cards;
using ALDARO.Cards.GameCards;
using ALDARO.Cards.GameCards.GameCardTypes;

using ALDARO.GameLogic.DuelActions;
using ALDARO.Screens.Transitions;

namespace ALDARO.GameLogic.DuelStates
{
    public class DuelState_EnemyAttackPlayer : DuelState
    {
        public DuelState_EnemyAttackPlayer(Duel duel, string name) : base(duel, name)
        {
            Next = "EnemyEffects";
        }

        public override void OnTakeFocus()
        {
            CalculateRollMods();
            QueueAttacks();

            base.OnTakeFocus();
        }

        public override void OnLoseFocus()
        {
            foreach (GameCardModel gc in CurrentDuel.EnemyStartQueue)
            {
                gc.OnTurnStart();
            }

            PlayerSelection = null;

            base.OnLoseFocus();
        }

        Queue<GameCardModel> _attacking = new Queue<GameCardModel>();
        CreatureComparer _creatureComparer = new CreatureComparer();

        /// <summary>
        /// Orders by ascending column; e.g. columns 4 and 2 return 2, putting the column-2 card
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
            // Every queued card attacks; unlike the barricade state there is no target check.
            if (_attacking.Count == 0)
            {
                Complete = true;
            }
            else
            {
                GameCardModel gc = _attacking.Dequeue();
                PlayerSelection = gc;
                CurrentDuel.EnqueueAction(new DuelAction_EnemyAttackPlayer(gc));
            }

            base.Update();
        }

        public void QueueAttacks()
        {
            List<GameCardModel> barricades = new List<GameCardModel>();

            foreach (GameCardModel gc in CurrentDuel.ActiveCards)
            {
                // The cast assumes each such card is a GCM_EnemyCreature and throws otherwise.
                if (gc.CurrentSlot.Row == CardRow.Barricades
                    && gc.Faction == Faction.Enemy
                    && !((GCM_EnemyCreature)gc).Stunned)
                {
                    barricades.Add(gc);
                }
            }

            barricades.Sort(_creatureComparer);

            foreach (GameCardModel gc in barricades)
            {
                _attacking.Enqueue(gc);
            }
        }

        /// <summary>
        /// The roll modifier is cleared first, since the turn-start calls on the enemy's Swarms-row
        /// heroes and Deploy-row cards may raise it again for this turn.
        /// </summary>
        void CalculateRollMods()
        {
            CurrentDuel.EnemyRollModifier = 0;

            foreach (GameCardModel gc in CurrentDuel.ActiveCards)
            {
                if ((gc.CurrentSlot.Row == CardRow.EnemyDeploy || gc.CurrentSlot.Row == CardRow.EnemySwarms)
                    && gc.Faction == Faction.Enemy)
                {
                    gc.OnTurnStart();
                }
            }
        }
    }
}
