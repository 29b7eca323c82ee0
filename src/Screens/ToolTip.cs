/*
 * Shows a text caption at an anchor point and, unless DurationVisible is -1, counts frames in
 * Update and fades the caption's alpha to zero once the visible period ends. A shared font and
 * background texture are loaded once into static fields of the nested CaptionBox. The per-instance
 * caption is built by LoadContent and released by UnloadContent, by HandOver, or by a Reset after
 * Text changes. Update advances Counter and sets FadeAlpha, which also writes the alpha of the
 * tint that Draw uses, so Draw shows the state left by the last Update.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using ALDARO.Graphics;


// A ToolTip holds a CaptionBox that displays its text. It also has a duration, and fades out after a 
// certain amount of time.

namespace ALDARO.Screens
{
    public class ToolTip
    {
        #region CaptionBox

        /// <summary>
        /// Text box drawn with the shared tooltip font and background; LoadStatic must fill the
        /// static fields before any instance is built, because the base constructor receives
        /// CB_Font directly.
        /// </summary>
        protected class CaptionBox : TextBox
        {
            /// <summary>
            /// Set once LoadStatic has filled both shared assets, so later tooltips skip the
            /// content loads.
            /// </summary>
            public static bool StaticLoaded = false;
            public static SpriteFont CB_Font;
            public static Texture2D CB_BackgroundTexture;
            public CaptionBox(string text, int maxWidth)
                : base(text, CB_Font, maxWidth, true)
            {
                BackgroundTexture = CB_BackgroundTexture;
            }
        }
        #endregion

        #region Public Vars

        static bool _showToolTips = true;
        public static bool ShowToolTips
        {
            get
            {
                return _showToolTips;
            }
            set
            {
                _showToolTips = value;
            }
        }
        /// <summary>
        /// Source text for the caption; changing it alters nothing on screen until Reset or
        /// LoadContent rebuilds the caption.
        /// </summary>
        public string Text;
        /// <summary>
        /// Width limit passed to the caption box; 240 unless a constructor is given another.
        /// </summary>
        public int MaxWidth;
        protected CaptionBox Caption;
        /// <summary>
        /// Anchor point; the two alignments decide which edge or centre of the caption sits on it.
        /// </summary>
        public Vector2 Origin;
        public HAlignment AlignmentHorizontal;
        public VAlignment AlignmentVertical;

        #endregion

        #region Private Vars

        private int _fadeAlpha;
        /// <summary>
        /// Text the current caption was built from, which Reset compares against Text to detect a
        /// change.
        /// </summary>
        string _captionText;
        /// <summary>
        /// Tint passed to Draw; only its alpha changes, through FadeAlpha, so RGB stays 255.
        /// </summary>
        Color _fadeColour = new Color(255, 255, 255, 255);

        protected Color FadeColour
        {
            get
            {
                return _fadeColour;
            }
        }
        /// <summary>
        /// Cleared by Kill and set again by Reset.
        /// </summary>
        bool _visible = true;

        #endregion

        #region Constructor

        protected ToolTip(string text)
            : this(text, HAlignment.Left, VAlignment.Top)
        {
        }

        protected ToolTip(string text, HAlignment ha, VAlignment va)
        {
            // Runs first so that a CaptionBox can later be built with the shared font.
            LoadStatic();
            Text = text;
            MaxWidth = 240;

            AlignmentHorizontal = ha;
            AlignmentVertical = va;
        }

        protected ToolTip(string text, HAlignment ha, VAlignment va, int maxWidth)
        {
            LoadStatic();
            Text = text;
            MaxWidth = maxWidth;

            AlignmentHorizontal = ha;
            AlignmentVertical = va;
        }

        #endregion

        #region Basic properties

        protected int DurationVisible { get; set; }             // In frames
        protected int DurationFade { get; set; }                // In frames
        /// <summary>
        /// A DurationVisible of -1 marks a tooltip that never expires, and the total then stays -1;
        /// otherwise, for example, 60 visible plus 30 fade frames gives 90.
        /// </summary>
        protected int DurationTotal
        {
            get
            {
                if (DurationVisible == -1) return -1;
                return DurationFade + DurationVisible;
            }
        }

        protected int Counter { get; private set; }
        /// <summary>
        /// With a total of 90, a Counter of 75 leaves 15. This returns -1 both for a never-expiring
        /// tooltip and for one that has finished or been killed, since Counter then stops at
        /// DurationTotal + 1.
        /// </summary>
        protected int Remaining
        {
            get
            {
                if (DurationVisible == -1) return -1;
                return DurationTotal - Counter;
            }
        }

        protected int FadeAlpha
        {
            get
            {
                return _fadeAlpha;
            }
            // Keeps the integer and the tint's alpha in step; the byte cast relies on the 0 to 255
            // values that Update produces.
            private set
            {
                _fadeAlpha = value;
                _fadeColour.A = (byte)value;
            }
        }

        #endregion

        #region Basic Methods

        /// <summary>
        /// Zeros the counter, sets alpha to 255, and rebuilds a loaded caption whose Text has
        /// changed
        /// </summary>
        public virtual void Reset()
        {
            Counter = 0;
            FadeAlpha = 255;
            _visible = true;

            // Only a loaded caption is rebuilt: an unloaded one stays unloaded, and unchanged text
            // keeps the existing caption box.
            if (Caption != null && Text != _captionText)
            {
                UnloadContent();
                LoadContent(null);
            }
        }

        /// <summary>
        /// Immediately removes tooltip from the screen
        /// </summary>
        public void Kill()
        {
            // One past the total puts Counter beyond the range where Update counts and Draw draws.
            // For a never-expiring tooltip this gives 0, so clearing _visible is what hides it.
            Counter = DurationTotal + 1;
            _visible = false;
        }

        #endregion

        #region Content and Pipeline Methods

        public void LoadStatic()
        {
            if (!CaptionBox.StaticLoaded)
            {
                // Shared assets come from the default resource context, not from the
                // ContentManager given to LoadContent.
                ContentManager Content = ALDARO_Game.ResourceContexts[RC.Default].Content;
                CaptionBox.CB_Font = Content.Load<SpriteFont>("Fonts/SPF_ToolTip");
                CaptionBox.CB_BackgroundTexture = Content.Load<Texture2D>("Textures/System/TEX_Caption");
                CaptionBox.StaticLoaded = true;
            }
        }

        /// <summary>
        /// The caption is built from Text and MaxWidth at this point; a later Text shows once Reset
        /// is called. The content argument is not used.
        /// </summary>
        public void LoadContent(ContentManager content)
        {
            Caption = new CaptionBox(Text, MaxWidth);
            _captionText = Text;
        }

        /// <summary>
        /// The tooltip put in this one's place takes over a loaded caption: this caption box is
        /// released and the other's built.
        /// </summary>
        public void HandOver(ToolTip next)
        {
            // Handing over to itself is skipped. A tooltip with no loaded caption hands nothing
            // on, which leaves next unloaded.
            if (Caption != null && next != this)
            {
                UnloadContent();
                next.LoadContent(null);
            }
        }
        public void UnloadContent()
        {
            if (Caption != null)
            {
                // The caption is destroyed and dropped, so Draw skips it and a second call does
                // nothing.
                Caption.Destroy();
                Caption = null;
            }
        }

        #endregion

        #region Update

        public void Update(GameTime gameTime)
        {
            // Counting stops once Counter passes DurationTotal, so UpdateContents is no longer
            // called after the fade ends; with a total of -1 it is never called.
            if (Counter <= DurationTotal)
            {
                Counter++;
                #region Set alpha based on duration
                if (Counter > DurationVisible)
                {
                    // This is the fraction of the fade left. With 60 visible and 30 fade frames, a
                    // Counter of 75 gives 1 - 15/30 = 0.5 and alpha 127. A zero DurationFade makes
                    // the float division infinite and the ratio negative.
                    float ratio = 1f - (float)(Counter - DurationVisible) / (float)(DurationFade);
                    if (ratio <= 1f && ratio >= 0f)
                    {
                        FadeAlpha = (int)(255f * ratio);
                    }
                    else
                    {
                        // Covers the last step past the fade, such as Counter 91 giving -1/30, and
                        // the infinite ratio from a zero fade.
                        FadeAlpha = 0;
                    }
                }
                #endregion
                UpdateContents(gameTime);
            }
        }

        protected virtual void UpdateContents(GameTime gameTime)
        {
        }

        #endregion

        #region Draw
        public void Draw(SpriteBatch sprite)
        {
            if (_visible)
            {
                if (Caption != null)
                {
                    // Size comes from the caption, and the alignments only move the corner. Centre
                    // alignment with Origin.X 100 and width 50 gives X 75; Right gives 50.
                    Rectangle position = new Rectangle(0, 0, Caption.Width, Caption.Height);

                    switch (AlignmentHorizontal)
                    {
                        case HAlignment.Left:
                            position.X = (int)Origin.X; break;
                        case HAlignment.Center:
                            position.X = (int)(Origin.X - (Caption.Width / 2f)); break;
                        case HAlignment.Right:
                            position.X = (int)(Origin.X - Caption.Width); break;
                    }

                    switch (AlignmentVertical)
                    {
                        case VAlignment.Top:
                            position.Y = (int)Origin.Y; break;
                        case VAlignment.Center:
                            position.Y = (int)(Origin.Y - (Caption.Height / 2f)); break;
                        case VAlignment.Bottom:
                            position.Y = (int)(Origin.Y - Caption.Height); break;
                    }

                    // A never-expiring tooltip is drawn every frame with the current tint.
                    if (DurationVisible == -1)
                    {
                        sprite.Draw(Caption.Texture, position, FadeColour);
                    }
                    else
                    {
                        if (Counter <= DurationTotal)
                        {
                            if (Counter <= DurationVisible)
                            {
                                sprite.Draw(Caption.Texture, position, FadeColour);
                            }
                            else
                            {
                                // During the fade the device blend state is switched to
                                // NonPremultiplied for this draw, because the tint lowers only
                                // alpha. The previous state is put back so later draws keep the
                                // caller's setting.
                                BlendState blend = sprite.GraphicsDevice.BlendState;
                                sprite.GraphicsDevice.BlendState = BlendState.NonPremultiplied;
                                sprite.Draw(Caption.Texture, position, FadeColour);
                                sprite.GraphicsDevice.BlendState = blend;
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}
