// Project Headers
using Microsoft.Xna.Framework.Content;

namespace ALDARO.FileTypes.Screens.SequenceElements
{
    /// <summary>
    /// Timed part of a sequence with a required Duration and Keyframes array; Block (false),
    /// LoopCount (-1) and ToolTipAlign ("l") keep their defaults when omitted.
    /// </summary>
    public class Segment
    {
        public int Duration;
        [ContentSerializer(Optional = true)]
        public bool Block;
        [ContentSerializer(Optional = true)]
        public int LoopCount = -1;

        [ContentSerializer(CollectionItemName = "Keyframe")]
        public Key[] Keyframes;
        [ContentSerializer(Optional = true)]
        public string ToolTipAlign = "l";

        /// <summary>
        /// Single keyframe record made of a frame number, an action string and an element name.
        /// </summary>
        public class Key
        {
            public int Frame;
            public string Action;
            public string ElementName;
        }
    }
}
