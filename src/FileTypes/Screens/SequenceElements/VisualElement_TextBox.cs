// Project Headers
using Microsoft.Xna.Framework.Content;

namespace ALDARO.FileTypes.Screens.SequenceElements
{
    /// <summary>
    /// Visual element with a required Text string; when omitted, the alignments default to "l" and
    /// "t", MaxWidth to 240 and Yellow to true, and ElementType reports TextBox.
    /// </summary>
    public class VisualElement_TextBox : VisualElement
    {
        public string Text;
        [ContentSerializer(Optional = true)]
        public string
            HAlignment = "l",
            VAlignment = "t";
        [ContentSerializer(Optional = true)]
        public int MaxWidth = 240;
        [ContentSerializer(Optional = true)]
        public bool Yellow = true;

        [ContentSerializerIgnore]
        public override string ElementType { get { return "TextBox"; } }
    }
}
