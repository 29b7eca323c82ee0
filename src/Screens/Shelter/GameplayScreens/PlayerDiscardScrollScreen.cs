/*
 * Card scroll, with selection events off, that lists the player's hand cards. It shifts itself to
 * fit screens shorter than 800 pixels.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using ALDARO.Input;
using ALDARO.GrabBag;
using ALDARO.Screens.Templates;
using ALDARO.Screens.Shelter.Layouts;
using ALDARO.Cards;

namespace ALDARO.Screens.Shelter.GameplayScreens
{
    public class PlayerDiscardScrollScreen : ST_CardScrollScreen
    {
        public PlayerDiscardScrollScreen()
            : base()
        {
            TriggerSelectionEvent = false;
            ConsumeInput = true;
        }

        public override void Initialise()
        {
            // Cleared first so repeated Initialise calls don't stack cards. With no duel, the list
            // stays empty.
            CardsClear();
            
            ALDARO.GameLogic.Duel duel = ALDARO_Game.Manager_Campaign.CurrentDuel;

            if (duel != null)
            {
                foreach (Card card in duel.Factions[ALDARO.Cards.GameCards.Faction.Player].Hand.Cards)
                {
                    if (card != null)
                    {
                        CardsAdd(card.View);

                    }
                }
            }
            

            base.Initialise();
        }

        public override void UpdateLayout(bool ads)
        {
            int screenHeight = ALDARO_Game.Manager_Platform.VirtualScreenHeight;

            if (ads)
            {
                screenHeight -= 80;
            }

            // Below 800 pixels, Y grows by 0.15 and Z drops by 0.5 for each missing pixel. For
            // example, 800 with ads gives 720 and a diff of 80, so Y = -34 + 12 = -22 and Z = -40.
            if (screenHeight < 800)
            {
                int diff = 800 - screenHeight;
                
                OffsetMatrix = Matrix.CreateTranslation(0, -34 + 0.15f * diff, -(0.5f * diff));
            }
            else
            {
                OffsetMatrix = Matrix.CreateTranslation(0, -34, 0);
            }

            base.UpdateLayout(ads);
        }


    }
}
