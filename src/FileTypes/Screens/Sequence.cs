// Project Headers
using ALDARO.FileTypes.Screens.SequenceElements;
using Microsoft.Xna.Framework.Content;

// .NET Headers
using System.Collections.Generic;

namespace ALDARO.FileTypes.Screens
{
    /// <summary>
    /// Timeline content that holds named visual, sound and vibration elements in string-keyed
    /// dictionaries, plus an ordered array of segments; in XML the items are named Visual,
    /// SoundEffect, Pulse and Segment.
    /// </summary>
    public class Sequence
    {
        [ContentSerializer(CollectionItemName = "Visual")]
        public Dictionary<string, VisualElement> Visuals;
        [ContentSerializer(CollectionItemName = "SoundEffect")]
        public Dictionary<string, AudioElement> Audio;
        [ContentSerializer(CollectionItemName = "Pulse")]
        public Dictionary<string, VibrationElement> Vibrations;
        [ContentSerializer(CollectionItemName = "Segment")]
        public Segment[] Segments;
    }
}
