/*
 * Base content type for card files, with a serialised name, description and class. CardType is a
 * computed tag excluded from serialisation, and each subclass overrides it. CardLayout holds the
 * model, controller and view names as plain strings.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace ALDARO.FileTypes.Cards
{
    public class Card
    {
        public string Name;
        public string Description;
        public string CardClass;

        [ContentSerializerIgnore]
        public virtual string CardType
        {
            get
            {
                return "Card";
            }
        }
    }

    /// <summary>
    /// This type shows one required element and one optional element, which defaults to "optional".
    /// Its CardType is the empty string.
    /// </summary>
    public class Examples : Card
    {
        public string RequiredElement;
        [ContentSerializer(Optional = true)]
        public string OptionalElement = "optional";

        [ContentSerializerIgnore]
        public override string CardType
        {
            get
            {
                return "";
            }
        }
    }

    public class CardLayout
    {
        public string Model;
        public string Controller;
        public string View;
    }
}
