/*
 * Names the same eight gestures as the InputSample flags after None, as plain sequential values
 * from 0 to 7.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

using ALDARO.Screens;

namespace ALDARO.Input
{
    public enum ScreenInput
    {
        Click,
        DoubleClick,
        LongClick,
        MiddleClick,
        RightClick,
        FreeDrag,
        DragRelease,
        Zoom
    }
}
