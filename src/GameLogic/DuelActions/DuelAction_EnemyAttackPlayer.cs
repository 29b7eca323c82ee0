/*
 * Makes one enemy card act against the player. On start it logs the attack, at OnFrame index 15 it
 * calls the enemy's turn-start hook, and on completion it asks the duel to check progress.
 */
using System;
using ALDARO.Time;
using ALDARO.Cards.GameCards;

namespace ALDARO.GameLogic.DuelActions
{
    public class DuelAction_EnemyAttackPlayer : DuelAction
    {
        public DuelAction_EnemyAttackPlayer(GameCardModel enemy) : base(30)
        {
            Enemy = enemy;
            TimeSegment.OnFrame[15] = Attack;
        }
        
        public GameCardModel Enemy { get; private set; }

        protected override void OnStart()
        {
            ALDARO_Game.Manager_Console.WriteLine(
                "STK1",
                String.Format("{0} attacks player", Enemy.Name)
            );

            base.OnStart();
        }

        private void Attack()
        {
            Enemy.OnTurnStart();
        }

        protected override void OnComplete()
        {
            // Runs only after the enemy's hook has fired at frame 15, so the duel is checked after
            // the attack's effects.
            CurrentDuel.CheckProgress();
            
            base.OnComplete();
        }
    }
}
