using System;
using System.Collections.Generic;
using ALDARO.Cards;
using ALDARO.Cards.GameCards;

namespace ALDARO.GameLogic.DuelStates
{
    /// <summary>
    /// Player turn start: sets the turn's action points and runs the turn-start effects of the
    /// player's cards. It has no screen and hands over in the same frame.
    /// </summary>
    public class DuelState_PlayerTurnStart : DuelState
    {
        public DuelState_PlayerTurnStart(Duel duel, string name) : base(duel, name)
        {
            Next = "PlayerPlay";
        }

        public override void OnTakeFocus()
        {
            CalculateActionPoints();

            // Turn-start effects run after the AP is set, so they may add to it for this turn. The
            // cards are copied first, as an effect may take a card off the table.
            foreach (GameCardModel gc in new List<GameCardModel>(CurrentDuel.ActiveCards))
            {
                if (gc.Faction == Faction.Player)
                {
                    gc.OnTurnStart();
                }
            }

            foreach (GameCardModel gc in CurrentDuel.PlayerStartQueue)
            {
                gc.OnTurnStart();
            }

            Complete = true;

            base.OnTakeFocus();
        }

        /// <summary>
        /// The AP is set, not added to: unspent AP is lost unless an effect stored it in the
        /// modifier, which is used up here. Two heroes with 3 and 2 AP and a modifier of 1 give 6.
        /// </summary>
        void CalculateActionPoints()
        {
            int ap = CurrentDuel.PlayerAPModifier;
            CurrentDuel.PlayerAPModifier = 0;

            foreach (Card c in CurrentDuel.Factions[Faction.Player].Heroes.Cards)
            {
                GameCardModel hero = (GameCardModel)c.Model;

                if (hero.IntProperties.ContainsKey("ActionPoints"))
                {
                    ap += hero.IntProperties["ActionPoints"].Value;
                }
            }

            CurrentDuel.PlayerAP = ap;
        }
    }
}
