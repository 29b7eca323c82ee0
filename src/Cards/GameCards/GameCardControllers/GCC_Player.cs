using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using ALDARO.Cards.GameCards.GameCardTemplates;
using ALDARO.Cards.GameCards.GameCardPacks;
using ALDARO.Cards.GameCards.GameCardModels;
using STK1.Regions;
using ALDARO.GrabBag;
using ALDARO.GameLogic;
using ALDARO.Screens.Templates;

namespace ALDARO.Cards.GameCards.GameCardControllers
{
    public class GCC_Player : CardController
    {
        /// <summary>
        /// Closes the hand screen before recording the selection.
        /// </summary>
        public override void OnSelect()
        {
            (STK1_Game.Manager_Screen.GetScreen("PlayerHand_01") as ST_RetractableScreen).Close();

            Duel duel = STK1_Game.Manager_Campaign.CurrentDuel;

            // Stores the chosen card as the current duel state's player selection, which assumes a
            // duel is active.
            duel.States[duel.CurrentState].PlayerSelection = (GameCardModel)Card.Model;
            STK1_Game.Manager_Audio.PlayEffect("SFX_card_flip");

            base.OnSelect();
        }
    }
}
