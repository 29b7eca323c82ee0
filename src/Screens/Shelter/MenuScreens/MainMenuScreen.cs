/*
 * Builds the main menu as a scrolling set of cards from the main menu card set. Five cards are
 * always added. About is added when the platform shows social features, Purchase when the game is
 * free or a trial, and Exit when the game can exit. The cards are destroyed on unload, and OnShow
 * passes on to each child before the base class.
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
    class MainMenuScreen : ST_CardScrollScreen
    {
        public MainMenuScreen()
        {
            TriggerSelectionEvent = true;
        }

        protected override void Load(ContentManager content)
        {
            STK1Manager_Card cardManager = ALDARO_Game.Manager_Card;
           
            cardManager.LoadCardSet("Cards/MenuCards/CSET_Menu_MainMenu");

            // Cleared first, so a reload rebuilds the list instead of adding to it.
            CardsClear();
            CardsAdd(cardManager.BuildCard("MainMenuStory", RC.Menu).View);
            CardsAdd(cardManager.BuildCard("MainMenuTutorial", RC.Menu).View);
            CardsAdd(cardManager.BuildCard("MainMenuOptions", RC.Menu).View);
            // The two preview layouts are reached only through these cards.
            CardsAdd(cardManager.BuildCard("MainMenuPlayerCards", RC.Menu).View);
            CardsAdd(cardManager.BuildCard("MainMenuZombieCards", RC.Menu).View);

            // The optional cards go after the fixed five, in the order About, Purchase, Exit.
            if (ALDARO_Game.Manager_Platform.ShowSocial)
            {
                CardsAdd(cardManager.BuildCard("MainMenuAbout", RC.Menu).View);
            }

            // Any ownership type other than Free or Trial leaves the purchase card out.
            if(ALDARO_Game.Manager_Platform.GameType == GameOwnershipType.Free
                || ALDARO_Game.Manager_Platform.GameType == GameOwnershipType.Trial)
            {
                CardsAdd(cardManager.BuildCard("MainMenuPurchase", RC.Menu).View);
            }

            // Exit appears only where the platform lets the game close itself.
            if (ALDARO_Game.Manager_Platform.IsExitable)
            {
                CardsAdd(cardManager.BuildCard("MainMenuExit", RC.Menu).View);
            }

            base.Load(content);
        }

        public override void UnloadContent()
        {
            // The cards built in Load are destroyed before the base unload.
            DestroyCards();

            base.UnloadContent();
        }

        public override void OnShow()
        {
            foreach (Screen s in Children)
                s.OnShow();

            base.OnShow();
        }
    }
}
