using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using ALDARO.Screens;
using ALDARO.Screens.Templates;
using ALDARO.Input;
using ALDARO.Graphics;

namespace ALDARO.Screens.Shelter.GameplayScreens
{
    /// <summary>
    /// Deck popup that leaves the card alive when it is removed and fires the completion trigger as
    /// the card flies off.
    /// </summary>
    class CampaignDeckCardScreen : ST_CardPopUpScreen
    {

        public CampaignDeckCardScreen()
            : base()
        {
            DestroyCardOnRemove = false;
        }

        protected override void HandleInputOnCard(Microsoft.Xna.Framework.Vector2 point)
        {
            if (CurrentState == CardAnimState.Idle)
            {
                CurrentState = CardAnimState.ExitRight;
            }

            base.HandleInputOnCard(point);
        }

        public override void Update(GameTime gameTime)
        {
            // Uses at least 60, so this fires on the update before the base class, which needs
            // more than 60, resets the state; the counter steps by 3 from 0, so it fires once.
            if (Enabled && CurrentState == CardAnimState.ExitRight && AnimationFrameCounter >= 60)
            {
                if (CompletionTrigger != null)
                {
                    CompletionTrigger.Fire();
                }
            }

            base.Update(gameTime);
        }

        public override void UnloadContent()
        {
            // Unsubscribes the card without destroying it, since DestroyCardOnRemove is false.
            DisplayCard = null;

            base.UnloadContent();
        }
    }
}
