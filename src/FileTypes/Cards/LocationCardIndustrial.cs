/*
 * Location card variant whose only difference from its base is the type name LocationIndustrial.
 */
using Microsoft.Xna.Framework.Content;

namespace ALDARO.FileTypes.Cards
{
    public class LocationCardIndustrial : LocationCard
    {
        //Content Pipeline Controls
        [ContentSerializerIgnore]
        public override string CardType { get { return "LocationIndustrial"; } }
   }
}
