/*
 * Animates one card being placed over another. On start the destination's slot gets the replace
 * animation and this action's time segment. At OnFrame index 30 the source's placement hook runs
 * and a flip sound plays, and on completion the slot returns to idle.
 */
using System;
using ALDARO.Time;
using ALDARO.Cards.GameCards;

namespace ALDARO.GameLogic.DuelActions
{
    public class DuelAction_PlaceCard : DuelAction
    {
        public DuelAction_PlaceCard(GameCardModel source, GameCardModel destination) : base(60)
        {
            Source = source;
            Destination = destination;
            TimeSegment.OnFrame[30] = Place;
        }

        public GameCardModel Source { get; private set; }
        public GameCardModel Destination { get; private set; }

        /// <summary>
        /// Cached on start, so OnComplete resets the same slot even if Place changes the
        /// destination's CurrentSlot.
        /// </summary>
        GameCardSlot Slot { get; set; }

        protected override void OnStart()
        {
            Slot = Destination.CurrentSlot;
            Slot.Animation = AnimTrack.Replace;
            Slot.TimeSegment = TimeSegment;

            ALDARO_Game.Manager_Console.WriteLine(
                "STK1",
                String.Format("{0} is placed over {1}", Source.Name, Destination.Name)
            );

            // Set back to "None" in OnComplete.
            ALDARO_Game.Manager_Debug.GameStateInfo["TargetedCard"] = Destination.Name;

            base.OnStart();
        }

        private void Place()
        {
            Source.OnPlace(Destination);
            ALDARO_Game.Manager_Audio.PlayEffect("SFX_card_flip");
        }

        protected override void OnComplete()
        {
            Slot.Animation = AnimTrack.Idle;
            Slot.TimeSegment = null;

            ALDARO_Game.Manager_Debug.GameStateInfo["TargetedCard"] = "None";

            base.OnComplete();
        }
    }
}
