/*
 * Plays the effects of enemy cards, one card per Update. On taking focus it queues every enemy
 * card that has a slot, leaving out stunned creatures, ordered by row and then by column. Each
 * Update dequeues cards until one can act. A targeted card with a target gets a
 * DuelAction_UseCardTargeted, otherwise a usable card gets a DuelAction_UseCard, and that card
 * becomes PlayerSelection. The state completes once the queue is empty.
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

namespace ALDARO.GameLogic.DuelStates
{
    public class DuelState_EnemyEffects : DuelState
    {
        public DuelState_EnemyEffects(Duel duel, string name) : base(duel, name)
        {
            Next = "EnemyAttackBarricades";
        }

        public override void OnTakeFocus()
        {
            QueueEffects();

            base.OnTakeFocus();
        }

        public override void OnLoseFocus()
        {
            PlayerSelection = null;

            base.OnLoseFocus();
        }

        Queue<GameCardModel> _effectsQueue = new Queue<GameCardModel>();
        CreatureComparer _creatureComparer = new CreatureComparer();

        public class CreatureComparer : IComparer<GameCardModel>
        {
            public int Compare(GameCardModel x, GameCardModel y)
            {
                // Higher Row values come first and columns break ties, as long as column gaps stay
                // under 10. Example: x in row 2 column 1 and y in row 1 column 3 give (1 - 3) + 10
                // - 20 = -12, so x sorts first.
                int result = (x.CurrentSlot.Column) - (y.CurrentSlot.Column);
                result += 10 * ((int)y.CurrentSlot.Row);
                result -= 10 * ((int)x.CurrentSlot.Row);

                return result;
            }
        }

        public override void Update()
        {
            while (true)
            {
                if (_effectsQueue.Count == 0)
                {
                    Complete = true;
                    break;
                }

                GameCardModel gc = _effectsQueue.Dequeue();

                // A card queued with a slot can lose it before its turn comes; such cards are
                // skipped.
                if (gc.CurrentSlot == null) continue;
                
                // A targeted card with no target falls through to the CanUse check rather than
                // being dropped.
                if (gc.IsTargeted)
                {
                    GameCardModel target = gc.GetFirstTarget();

                    if (target != null)
                    {
                        PlayerSelection = gc;
                        CurrentDuel.EnqueueAction(new DuelAction_UseCardTargeted(gc, target));
                        break;
                    }
                }

                if (gc.CanUse())
                {
                    PlayerSelection = gc;
                    CurrentDuel.EnqueueAction(new DuelAction_UseCard(gc));
                    break;
                }
            }

            base.Update();
        }

        public void QueueEffects()
        {
            List<GameCardModel> effects = new List<GameCardModel>();

            foreach (GameCardModel gc in CurrentDuel.ActiveCards)
            {
                if (gc.Faction != Faction.Enemy) { continue; }
                if (gc.CurrentSlot == null) { continue; }

                // Only cards whose InternalClassName is "Creature" are cast and checked for
                // Stunned; other enemy cards are always queued.
                if (gc.InternalClassName == "Creature")
                {
                    if (!((GCM_EnemyCreature)gc).Stunned)
                    {
                        effects.Add(gc);
                    }
                }
                else
                {
                    effects.Add(gc);
                }
            }

            effects.Sort(_creatureComparer);

            foreach (GameCardModel gc in effects)
            {
                _effectsQueue.Enqueue(gc);
            }
        }
    }
}
