/*
 * Names a frame range within a timeline, plus what to show before and after it.
 * RigidBodyModel.Draw reads Zero as the identity transform, Continuous as holding the edge
 * keyframe, and Loop as wrapping back into the range.
 */
namespace ALDARO.Graphics
{
    public class AnimationTrack
    {
        public enum Infinity
        {
            Zero = 0,
            Continuous = 1,
            Loop = 2
        }

        public int StartFrame { get; private set; }
        public int EndFrame { get; private set; }

        public Infinity PreInfinity { get; private set; }
        public Infinity PostInfinity { get; private set; }

        public AnimationTrack(int startFrame, int endFrame)
        {
            StartFrame = startFrame;
            EndFrame = endFrame;
            // Without explicit modes, the first and last keyframes are held outside the range.
            PreInfinity = PostInfinity = Infinity.Continuous;
        }

        public AnimationTrack(int start, int end, Infinity pre, Infinity post)
        {
            StartFrame = start;
            EndFrame = end;
            PreInfinity = pre;
            PostInfinity = post;
        }


    }
}
