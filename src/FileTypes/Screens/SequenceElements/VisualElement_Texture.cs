/*
 * Visual element naming a texture file and a source rectangle, both required, that reports the
 * element type Texture.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace ALDARO.FileTypes.Screens.SequenceElements
{
    public class VisualElement_Texture : VisualElement
    {
        public string FileName;
        public Rectangle SourceRectangle;

        [ContentSerializerIgnore]
        public override string ElementType { get { return "Texture"; } }
    }
}
