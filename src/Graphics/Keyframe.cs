/*
 * One bone's transform for a frame, read and written by the content pipeline through the private
 * constructor and serialized properties.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace ALDARO.Graphics
{
    public class Keyframe
    {
        [ContentSerializer]
        public int Bone { get; private set; }

        [ContentSerializer]
        public Matrix Transform { get; private set; }

        public Keyframe(int bone, Matrix transform)
        {
            Bone = bone;
            Transform = transform;
        }

        private Keyframe() { }

    }
}
