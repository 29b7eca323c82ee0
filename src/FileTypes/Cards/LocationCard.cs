/*
 * Base class for location cards that derives straight from Card and reports the type Location.
 */
using Microsoft.Xna.Framework.Content;

namespace ALDARO.FileTypes.Cards
{
    public class LocationCard : Card
    {
        //Content Pipeline Controls
        [ContentSerializerIgnore]
        public override string CardType { get { return "Location"; } }
    }
}
