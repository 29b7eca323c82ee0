using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using ALDARO.GrabBag;
using ALDARO.Input;
using ALDARO.Graphics;

namespace ALDARO.Screens.Templates
{
    /// <summary>
    /// Vertical list screen that lays its elements top to bottom with a separator gap before,
    /// between and after them, and shifts them all by Offset when scrolled.
    /// </summary>
    public class ST_ListScreen : Screen
    {

        /// <summary>
        /// Interface for elements that are managed by the ListScreen object
        /// </summary>
        public interface IElement
        {
            /// <summary>
            /// the vertical pixel size of the element
            /// </summary>
            /// <returns></returns>
            int GetSize();

            /// <summary>
            /// Draw this element at the provided origin point
            /// </summary>
            /// <param name="sprite"></param>
            /// <param name="origin"></param>
            void Draw(SpriteBatch sprite, Vector2 origin);

            /// <summary>
            /// Handles user input from the parent screen
            /// </summary>
            /// <param name="point"></param>
            void HandleInput(Vector2 point);

            /// <summary>
            /// Elements receive the same origin they were drawn at, so hit tests must use that
            /// origin rather than any position cached from drawing.
            /// </summary>
            bool IsPointOnElement(Vector2 point, Vector2 origin);
        }
        
        /// <summary>
        /// The region that defines the draw and input regions for this screen
        /// </summary>
        public Rectangle Region;

        /// <summary>
        /// Default value indicates whether this screen's children need to be scrolled to be inspected
        /// </summary>
        public bool Scrollable;

        /// <summary>
        /// Indicates that all elements in this list are of the same pixel height
        /// </summary>
        public bool FixedSizeElements;

        /// <summary>
        /// For fixed size elements, provides the size in pixels of each element
        /// </summary>
        public int DefaultElementSize;

        /// <summary>
        /// provides the size in pixels for the divider between the list of elements
        /// </summary>
        public int SeparatorSize;

        /// <summary>
        /// Reused for every element each frame to avoid allocating a vector per element; it is
        /// overwritten before each use.
        /// </summary>
        private Vector2 _offset = new Vector2(0, 0);

        protected List<IElement> Elements { get; private set; }

        /// <summary>
        /// Scroll amount in pixels, always zero or negative; elements move up by this much.
        /// </summary>
        public int Offset { get; protected set; }

        public ST_ListScreen()
            : base()
        {
            LocalInputs = InputSample.Click;
            Elements = new List<IElement>();
            FixedSizeElements = true;
            Scrollable = false;
            Region = new Rectangle(0, 0, 480, 800);
            DefaultElementSize = 56;
            SeparatorSize = 4;
            Offset = 0;
        }

        /// <summary>
        /// Returns the total pixel size of all list elements taking into account the size of the gaps between each element
        /// </summary>
        public int TotalPixelSize
        {
            get
            {
                if (FixedSizeElements)
                {
                    // One more gap than elements because a separator sits above the first and
                    // below the last: 3 elements of 56 with gaps of 4 give 168 + 16 = 184.
                    return Elements.Count * DefaultElementSize + (Elements.Count + 1) * SeparatorSize;
                }

                int s = (Elements.Count + 1) * SeparatorSize;

                foreach (IElement e in Elements)
                {
                    s += e.GetSize();
                }

                return s;
            }
        }

        /// <summary>
        /// Indicates whether not all information can be displayed and the screen must become scrollable
        /// </summary>
        public bool ScrollRequired
        {
            get
            {
                return (TotalPixelSize > Region.Height);
            }
        }

        //Requires the horizontal to be within the region then locates which element it is on
        protected override bool HandleNewInputLocal(Input.InputHandler input, InputSample sample)
        {
            bool handled = false;

            switch (sample)
            {
                case InputSample.Click:
                    {
                        if (EDC.IsPointInsideRectangle(input.Position, Region))
                        {
                            _offset.X = Region.Left;
                            // Offset is added here even when Scrollable is false, while drawing
                            // only adds it when scrollable; both agree only because Offset stays
                            // zero unless scrolling happened.
                            int topPos = Region.Top + SeparatorSize + Offset;

                            foreach (IElement element in Elements)
                            {
                                _offset.Y = topPos;

                                if (element.IsPointOnElement(input.Position, _offset))
                                {
                                    element.HandleInput(input.Position);
                                    // Only the first element under the point gets the tap, so
                                    // overlapping elements never both respond.
                                    break;
                                }

                                topPos += element.GetSize();
                                topPos += SeparatorSize;
                            }

                            // A click inside the region is consumed even if it falls in a gap or
                            // below the last element.
                            handled = true;
                        }

                        if (!handled)
                        {
                            return false;
                        }

                        return true;
                    }

                case InputSample.FreeDrag:
                    {
                        if (!Scrollable)
                        {
                            return false;
                        }

                        // The Y of the sample is added as a delta, so a FreeDrag position here is
                        // a movement amount rather than a screen point.
                        Offset += (int)input.Position.Y;

                        //It will never be valid for the offset to be greater than 0
                        if (Offset > 0)
                        {
                            Offset = 0;
                        }

                        // Negative when content is taller than the region; that value is the
                        // furthest the list may scroll up, e.g. region 676 and content 900 clamp
                        // Offset to -224.
                        int diff = Region.Height - TotalPixelSize;

                        //The difference will only be smaller than 0 if the screen is scrollable
                        if (diff < 0)
                        {
                            if (Offset < diff)
                            {
                                Offset = diff;
                            }
                        }
                        else
                        {
                            // Content that fits needs no scroll, so any leftover offset is
                            // discarded.
                            Offset = 0;
                        }

                        return true;
                    }
            }

            return false;
        }

        protected override void DrawContents(SpriteBatch sprite)
        {
            _offset.X = Region.Left;
            int topPos = Region.Top + SeparatorSize;

            if (Scrollable)
            {
                topPos += Offset;
            }

            foreach (IElement element in Elements)
            {
                _offset.Y = topPos;
                element.Draw(sprite, _offset);
                topPos += element.GetSize();
                topPos += SeparatorSize;
            }

            // The scroll bar is drawn whenever content overflows, even if Scrollable is false.
            if (Region.Height < TotalPixelSize)
            {
                int maxSize = Region.Height - 4;
                // Bar length is the visible fraction of the content times the track, e.g. 676/900
                // of 672 gives 504 pixels; the 2 pixel margins top and bottom account for the 4
                // removed.
                int size = (int)(((float)Region.Height / (float)TotalPixelSize) * (float)maxSize);

                Vector2 origin = new Vector2();

                origin.X = Region.Right;
                // Offset is negative, so subtracting its scaled value moves the bar down as the
                // list scrolls up.
                origin.Y = Region.Top + 2 - (int)(((float)Region.Height / (float)TotalPixelSize) * (float)Offset);

                Rectangle bar = new Rectangle((int)origin.X, (int)origin.Y, 4, size);
                sprite.Draw(ALDARO_Game.Manager_Graphics.TextureFiller, bar, Color.White);
            }

            base.DrawContents(sprite);
        }

    }
}
