/*
 * This card model holds a Location. The setter calls PostUpdate after storing the value, even when
 * the new value equals the old one.
 */
using ALDARO.GameLogic;

namespace ALDARO.Cards.LocationCards
{
    public class LocationCardModel : CardModel
    {
        private Location _location;
        public Location Location
        {
            get
            {
                return _location;
            }
            set
            {
                _location = value;
                PostUpdate();
            }
        }
    }
}
