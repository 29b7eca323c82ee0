using System;
using ALDARO.Cards.GameCards;

namespace ALDARO.GameLogic.DuelStates
{
    /// <summary>
    /// Enemy turn end: runs the enemy end queue and counts the turn. The turn-end effects of the
    /// enemy's cards on the table run later, as EnemyDraw hands over to the player.
    /// </summary>
    public class DuelState_EnemyTurnEnd : DuelState
    {
        public DuelState_EnemyTurnEnd(Duel duel, string name) : base(duel, name)
        {
            Next = "EnemySort";
        }

        public override void OnTakeFocus()
        {
            foreach (GameCardModel gc in CurrentDuel.EnemyEndQueue)
            {
                gc.OnTurnEnd();
            }

            CurrentDuel.TurnCount++;
            Complete = true;

            base.OnTakeFocus();
        }
    }
}
