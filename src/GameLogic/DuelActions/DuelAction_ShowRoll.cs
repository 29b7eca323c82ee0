/*
 * Shows an enemy's dice roll on screen. On start it fills the dice screen with the roll and its
 * result, shows the enemy's view in the card pop-up and triggers the layout's "EnemyPlace"
 * transition. On completion it triggers "Continue". The subject must be a GCM_Enemy, or the cast
 * throws.
 */
using System;
using ALDARO.Cards.GameCards;
using ALDARO.Cards.GameCards.GameCardTypes;
using ALDARO.Screens.Templates;

namespace ALDARO.GameLogic.DuelActions
{
    public class DuelAction_ShowRoll : DuelAction
    {
        public DuelAction_ShowRoll(GameCardModel subject, int roll, bool success) : base(90)
        {
            RollSubject = subject;
            RollValue = roll;
            RollSuccess = success;
        }

        public GameCardModel RollSubject { get; private set; }
        public int RollValue { get; private set; }
        public bool RollSuccess { get; private set; }

        protected override void OnStart()
        {
            ST_DiceRollScreen ds = (ST_DiceRollScreen)ScreenManager.GetScreen("DiceRollScreen_01");
            ds.RollValue = RollValue;
            ds.RollWin = RollSuccess;

            // A roll cost of 1 shortens the action to 45 and hides the dice screen, leaving only
            // the card pop-up; any other cost keeps 90 with the dice shown.
            if (((GCM_Enemy)RollSubject).RollCost == 1)
            {
                TimeSegment.Duration = 45;
                ds.Enabled = false;
            }
            else
            {
                TimeSegment.Duration = 90;
                ds.Enabled = true;
            }

            ST_CardPopUpScreen cs = (ST_CardPopUpScreen)ScreenManager.GetScreen("DuelEnemyPlaceScreen_01");
            // Unloaded before DisplayCard changes and loaded again after, so the pop-up's content
            // is built from the new card.
            cs.UnloadContent();
            cs.DisplayCard = RollSubject.Card.View;
            cs.LoadContent();
            cs.Enabled = true;

            ALDARO_Game.Manager_Console.WriteLine(
                "STK1",
                String.Format("Rolling dice for {0}, success: {1}", RollSubject.Name, RollSuccess)
            );

            ScreenManager.Layout.TriggerTransition("EnemyPlace");

            base.OnStart();
        }

        protected override void OnComplete()
        {
            ScreenManager.Layout.TriggerTransition("Continue");
            base.OnComplete();
        }
    }
}
