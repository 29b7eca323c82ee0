/*
 * Card naming a menu screen and a trigger message, both required, plus an optional illustration
 * texture name that keeps its default when omitted; its type is Menu.
 */
using Microsoft.Xna.Framework.Content;

namespace ALDARO.FileTypes.Cards
{
    public class MenuCard : Card
    {
        public string MenuScreen;
        public string TriggerMessage;
        [ContentSerializer(Optional = true)]
        public string IllustrationTexture = "TEX_MenuImage";

        //Content Pipeline Controls
        [ContentSerializerIgnore]
        public override string CardType { get { return "Menu"; } }
    }
}
