using System;
using System.Collections.Generic;
using ALDARO.Cards.GameCards;
using ALDARO.Cards.GameCards.GameCardTypes;
using ALDARO.GameLogic.DuelActions;

namespace ALDARO.GameLogic.DuelStates
{
    /// <summary>
    /// Enemy sort phase: each unstunned creature in the EnemyDeploy row whose column has an empty
    /// (Null) Barricades-row slot moves forward into it, and the Null card takes its old slot.
    /// From there it attacks the player in the next EnemyAttackPlayer.
    /// </summary>
    public class DuelState_EnemySort : DuelState
    {
        public DuelState_EnemySort(Duel duel, string name) : base(duel, name)
        {
            Next = "EnemyPlace";
        }

        public override void OnTakeFocus()
        {
            List<GameCardModel> models = new List<GameCardModel>();
            List<GameCardSlot> slots = new List<GameCardSlot>();

            foreach (GameCardModel gc in CurrentDuel.ActiveCards)
            {
                if (gc.CurrentSlot == null
                    || gc.CurrentSlot.Row != CardRow.EnemyDeploy
                    || gc.Faction != Faction.Enemy
                    || gc.InternalClassName != "Creature"
                    || ((GCM_EnemyCreature)gc).Stunned)
                {
                    continue;
                }

                GameCardModel nullCard = FindEmptyBarricadeSlot(gc.CurrentSlot.Column);

                if (nullCard != null)
                {
                    // The two cards swap slots.
                    models.Add(gc);
                    slots.Add(nullCard.CurrentSlot);
                    models.Add(nullCard);
                    slots.Add(gc.CurrentSlot);
                }
            }

            // The duel blocks until the move has played out, so EnemyPlace sees the new table.
            if (models.Count > 0)
            {
                CurrentDuel.EnqueueAction(new DuelAction_SortCards(models.ToArray(), slots.ToArray()));
            }

            Complete = true;

            base.OnTakeFocus();
        }

        GameCardModel FindEmptyBarricadeSlot(int column)
        {
            foreach (GameCardModel gc in CurrentDuel.ActiveCards)
            {
                if (gc.CurrentSlot != null
                    && gc.CurrentSlot.Row == CardRow.Barricades
                    && gc.CurrentSlot.Column == column
                    && gc.InternalClassName == "Null")
                {
                    return gc;
                }
            }

            return null;
        }
    }
}
