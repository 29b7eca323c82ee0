/*
 * Strips a list of modifier cards from one card during a slot animation. On start the card's slot
 * gets the replace animation. At OnFrame index 30 every mod is undone, detached from its view and
 * reported to the card, and on completion the slot goes back to idle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ALDARO.Time;
using ALDARO.Cards.GameCards;

namespace ALDARO.GameLogic.DuelActions
{
    public class DuelAction_RemoveMods : DuelAction
    {
        public DuelAction_RemoveMods(GameCardModel card, List<GameCardModel> mods) : base(60)
        {
            Card = card;
            Mods = mods;
            TimeSegment.OnFrame[30] = Remove;
        }

        public GameCardModel Card { get; private set; }
        public List<GameCardModel> Mods { get; private set; }

        GameCardSlot Slot { get; set; }

        protected override void OnStart()
        {
            Slot = Card.CurrentSlot;
            Slot.Animation = AnimTrack.Replace;
            Slot.TimeSegment = TimeSegment;

            ALDARO_Game.Manager_Console.WriteLine(
                "STK1",
                String.Format("Modes removed from {0}", Card.Name)
            );

            ALDARO_Game.Manager_Debug.GameStateInfo["TargetedCard"] = Card.Name;

            base.OnStart();
        }

        private void Remove()
        {
            // Each mod undoes its own effect on the card before the card is told it was unmodded.
            foreach (GameCardModel mod in Mods)
            {
                mod.UndoMod(Card);
                mod.Card.View.Unsubscribe();
                Card.OnUnmodded(mod);
            }

            // Mods holds the same list the constructor received, so this empties the caller's list
            // too.
            Mods.Clear();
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
