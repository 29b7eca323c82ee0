/*
 * Card pop-up that shows the map location the player tapped and carries out the choice made for
 * it. Setting CurrentLocation builds a fresh location card, stores the location on the card's
 * model and displays it. OnIgnore sends the card away, and OnInvestigate selects the card and
 * starts the duel transition.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using ALDARO.Input;
using ALDARO.GrabBag;
using ALDARO.Screens.Templates;
using ALDARO.Cards;
using ALDARO.Cards.LocationCards;

namespace ALDARO.Screens.Shelter.GameplayScreens
{
    class LocationScreen : ST_CardPopUpScreen
    {
        private STK1Manager_Card _cardManager = ALDARO_Game.Manager_Card;

        private Card _locationCard;
        public GameLogic.Location CurrentLocation
        {
            get
            {
                if (_locationCard == null)
                    return null;

                // The location is read back from the card's model, where the setter stored it.
                return ((LocationCardModel)_locationCard.Model).Location;
            }
            set
            {
                if (value == null)
                {
                    DisplayCard = null;
                    _locationCard = null;
                    return;
                }

                // The card id is "Location" followed by the location's District, looked up in the
                // card set loaded in the constructor.
                _locationCard = _cardManager.BuildCard("Location" + value.District, RC.Map);

                ((LocationCardModel)_locationCard.Model).Location = value;
                DisplayCard = _locationCard.View;
            }
        }

        public LocationScreen()
        {
            _cardManager.LoadCardSet("Cards/LocationCards/CSET_BasicLocation_01");

            OffsetMatrix = Matrix.CreateTranslation(0, -8, 0);

            DestroyCardOnRemove = true;
        }

        public override void UnloadContent()
        {
            DisplayCard = null;

            base.UnloadContent();
        }

        public void OnIgnore()
        {
            CurrentState = CardAnimState.ExitRight;
        }

        public void OnInvestigate()
        {
            // An invalid location is dismissed the same way as Ignore instead of starting a duel.
            if (!CurrentLocation.IsValid)
            {
                CurrentState = CardAnimState.ExitRight;
                return;
            }

            // The debug label carries a "(Loading)" suffix only while the card's OnSelect runs.
            ALDARO_Game.Manager_Debug.GameStateInfo["CurrentLocation"] = DisplayCard.Card.Model.Name + " (Loading)";

            DisplayCard.Card.Controller.OnSelect();

            ALDARO_Game.Manager_Debug.GameStateInfo["CurrentLocation"] = DisplayCard.Card.Model.Name;

            Enabled = false;
            CurrentLayout.TriggerTransition("Duel");
        }
    }
}
