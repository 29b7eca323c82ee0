/*
 * Horizontal and vertical text alignment choices: left, center, right and top, center, bottom.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ALDARO.Graphics
{
    public enum TB_HAlignment
    {
        Left,
        Center,
        Right
    }

    public enum TB_VAlignment
    {
        Top,
        Center,
        Bottom
    }

}
