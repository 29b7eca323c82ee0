/*
 * Draws a block of wrapped text inside a bordered, textured box into its own render target, which
 * callers use as a texture and place with GetDrawRectangle. Changing any visual property sets
 * Dirty, which at once re-measures the box, replaces the render target and queues Draw on the
 * render-target manager unless a draw is already queued. Draw later fills the target and clears
 * that pending flag. A static list of live boxes lets PauseRenderTargets dispose every target and
 * ResetRenderTargets rebuild only those that had one.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using ALDARO.GrabBag;

namespace ALDARO.Graphics
{
    /* A TextBox renders text inside a surrounded box, and stores information relating to its height/width such that
     * DrawableAssets and UI can do text alignment */
    public class TextBox
    {
        #region static resource management

        static bool _staticLoaded = false;

        /// <summary>
        /// Every constructed box is added here and stays until Destroy removes it; the static pause
        /// and reset methods walk this list.
        /// </summary>
        static LinkedList<TextBox> _activeTextBoxes = new LinkedList<TextBox>();

        #endregion

        // The TextBox stores the string, font, and maximum pixel width and constructs wrapped string from another source
        private GrabBag.WrappedString _text;
        public string Text
        {
            // Reads back the wrapped form rather than the string that was set.
            get { return _text.Wrapped; }
            set
            {
                _text.Unwrapped = value;
                // Each visual setter marks the box dirty, which re-measures at once and queues a
                // redraw unless one is already queued.
                Dirty = true;
            }
        }
        protected SpriteFont TextFont
        {
            get { return _text.Font; }
            set
            {
                _text.Font = value;
                Dirty = true;
            }
        }
        protected Color TextColour
        {
            get { return _textColour; }
            set
            {
                _textColour = value;
                Dirty = true;
            }
        }
        public int MaxWidth
        {
            get { return _text.PixelWidth; }
            set
            {
                _text.PixelWidth = value;
                Dirty = true;
            }
        }

        // cached draw-time variables
        private const int _paddingX = 6;
        private const int _paddingY = 2;
        private Color _textColour = Color.Black;
        private Vector2 _originText = Vector2.Zero;

        // Draw the box
        protected Color BorderColour
        {
            get { return _borderColour; }
            set
            {
                _borderColour = value;
                Dirty = true;
            }
        }
        protected int BorderThickness
        {
            get { return _borderThickness; }
            set
            {
                _borderThickness = value;
                Dirty = true;
            }
        }
        protected Texture2D BackgroundTexture
        {
            get { return _backgroundTexture; }
            set
            {
                _backgroundTexture = value;
                Dirty = true;
            }
        }
        protected Color BackgroundColour
        {
            get { return _backgroundColour; }
            set
            {
                _backgroundColour = value;
                Dirty = true;
            }
        }
        private Color _borderColour = Color.Black;
        private int _borderThickness = 3;
        private Texture2D _backgroundTexture;
        private Color _backgroundColour = Color.White;

        // Box visual size information for draw logic of external agents
        private static Texture2D _borderTexture;
        // these rectangles are in wrapped-text coordinates
        private Rectangle _rectangleInner = Rectangle.Empty;
        private Rectangle _rectangleOuter = Rectangle.Empty;
        // Width and Height return outer dimensions
        public int Width
        {
            get { return _rectangleOuter.Width; }
        }
        public int Height
        {
            get { return _rectangleOuter.Height; }
        }
        public Rectangle GetDrawRectangle(Vector2 position)
        {
            return new Rectangle((int)position.X, (int)position.Y, Width, Height);
        }
        public Rectangle GetDrawRectangle(Vector2 position, TB_HAlignment hAlign)
        {
            return GetDrawRectangle(position, hAlign, TB_VAlignment.Top);
        }
        /// <summary>
        /// position is the anchor point, and the alignment says which part of the box sits on it:
        /// Center pulls the box left by half its width, Right by all of it; e.g. Width 118 centred
        /// at X 200 starts at 141.
        /// </summary>
        public Rectangle GetDrawRectangle(Vector2 position, TB_HAlignment hAlign, TB_VAlignment vAlign)
        {
            float depthX = 0;
            switch (hAlign)
            {
                case TB_HAlignment.Center:
                    depthX = this.Width / 2f;
                    break;
                case TB_HAlignment.Right:
                    depthX = this.Width;
                    break;
            }

            float depthY = 0;
            switch (vAlign)
            {
                case TB_VAlignment.Center:
                    depthY = this.Height / 2f;
                    break;
                case TB_VAlignment.Bottom:
                    depthY = this.Height;
                    break;
            }

            return new Rectangle((int)(position.X - depthX), (int)(position.Y - depthY), Width, Height);
        }

        /* Loads/unloads all static (non-instanced) assets */
        public void LoadStaticContent()
        {
            // The border texture is shared by all boxes and loaded only once; nothing here unloads
            // it.
            if (!_staticLoaded)
            {
                ContentManager content = ALDARO_Game.Manager_Graphics.Game.Content;
                _borderTexture = content.Load<Texture2D>("Textures/System/TEX_Filler");
                _staticLoaded = true;
            }
        }
        /// <summary>
        /// If a queued Draw still runs after this, it finds a null target and only clears the
        /// pending flag.
        /// </summary>
        public void Destroy()
        {
            _activeTextBoxes.Remove(this);
            if (_renderTarget != null)
            {
                _renderTarget.Dispose();
                _renderTarget = null;
            }
        }

        #region game graphics scale transform

        /* Sometimes we want to make a TextBox that isn't just scaled to the game size	*/
        public bool Scaled
        {
            get;
            private set;
        }

        #endregion

        #region cache interface

        private bool _dirty = true;
        private bool _renderPending = false;
        /// <summary>
        /// Setting false only clears the flag; setting true ends with the flag false again, because
        /// PushRenderRequest clears it after rebuilding.
        /// </summary>
        public bool Dirty
        {
            get { return _dirty; }
            set
            {
                _dirty = value;
                // Re-measures even while a render is queued; the queued Draw then uses the new
                // rectangles and target.
                if (_dirty)
                {
                    PushRenderRequest();
                }
            }
        }
        private RenderTarget2D _renderTarget;
        private bool _renderTargetNeedsReset;
        public Texture2D Texture
        {
            get
            {
                if (_renderTarget != null)
                    return _renderTarget;
                else
                    return null;
            }
        }

        private void PushRenderRequest()
        {
            // Calculate dimensions
            Vector2 stringSize = this.TextFont.MeasureString(_text.Wrapped);
            // The outer size is the text plus border and padding on both sides; e.g. text
            // measuring 100x20 with border 3 gives an outer box of 118x30, an inner box at (3,3)
            // of 112x24, and text drawn from (9,5).
            _rectangleInner = new Rectangle(_borderThickness, _borderThickness, (int)stringSize.X + 2 * _paddingX, (int)stringSize.Y + 2 * _paddingY);
            _rectangleOuter = new Rectangle(0, 0, (int)stringSize.X + 2 * _borderThickness + 2 * _paddingX, (int)stringSize.Y + 2 * _borderThickness + 2 * _paddingY);
            _originText = new Vector2(_borderThickness + _paddingX, _borderThickness + _paddingY);

            // The old target is dropped on every re-measure, even when the size is unchanged, and
            // a new one is created below.
            if (_renderTarget != null)
            {
                _renderTarget.Dispose();
            }

            // Only the target's pixel size is multiplied by the screen transform; the rectangles
            // stay in unscaled box coordinates, e.g. 118 wide at scale 1.5 gives a 177-pixel-wide
            // target.
            float scaleX;
            if (this.Scaled)
            {
                scaleX = ALDARO_Game.Manager_Graphics.ScreenTransformScaleX;
            }
            else
            {
                scaleX = 1f;
            }

            float scaleY;
            if (this.Scaled)
            {
                scaleY = ALDARO_Game.Manager_Graphics.ScreenTransformScaleY;
            }
            else
            {
                scaleY = 1f;
            }

            _renderTarget = new RenderTarget2D(
                ALDARO_Game.Manager_Graphics.Device,
                (int)(_rectangleOuter.Width * scaleX),
                (int)(_rectangleOuter.Height * scaleY),
                false,
                ALDARO_Game.Manager_Platform.ValidRTSurfaceFormat_NoAlpha,
                DepthFormat.None);

            // At most one Draw per box sits in the queue; later changes reuse it, since Draw reads
            // the current fields when it runs.
            if (!_renderPending)
            {
                ALDARO_Game.Manager_RenderTarget.PushDelegate(Draw, 0);
                _renderPending = true;
            }

            _dirty = false;
        }

        #endregion

        #region constructor

        protected TextBox(string text, SpriteFont font, int maxWidth, bool scaled)
        {
            // The wrapped string must exist before Dirty is set, because the re-measure reads its
            // font and text, and Scaled must be set first so the first target gets the right size.
            _text = new WrappedString(text, font, maxWidth);
            this.LoadStaticContent();

            this.Scaled = scaled;
            // Subclasses that set further visual properties in their own constructors re-measure
            // and replace the target again on each setter.
            this.Dirty = true;

            _activeTextBoxes.AddLast(this);
        }

        #endregion

        #region rendering

        public bool Draw()
        {
            SpriteBatch sb = ALDARO_Game.Manager_Graphics.Sprite;
            GraphicsDevice device = ALDARO_Game.Manager_Graphics.Device;

            if (_renderTarget != null)
            {
                device.SetRenderTarget(_renderTarget);
                // Clears to black, then stretches the border texture over the whole outer box and
                // the background over the inner box, so the border shows as a ring
                // border-thickness wide.
                device.Clear(Color.Black);

                ALDARO_Game.Manager_Graphics.BeginSpriteBatch(this.Scaled);
                sb.Draw(_borderTexture, _rectangleOuter, _borderColour);
                // _backgroundTexture must be set by the time this runs, since its Bounds is read
                // as the source rectangle.
                sb.Draw(_backgroundTexture, _rectangleInner, _backgroundTexture.Bounds, _backgroundColour);
                sb.DrawString(_text.Font, _text.Wrapped, _originText, _textColour);
                ALDARO_Game.Manager_Graphics.EndSpriteBatch();

                device.SetRenderTarget(null);
            }

            // The request is retired either way, so a later Dirty queues a new one.
            _renderPending = false;
            // True tells the render-target queue that this request is handled.
            return true;
        }

        #endregion

        #region static management

        /// <summary>
        /// Each box with a live target loses it and is marked for a rebuild; boxes without one are
        /// marked not to rebuild.
        /// </summary>
        public static void PauseRenderTargets()
        {
            foreach (TextBox tb in _activeTextBoxes)
            {
                if (tb != null)
                {
                    if (tb._renderTarget != null)
                    {
                        tb._renderTarget.Dispose();
                        tb._renderTarget = null;

                        tb._renderTargetNeedsReset = true;
                    }
                    else
                    {
                        tb._renderTargetNeedsReset = false;
                    }
                }
            }
        }

        public static void ResetRenderTargets()
        {
            foreach (TextBox tb in _activeTextBoxes)
            {
                if (tb != null)
                {
                    if (tb._renderTargetNeedsReset)
                    {
                        // Setting Dirty rebuilds the target at the current size and queues a
                        // redraw.
                        tb.Dirty = true;
                    }
                }
            }
        }

        #endregion
    };

}
