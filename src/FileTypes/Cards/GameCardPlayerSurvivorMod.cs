/*
 * Player card with optional AP and draw modifiers that stay zero when the content leaves them out;
 * its type name is SurvivorMod.
 */
using Microsoft.Xna.Framework.Content;

namespace ALDARO.FileTypes.Cards
{
    public class GameCardPlayerSurvivorMod : GameCardPlayer
    {
        [ContentSerializer(Optional = true)]
        public int APModifier;
        [ContentSerializer(Optional = true)]
        public int DrawModifier;

        //Content Pipeline Controls
        [ContentSerializerIgnore]
        public override string CardType { get { return "SurvivorMod"; } }
    }
}
