using Microsoft.Xna.Framework;

namespace ALDARO.GrabBag
{
    /// <summary>
    /// Extension helpers for hit tests against screen regions.
    /// </summary>
    public static class EDC
    {
        /// <summary>
        /// True when the point lies inside the rectangle: the left and top edges count as
        /// inside, the right and bottom edges as outside, as Rectangle.Contains has it.
        /// </summary>
        public static bool IsPointInsideRectangle(this Vector2 point, Rectangle rect)
        {
            return rect.Contains(point);
        }
    }
}
