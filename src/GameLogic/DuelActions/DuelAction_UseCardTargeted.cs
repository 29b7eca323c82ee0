/*
 * Plays a card used on a target. On start it records the target as the debug TargetedCard and logs
 * the use. At OnFrame index 30 it calls Model.Target with the target, and on completion
 * TargetedCard goes back to "None".
 */
using System;
using ALDARO.Cards.GameCards;
using ALDARO.Time;

namespace ALDARO.GameLogic.DuelActions
{
    public class DuelAction_UseCardTargeted : DuelAction
    {
        public DuelAction_UseCardTargeted(GameCardModel model, GameCardModel target) : base(60)
        {
            Model = model;
            Target = target;
            TimeSegment.OnFrame[30] = Use;
        }

        /// <summary>
        /// Both fields are public and can be reassigned after construction; Use reads them when
        /// frame 30 is reached.
        /// </summary>
        public GameCardModel Model;
        public GameCardModel Target;

        protected override void OnStart()
        {
            ALDARO_Game.Manager_Debug.GameStateInfo["TargetedCard"] = Target.Name;

            ALDARO_Game.Manager_Console.WriteLine(
                "STK1",
                String.Format("Using {0} on {1}", Model.Name, Target.Name)
            );

            base.OnStart();
        }

        public void Use()
        {
            Model.Target(Target);
        }

        protected override void OnComplete()
        {
            ALDARO_Game.Manager_Debug.GameStateInfo["TargetedCard"] = "None";

            base.OnComplete();
        }
    }
}
