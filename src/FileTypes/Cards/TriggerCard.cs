/*
 * Card with the type Trigger and an optional illustration texture path that keeps a default under
 * Textures/Cards/Illustrations when the content omits it.
 */
using Microsoft.Xna.Framework.Content;

namespace ALDARO.FileTypes.Cards
{
    public class TriggerCard : Card
    {
        //Content Pipeline Controls
        [ContentSerializerIgnore]
        public override string CardType { get { return "Trigger"; } }

        [ContentSerializer(Optional = true)]
        public string IllustrationTexture = "Textures/Cards/Illustrations/TEX_CardImage";
    }
}
