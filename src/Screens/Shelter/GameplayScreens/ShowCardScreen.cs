/*
 * Card pop-up that starts disabled. Tapping the card while it is idle sends it out to the right,
 * and Update then finishes the pop-up.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using ALDARO.Input;
using ALDARO.GrabBag;
using ALDARO.Screens.Templates;

namespace ALDARO.Screens.Shelter.GameplayScreens
{
    class ShowCardScreen : ST_CardPopUpScreen
    {
        public ShowCardScreen()
        {
            IsPersistant = true;
            Enabled = false;
        }

        public void HideCard()
        {
             CurrentState = CardAnimState.ExitRight;
        }

        protected override void HandleInputOnCard(Vector2 point)
        {
            if (CurrentState == CardAnimState.Idle)
            {
                HideCard();
            }

            base.HandleInputOnCard(point);
        }

        public override void Update(GameTime gameTime)
        {

            // After 60 animation frames of the exit, this fires the optional CompletionTrigger and
            // the layout's "Continue" transition. Disabling itself keeps this to one run per
            // showing.
            if (Enabled && CurrentState == CardAnimState.ExitRight  && AnimationFrameCounter >= 60)
            {
                if (CompletionTrigger != null)
                {
                    CompletionTrigger.Fire();
                }

                CurrentLayout.TriggerTransition("Continue");

                Enabled = false;
            }

            base.Update(gameTime);
        }
    }
}
