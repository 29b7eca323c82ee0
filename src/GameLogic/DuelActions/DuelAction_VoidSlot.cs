/*
 * Removes a card from play under a slot animation. Its slot animates from start to completion, and
 * at OnFrame index 30 the card loses its slot, is detached from its view and its death hook runs.
 */
using System;
using ALDARO.Time;
using ALDARO.Cards.GameCards;

namespace ALDARO.GameLogic.DuelActions
{
    public class DuelAction_VoidSlot : DuelAction
    {
        public DuelAction_VoidSlot(GameCardModel victim) : base(60)
        {
            Victim = victim;
            TimeSegment.OnFrame[30] = Switch;
        }

        public GameCardModel Victim { get; private set; }

        /// <summary>
        /// Cached on start because Switch sets Victim.CurrentSlot to null, and OnComplete still
        /// needs this slot to return it to idle.
        /// </summary>
        GameCardSlot Slot { get; set; }

        protected override void OnStart()
        {
            Slot = Victim.CurrentSlot;
            Slot.Animation = AnimTrack.Replace;
            Slot.TimeSegment = TimeSegment;

            ALDARO_Game.Manager_Console.WriteLine(
                "STK1",
                String.Format("Voiding card {0}", Victim.Name)
            );

            ALDARO_Game.Manager_Debug.GameStateInfo["TargetedCard"] = Victim.Name;

            base.OnStart();
        }

        private void Switch()
        {
            Victim.CurrentSlot = null;
            Victim.Card.View.Unsubscribe();
            Victim.OnDie();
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
