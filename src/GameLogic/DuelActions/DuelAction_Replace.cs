/*
 * Swaps a card out of play for a neutral "Null" card taken from the neutral graveyard. Both cards'
 * slots play the replace animation from start to completion. At OnFrame index 30 the Null card
 * takes From's slot and joins the active cards, From moves into To's slot, and To loses its slot,
 * dies and is detached from its view. If the neutral graveyard holds no card whose
 * InternalClassName is "Null", Switch changes nothing and only the animations run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ALDARO.Time;
using ALDARO.Cards.GameCards;
using ALDARO.Cards.GameCards.GameCardTypes;
using ALDARO.Cards;

namespace ALDARO.GameLogic.DuelActions
{
    public class DuelAction_Replace : DuelAction
    {
        public DuelAction_Replace(GameCardModel from, GameCardModel to)
            : base(60)
        {
            From = from;
            To = to;
            TimeSegment.OnFrame[30] = Switch;
        }

        public GameCardModel From { get; private set; }
        public GameCardModel To { get; private set; }

        /// <summary>
        /// Both slots are cached on start because Switch reassigns From's and To's CurrentSlot, and
        /// OnComplete must reset the original pair.
        /// </summary>
        GameCardSlot SlotFrom { get; set; }
        GameCardSlot SlotTo { get; set; }

        protected override void OnStart()
        {
            SlotFrom = From.CurrentSlot;
            SlotTo = To.CurrentSlot;

            SlotFrom.Animation = AnimTrack.Replace;
            SlotFrom.TimeSegment = TimeSegment;

            SlotTo.Animation = AnimTrack.Replace;
            SlotTo.TimeSegment = TimeSegment;

            ALDARO_Game.Manager_Console.WriteLine(
                "STK1",
                String.Format("{0} replaces {1}", From.Name, To.Name)
            );

            ALDARO_Game.Manager_Debug.GameStateInfo["TargetedCard"] = To.Name;

            base.OnStart();
        }

        private void Switch()
        {
            // Get a Null Card
            GameCardModel nullCard = null;

            // Takes the first match in graveyard order; any further Null cards stay in the
            // graveyard.
            foreach (Card eCard in CurrentDuel.Factions[Faction.Neutral].Graveyard.Cards)
            {
                GameCardModel gcm = (GameCardModel)eCard.Model;

                if (gcm.InternalClassName == "Null")
                {
                    nullCard = gcm;
                    break;
                }
            }

            if (nullCard != null)
            {
                // Taken out of the graveyard before it is deployed, so a later search cannot pick
                // the same card again.
                CurrentDuel.Factions[Faction.Neutral].Graveyard.Cards.Remove(nullCard.Card);

                // Transfer Position
                nullCard.CurrentSlot = SlotFrom;
                nullCard.IsCurrentlyDeployed = true;
                nullCard.Card.View.Subscribe();
                CurrentDuel.ActiveCards.AddLast(nullCard);

                // Void Position
                From.CurrentSlot = SlotTo;
                // To's slot is cleared before OnDie, so its death hook runs with no slot.
                To.CurrentSlot = null;
                To.OnDie();
                To.Card.View.Unsubscribe();
            }
        }

        protected override void OnComplete()
        {
            SlotFrom.Animation = AnimTrack.Idle;
            SlotFrom.TimeSegment = null;

            SlotTo.Animation = AnimTrack.Idle;
            SlotTo.TimeSegment = null;

            ALDARO_Game.Manager_Debug.GameStateInfo["TargetedCard"] = "None";

            base.OnComplete();
        }
    }
}
