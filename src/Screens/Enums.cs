/*
 * Screen-level enumerations: view state, orientation, horizontal and vertical alignment, and which
 * side of a transition is frozen.
 */
namespace ALDARO.Screens
{
    public enum ScreenViewState
    {
        Visible,
        Frozen,
        Hidden
    }

    public enum ScreenOrientation
    {
        Portrait,
        Landscape
    }

    public enum HAlignment
    {
        Left,
        Center,
        Right
    }

    public enum VAlignment
    {
        Top,
        Center,
        Bottom
    }

    /// <summary>
    /// The fade transitions pass Both; the instant one passes Neither.
    /// </summary>
    public enum TransitionFrozen
    {
        To,
        From,
        Both,
        Neither
    }
}
