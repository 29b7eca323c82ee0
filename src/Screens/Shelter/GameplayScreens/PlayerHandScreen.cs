/*
 * A retractable panel docked to the bottom edge that holds the "PlayerHandLayout_01" layout screen
 * and shows the player's hand. Opening it fills the shared "PlayerHandScroll_01" scroll screen
 * with a view of each card in the player's hand, each marked with whether the current duel accepts
 * it as playable. Closing empties that same scroll screen, so each opening starts again from the
 * current hand.
 */
using ALDARO.Cards;
using ALDARO.Cards.GameCards;
using ALDARO.GameLogic;
using ALDARO.Screens.Shelter.Layouts;
using ALDARO.Screens.Templates;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace ALDARO.Screens.Shelter.GameplayScreens
{
    class PlayerHandScreen : ST_RetractableScreen
    {
        public PlayerHandScreen() : base()
        {
            DockEdge = DockLocation.Bottom;

            Contents = (LayoutScreen)Manager.GetScreen("PlayerHandLayout_01");
        }

        protected override void Load(ContentManager content)
        {
            TextureHandle = content.Load<Texture2D>("Textures/Menus/DuelScreen/TEX_GUI_HandleDuelRtrctBtm");
            base.Load(content);
        }

        protected override void OnOpen()
        {
            // The cast throws when the current layout is not a Layout_DuelPlayerPlay. The empty
            // catch then only skips bringing this screen to the front, and the hand is still
            // filled.
            try
            {
                var duelLayout = (Layout_DuelPlayerPlay)CurrentLayout;
                duelLayout.MoveToFront(this);
            }
            catch
            {
            }
            var duel = ALDARO_Game.Manager_Campaign.CurrentDuel;
            var handScreen = (ST_CardScrollScreen)ALDARO_Game.Manager_Screen.GetScreen("PlayerHandScroll_01");

            foreach (Card card in duel.Factions[Faction.Player].Hand.Cards)
            {
                // Empty hand slots hold null and are skipped.
                if (card != null)
                {
                    var playable = ALDARO_Game.Manager_Campaign.CurrentDuel.IsPlayerCardValid((ALDARO.Cards.GameCards.GameCardTypes.GCM_Player)card.Model);
                    handScreen.CardsAdd(card.View, playable);
                }
            }
            // Initialise runs only after every card has been added, so the scroll screen sees the
            // full hand at once.
            handScreen.Initialise();

            base.OnOpen();
        }

        protected override void OnCloseComplete()
        {
            var handScreen = (ST_CardScrollScreen)ALDARO_Game.Manager_Screen.GetScreen("PlayerHandScroll_01");
            // OnOpen adds cards without clearing first, so the scroll is emptied here, once the
            // close has finished.
            handScreen.CardsClear();

            base.OnCloseComplete();
        }
    }
}
