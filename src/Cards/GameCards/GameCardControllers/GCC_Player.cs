/*
 * When the player selects a card, closes the retractable hand screen, stores the card's model as
 * the player's choice in the current duel state, plays the flip sound, and then runs the base
 * controller's selection handling.
 */
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using ALDARO.GrabBag;
using ALDARO.GameLogic;
using ALDARO.Screens.Templates;

namespace ALDARO.Cards.GameCards.GameCardControllers
{
    public class GCC_Player : CardController
    {
        public override void OnSelect()
        {
            (ALDARO_Game.Manager_Screen.GetScreen("PlayerHand_01") as ST_RetractableScreen).Close();

            Duel duel = ALDARO_Game.Manager_Campaign.CurrentDuel;

            duel.States[duel.CurrentState].PlayerSelection = (GameCardModel)Card.Model;
            ALDARO_Game.Manager_Audio.PlayEffect("SFX_card_flip");

            base.OnSelect();
        }
    }
}
