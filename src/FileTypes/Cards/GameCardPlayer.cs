/*
 * Base for player game cards: adds an APCost field and reports its type as PlayerBase.
 */
using Microsoft.Xna.Framework.Content;

namespace ALDARO.FileTypes.Cards
{
    public class GameCardPlayer : GameCard
    {
        public int APCost;

        //Content Pipeline Controls
        [ContentSerializerIgnore]
        public override string CardType { get { return "PlayerBase"; } }
    }
}
