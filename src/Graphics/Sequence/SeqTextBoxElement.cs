/*
 * Draws a text caption as a sequence element. The constructor copies the text, width, colour flag
 * and one-letter alignment codes from a VisualElement_TextBox. LoadContent builds a CaptionBox
 * texture and an origin offset from the alignment, and DrawContents draws that texture with the
 * inherited position, rotation, scale and fade colour. The caption's font and background textures
 * are static and are loaded once, from the default resource context, on the first LoadContent of
 * any instance. UnloadContent destroys the caption, so LoadContent must run again before drawing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ALDARO.FileTypes.Screens.SequenceElements;

namespace ALDARO.Graphics.Sequence
{
    public class SeqTextBoxElement : SeqVisualElement
    {
        private enum HAlignment
        {
            Left = 0,
            Center = 1,
            Right = 2
        }

        private enum VAlignment
        {
            Top = 0,
            Center = 1,
            Bottom = 2
        }

        private string _text;
        private HAlignment _hAlignment;
        private VAlignment _vAlignment;
        
        private CaptionBox _caption;
        private Vector2 _offset;
        private int _maxWidth;
        private bool _yellow;

        public SeqTextBoxElement(VisualElement intermediate) : base(intermediate)
        {
            // as gives null for any other element type, and the next line then throws
            // NullReferenceException.
            VisualElement_TextBox txtElement = intermediate as VisualElement_TextBox;
            _text = txtElement.Text;
            _offset = new Vector2(0.0f, 0.0f);
            
            _maxWidth = txtElement.MaxWidth;
            _yellow = txtElement.Yellow;
            #region Alignment
            // Codes other than l, c and r leave the field at its default, Left.
            switch (txtElement.HAlignment)
            {
                case "l":
                    _hAlignment = HAlignment.Left;
                    break;
                case "c":
                    _hAlignment = HAlignment.Center;
                    break;
                case "r":
                    _hAlignment = HAlignment.Right;
                    break;
            }
            // Codes other than t, c and b leave the field at its default, Top.
            switch (txtElement.VAlignment)
            {
                case "t":
                    _vAlignment = VAlignment.Top;
                    break;
                case "c":
                    _vAlignment = VAlignment.Center;
                    break;
                case "b":
                    _vAlignment = VAlignment.Bottom;
                    break;
            }
            #endregion
        }

        #region Loading & Unloading Content

        public override void LoadContent(ContentManager content)
        {
            // These assets come from the default resource context, not from the manager passed in,
            // and the flag stops them being reloaded by later instances.
            if (!CaptionBox.StaticLoaded)
            {
                ContentManager CaptionContent = ALDARO_Game.ResourceContexts[RC.Default].Content;
                CaptionBox.CB_Font = CaptionContent.Load<SpriteFont>("Fonts/SPF_ToolTip");
                CaptionBox.CB_BackgroundTexture = CaptionContent.Load<Texture2D>("Textures/System/TEX_Caption");
                CaptionBox.CB_BackgroundTexture2 = CaptionContent.Load<Texture2D>("Textures/System/TEX_Caption2");
                CaptionBox.StaticLoaded = true;
            }
            // Must follow the static loading, because CaptionBox hands CB_Font to its base
            // constructor.
            _caption = new CaptionBox(_text, _maxWidth, _yellow);
            _offset = new Vector2(0.0f, 0.0f);
            #region Alignment Setup
            switch (_hAlignment)
            {
                case HAlignment.Center:
                    // The origin is in texture pixels: Center uses half the width (integer
                    // division, so 201 gives 100) and Right the full width. Left keeps 0, so
                    // Position marks the left edge.
                    _offset.X = _caption.Texture.Width / 2;
                    break;
                case HAlignment.Right:
                    _offset.X = _caption.Texture.Width;
                    break;
            }

            switch (_vAlignment)
            {
                case VAlignment.Center:
                    _offset.Y = _caption.Texture.Height / 2;
                    break;
                case VAlignment.Bottom:
                    _offset.Y = _caption.Texture.Height;
                    break;
            }
            #endregion
            
            // Scales the texture to draw at the caption's Width. For example, Width 150 on a
            // 200-pixel texture gives 0.75, which then multiplies the element's own Scale.
            drawScale = (float)_caption.Width / (float)_caption.Texture.Width;
               
            base.LoadContent(content);
        }

        public override void UnloadContent()
        {
            // Guards against an unload that comes before any load.
            if(_caption != null)
                _caption.Destroy();
            _caption = null;

            base.UnloadContent();
        }

        #endregion

        #region Drawing

        float drawScale = 1;

        protected override void DrawContents(SpriteBatch spriteBatch, Vector2 offset)
        {

            // The alignment offset is the pivot, so rotation and scaling turn around the aligned
            // point.
            spriteBatch.Draw(_caption.Texture, Position + offset, null, DrawColor,
                MathHelper.ToRadians(Rotation),    //rotation
                this._offset, //origin
                Scale * drawScale, //scale
                SpriteEffects.None,
                0.0f //draw order
            );
            base.DrawContents(spriteBatch, offset);
        }

        #endregion

        #region Caption Box Class
        /// <summary>
        /// TextBox subclass built with the static CB_Font; yellow selects CB_BackgroundTexture,
        /// otherwise CB_BackgroundTexture2.
        /// </summary>
        public class CaptionBox : TextBox
        {
            /// <summary>
            /// Set once the three statics below are loaded, and shared by every text box element.
            /// </summary>
            public static bool StaticLoaded;

            public static SpriteFont CB_Font;
            public static Texture2D CB_BackgroundTexture;
            public static Texture2D CB_BackgroundTexture2;

            public CaptionBox(string text, int maxWidth, bool yellow)
                : base(text, CB_Font, maxWidth, true)
            {
                if (yellow)
                    this.BackgroundTexture = CB_BackgroundTexture;
                else
                    this.BackgroundTexture = CB_BackgroundTexture2;
        }
        }
        #endregion

    }
}
