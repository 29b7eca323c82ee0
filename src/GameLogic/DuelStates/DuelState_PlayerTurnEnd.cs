using System;
using System.Collections.Generic;
using ALDARO.Cards.GameCards;

namespace ALDARO.GameLogic.DuelStates
{
    /// <summary>
    /// Player turn end: runs the turn-end effects of the player's cards and counts the turn. It
    /// has no screen; the play layout stays up for the discard.
    /// </summary>
    public class DuelState_PlayerTurnEnd : DuelState
    {
        public DuelState_PlayerTurnEnd(Duel duel, string name) : base(duel, name)
        {
            Next = "PlayerDiscard";
        }

        public override void OnTakeFocus()
        {
            // The cards are copied first, as an effect may take a card off the table.
            foreach (GameCardModel gc in new List<GameCardModel>(CurrentDuel.ActiveCards))
            {
                if (gc.Faction == Faction.Player)
                {
                    gc.OnTurnEnd();
                }
            }

            foreach (GameCardModel gc in CurrentDuel.PlayerEndQueue)
            {
                gc.OnTurnEnd();
            }

            CurrentDuel.TurnCount++;
            Complete = true;

            base.OnTakeFocus();
        }
    }
}
