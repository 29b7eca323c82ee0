/*
 * Shared enumerations: a combinable set of input gestures, several state lists, and the fixed
 * update and draw orderings that managers hand to their base constructor.
 */
using System;

namespace ALDARO
{
    /// <summary>
    /// Every member is a distinct power of two, so samples combine with bitwise OR; for example,
    /// Click | DoubleClick is 0x3, and None, 0, means no input.
    /// </summary>
    [Flags]
    public enum InputSample
    {
        None = 0x0,
        Click = 0x1,
        DoubleClick = 0x2,
        LongClick = 0x4,
        MiddleClick = 0x8,
        RightClick = 0x10,
        FreeDrag = 0x20,
        DragRelease = 0x40,
        Zoom = 0x80,
        TapLeft = 0x100,
        TapRight = 0x200,
        TapUp = 0x400,
        TapDown = 0x800,
        HoldLeft = 0x1000,
        HoldRight = 0x2000,
        HoldUp = 0x4000,
        HoldDown = 0x8000,
        Back = 0x10000,
        Enter = 0x20000
    }

    public enum RC
    {
        Default,
        Startup,
        Menu,
        Sequence,
        Map,
        Duel,
        Illustrations,
        Intermediate
    }

    public enum GameOwnershipType
    {
        Trial,
        Paid,
        Free,
        Freemium,
        Premium,
        Limited,
        UNINITIALISED
    }

    public enum ViewMode
    {
        Portrait,
        Landscape
    }

    public enum AdState
    {
        Visible,
        Hiding,
        Hidden,
        Showing
    }

    public enum LocationState
    {
        Available,
        Pending,
        Unavailable
    }

    public static class STK1_GameComponents
    {
        /// <summary>
        /// Values follow declaration order, with Pre at 0 and Post at 14. The manager order here
        /// largely differs from UpdatePriorities: audio and graphics come early, while asset and
        /// time come late.
        /// </summary>
        public enum DrawPriorities
        {
            Pre,
            Manager_Audio,
            Manager_Graphics,
            Manager_RenderTarget,
            Manager_Screen,
            Manager_Card,
            Manager_Campaign,
            Manager_Advertising,
            Manager_Input,
            Manager_Platform,
            Manager_Asset,
            Manager_Time,
            Manager_Debug,
            Manager_Console,
            Post
        }

        /// <summary>
        /// Gives each manager's update slot; the asset manager passes Manager_Asset, value 1, from
        /// its constructor, so only Pre comes before it.
        /// </summary>
        public enum UpdatePriorities
        {
            Pre,
            Manager_Asset,
            Manager_Time,
            Manager_Input,
            Manager_Advertising,
            Manager_Campaign,
            Manager_Card,
            Manager_Screen,
            Manager_RenderTarget,
            Manager_Graphics,
            Manager_Audio,
            Manager_Platform,
            Manager_Debug,
            Manager_Console,
            Post
        }

    }
}
