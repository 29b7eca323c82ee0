/*
 * Top-docked retractable panel whose contents are the enemy hand layout. Opening fills the
 * "EnemyHandScroll_01" card scroll with views of the enemy's hand cards. A finished close clears
 * it again, so every open shows the hand as it is at that moment.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using ALDARO.Input;
using ALDARO.GrabBag;
using ALDARO.Screens.Templates;
using ALDARO.Cards;
using ALDARO.Screens.Shelter.Layouts;

namespace ALDARO.Screens.Shelter.GameplayScreens
{
    class EnemyHandScreen : ST_RetractableScreen
    {
        public EnemyHandScreen()
            : base()
        {
            DockEdge = DockLocation.Top;

            this.Contents = (LayoutScreen)Manager.GetScreen("EnemyHandLayout_01");
        }

        protected override void Load(ContentManager content)
        {
            TextureHandle = content.Load<Texture2D>("Textures/Menus/DuelScreen/TEX_GUI_HandleDuelRtrctTop");
            base.Load(content);
        }

        protected override void OnOpen()
        {
            Layout_DuelPlayerPlay duelScreen;
            // If the current layout is a Layout_DuelPlayerPlay, the panel is moved to its front.
            // For any other layout the cast throws and the exception is ignored.
            try
            {
                duelScreen = (Layout_DuelPlayerPlay)CurrentLayout;
                duelScreen.MoveToFront(this);
            }
            catch
            {
            }

            ALDARO.GameLogic.Duel duel = ALDARO_Game.Manager_Campaign.CurrentDuel;

            ST_CardScrollScreen cardScreen = (ST_CardScrollScreen)ALDARO_Game.Manager_Screen.GetScreen("EnemyHandScroll_01");
            
            // Null entries in the enemy hand are skipped.
            foreach (Card card in duel.Factions[ALDARO.Cards.GameCards.Faction.Enemy].Hand.Cards)
            {
                if (card != null)
                {
                    cardScreen.CardsAdd(card.View);
                }
            }

            cardScreen.Initialise();

            base.OnOpen();
            

        }

        protected override void OnCloseComplete()
        {
            ST_CardScrollScreen cardScreen = (ST_CardScrollScreen)ALDARO_Game.Manager_Screen.GetScreen("EnemyHandScroll_01");
            // Clearing here, before the base unloads the contents, keeps the next open from adding
            // the same cards twice.
            cardScreen.CardsClear();

            base.OnCloseComplete();
        }

    }
}
