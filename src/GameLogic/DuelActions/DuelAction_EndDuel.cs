/*
 * Ends a duel: once the action completes, it writes the stored outcome onto the current duel and
 * logs that outcome on the "STK1" console channel.
 */
using System;
using ALDARO.Time;
using ALDARO.Cards.GameCards;

namespace ALDARO.GameLogic.DuelActions
{
    public class DuelAction_EndDuel : DuelAction
    {
        public DuelAction_EndDuel(DuelOutcome outcome) : base(30)
        {
            Outcome = outcome;
        }

        public DuelOutcome Outcome { get; private set; }

        protected override void OnComplete()
        {
            CurrentDuel.Outcome = Outcome;

            ALDARO_Game.Manager_Console.WriteLine(
                "STK1",
                String.Format("Duel ends. Outcome: {0}", Outcome.ToString())
            );

            base.OnComplete();
        }
    }
}
