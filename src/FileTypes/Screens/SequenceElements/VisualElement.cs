/*
 * Base record for visual sequence elements, holding position, rotation and scale with their
 * deltas, a colour, and fade-in and fade-out durations. When omitted, position defaults to the
 * origin and scale to one, while Colour and both fade durations are required. Subclasses override
 * ElementType, which is "default" here.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace ALDARO.FileTypes.Screens.SequenceElements
{
    public class VisualElement
    {
        [ContentSerializer(Optional = true)]
        public Vector2
            Position = new Vector2(0.0f, 0.0f),
            DeltaPosition = new Vector2(0.0f, 0.0f);
        [ContentSerializer(Optional = true)]
        public float
            Scale = 1.0f;

        [ContentSerializer(Optional = true)]
        public float
            Rotation,
            DeltaRotation,
            DeltaScale;
        public Color
            Colour;
        public int
            FadeInDuration,
            FadeOutDuration;

        [ContentSerializerIgnore]
        public virtual string ElementType { get { return "default"; } }
    }
}
