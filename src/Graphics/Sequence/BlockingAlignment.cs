using Microsoft.Xna.Framework;

namespace ALDARO.Graphics.Sequence
{
    /// <summary>
    /// Indicates the alignment of the blocking - left or right side of the VirtualScreen, in portrait mode 
    /// </summary>
    public enum BlockingAlignment
    {
        Left,
        Right
    }
}
