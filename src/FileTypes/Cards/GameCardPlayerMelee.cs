/*
 * Player card with a required Damage value and an optional array of property strings, each item
 * written as a Property element; its type is Melee.
 */
using Microsoft.Xna.Framework.Content;

namespace ALDARO.FileTypes.Cards
{
    public class GameCardPlayerMelee : GameCardPlayer
    {
        public int Damage;
        [ContentSerializer(Optional = true, CollectionItemName = "Property")]
        public string[] Properties;

        //Content Pipeline Controls
        [ContentSerializerIgnore]
        public override string CardType { get { return "Melee"; } }
    }
}
