/*
 * Player card carrying health and armour modifiers; both are optional in the content file, stay
 * zero when left out, and the type is BarricadeMod.
 */
using Microsoft.Xna.Framework.Content;

namespace ALDARO.FileTypes.Cards
{
    public class GameCardPlayerBarricadeMod : GameCardPlayer
    {
        [ContentSerializer(Optional = true)]
        public int HealthModifier;
        [ContentSerializer(Optional = true)]
        public int ArmourModifier;

        //Content Pipeline Controls
        [ContentSerializerIgnore]
        public override string CardType { get { return "BarricadeMod"; } }
    }
}
