/*
 * Fills a scrolling card list with a fixed preview of the human cards. On load it registers the
 * human card set with the shared card manager, builds a pack from the preview pack asset, draws a
 * deck from it and adds each card's view to the list. Card selection events are switched off.
 */
using ALDARO.Cards;
using Microsoft.Xna.Framework.Content;
using ALDARO.FileTypes.Cards;
using ALDARO.Cards.GameCards;
using ALDARO.Screens.Templates;
using Microsoft.Xna.Framework;
using ALDARO;

namespace ALDARO.Screens.Shelter.MenuScreens
{
    class PreviewPlayerCardsScreen : ST_CardScrollScreen
    {
        public PreviewPlayerCardsScreen()
            : base()
        {
            TriggerSelectionEvent = false;
        }
        #region Base Methods
        protected override void Load(ContentManager content)
        {
            STK1Manager_Card cardManager = ALDARO_Game.Manager_Card;
            cardManager.LoadCardSet("Cards/GameCards/CSET_GamePack_Human_01");

            // Emptied before adding so that a repeated load does not stack a second set of views.
            CardsClear();
            PackGame packToUse = content.Load<PackGame>("Cards/GameCards/Packs/PCK_PREVIEW_Human");

            GameCardPack pack = new GameCardPack(packToUse);
            ALDARO.Cards.Deck preview = pack.DrawCards(RC.Menu);

            foreach (ALDARO.Cards.Card card in preview.Cards)
            {
                CardsAdd(card.View);
            }

            base.Load(content);
        }
        public override void UnloadContent()
        {
            CardsClear();
            base.UnloadContent();
        }
        public override void OnShow()
        {
            // Children are shown before the base call, so they are ready when the scroll screen
            // itself shows.
            foreach (Screen sc in Children)
            {
                sc.OnShow();
            }

            base.OnShow();
        }
        #endregion
    }
}
