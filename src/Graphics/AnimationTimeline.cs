/*
 * Content-serialized animation data: a frame count and a keyframe list that RigidBodyModel indexes
 * by frame number. The private constructor lets the content reader build instances.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;

namespace ALDARO.Graphics
{
    public class AnimationTimeline
    {

        [ContentSerializer]
        public int Duration { get; private set; }

        [ContentSerializer]
        public List<Keyframe> Keyframes { get; private set; }

        public AnimationTimeline(int duration, List<Keyframe> keyframes)
        {
            Duration = duration;
            Keyframes = keyframes;
        }

        private AnimationTimeline() { }
    }
}
