/*
 * Content metadata listing model, view and controller type names, each item serialized as
 * TypeName, plus a dictionary of card layouts keyed by string, each entry serialized as Layout.
 */
using Microsoft.Xna.Framework.Content;
using System.Collections.Generic;

namespace ALDARO.FileTypes.MetaData
{
    public class Meta_CardManager
    {
        [ContentSerializer(CollectionItemName = "TypeName")]
        public string[] ModelTypes;
        [ContentSerializer(CollectionItemName = "TypeName")]
        public string[] ViewTypes;
        [ContentSerializer(CollectionItemName = "TypeName")]
        public string[] ControllerTypes;

        [ContentSerializer(CollectionItemName = "Layout")]
        public Dictionary<string, FileTypes.Cards.CardLayout> Layouts;
    }
}
