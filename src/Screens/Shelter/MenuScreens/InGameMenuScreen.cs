/*
 * Builds the in-game menu as a scrolling set of cards from the in-game menu card set. It adds
 * InGameMenuContinue, InGameMenuTutorial, InGameMenuOptions and InGameMenuRTM, in that order. The
 * cards are destroyed on unload.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using ALDARO.GrabBag;
using ALDARO.Screens.Templates;

namespace ALDARO.Screens.Shelter.MenuScreens
{
    class InGameMenuScreen : ST_CardScrollScreen
    {
        public InGameMenuScreen()
        {
            TriggerSelectionEvent = true;
        }

        protected override void Load(ContentManager content)
        {
            STK1Manager_Card cardManager = ALDARO_Game.Manager_Card;

            cardManager.LoadCardSet("Cards/MenuCards/CSET_Menu_InGameMenu");

            // Cleared before adding, so a reload does not duplicate the cards.
            CardsClear();
            CardsAdd(cardManager.BuildCard("InGameMenuContinue", RC.Menu).View);
            CardsAdd(cardManager.BuildCard("InGameMenuTutorial", RC.Menu).View);
            CardsAdd(cardManager.BuildCard("InGameMenuOptions", RC.Menu).View);
            CardsAdd(cardManager.BuildCard("InGameMenuRTM", RC.Menu).View);

            base.Load(content);
        }

        public override void UnloadContent()
        {
            // The cards built in Load are destroyed here, before the base unload.
            DestroyCards();

            base.UnloadContent();
        }

        public override void OnShow()
        {
            // The children are told first, then the base class.
            foreach (Screen s in Children)
                s.OnShow();

            base.OnShow();
        }
    }
}
