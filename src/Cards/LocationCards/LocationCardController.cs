/*
 * Selecting a location card casts the card's model to LocationCardModel, starts a campaign duel at
 * its Location, and then runs the base selection handling.
 */
namespace ALDARO.Cards.LocationCards
{
    public class LocationCardController : CardController
    {
        public override void OnSelect()
        {
            var location_model = (LocationCardModel)Card.Model;

            ALDARO_Game.Manager_Campaign.StartDuel(location_model.Location);

            base.OnSelect();
        }
    }
}
