/*
 * Player card with Armour and Health values, both required in content, that reports its type as
 * PlayerBarricade.
 */
using Microsoft.Xna.Framework.Content;

namespace ALDARO.FileTypes.Cards
{
    public class GameCardPlayerBarricade : GameCardPlayer
    {
        public int Armour;
        public int Health;

        //Content Pipeline Controls
        [ContentSerializerIgnore]
        public override string CardType { get { return "PlayerBarricade"; } }
    }
}
