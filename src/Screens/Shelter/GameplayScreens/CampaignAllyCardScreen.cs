/*
 * A card scroll screen that is kept between uses and consumes input. It turns any click into the
 * layout's Continue transition instead of card selection, while drags, holds and other samples
 * still go to the base scrolling. On unload it destroys its cards rather than only releasing them.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using ALDARO.GrabBag;
using ALDARO.Screens;
using ALDARO.Screens.Templates;
using ALDARO.Input;
using ALDARO.Cards;


namespace ALDARO.Screens.Shelter.GameplayScreens
{
    internal class CampaignAllyCardScreen : ST_CardScrollScreen
    {
        public CampaignAllyCardScreen()
        {
            ConsumeInput = true;
            IsPersistant = true;
        }

        protected override bool HandleNewInputLocal(InputHandler input, InputSample sample)
        {
            switch (sample)
            {
                case InputSample.Click:               
                    CurrentLayout.TriggerTransition("Continue");
                    return true;
                default:
                    return base.HandleNewInputLocal(input, sample);
            }
        }
        #region Loading

        protected override void Load(ContentManager content)
        {
            // Leave the cards...
            base.Load(content);
        }

        public override void UnloadContent()
        {
            if (IsLoaded)
            {
                // DestroyCards also empties Cards, so the base UnloadContent finds no cards left
                // to unsubscribe.
                DestroyCards();
            }
            base.UnloadContent();
        }

        #endregion


    }
}
