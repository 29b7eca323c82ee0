/*
 * Subtype of the instant player card whose only change is its reported type name,
 * PlayerInstantTargeted.
 */
using Microsoft.Xna.Framework.Content;

namespace ALDARO.FileTypes.Cards
{
    public class GameCardPlayerInstantTargeted : GameCardPlayerInstant
    {
        //Content Pipeline Controls
        [ContentSerializerIgnore]
        public override string CardType { get { return "PlayerInstantTargeted"; } }
    }
}
