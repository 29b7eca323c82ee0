/*
 * Player card with no fields beyond those of GameCardPlayer, set apart by the type name
 * PlayerInstant.
 */
using Microsoft.Xna.Framework.Content;

namespace ALDARO.FileTypes.Cards
{
    public class GameCardPlayerInstant : GameCardPlayer
    {
        //Content Pipeline Controls
        [ContentSerializerIgnore]
        public override string CardType { get { return "PlayerInstant"; } }
    }
}
