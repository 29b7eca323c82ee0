/*
 * A screen that holds a list of rectangular buttons, draws them tinted by one shared colour and
 * fades them in and out. ButtonState drives the fade: Show and Hide start a transition, Update
 * steps ButtonColour and DisabledColour each frame until alpha reaches 255 or 0, and the setter
 * then snaps both colours to the end values and calls OnButtonsVisible or OnButtonsHidden. Clicks
 * are hit-tested only while visible or fading in. The first enabled button under the point plays a
 * sound, runs its callback and, when HideOnPress is set, starts the fade out.
 */
using System.Collections.Generic;
using ALDARO.GrabBag;
using ALDARO.Input;
using ALDARO.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;


namespace ALDARO.Screens.Templates
{
    public class ST_ButtonScreen : Screen
    {
        public delegate void ButtonEvent();

        /// <summary>
        /// Hidden and Visible are resting states; the two Transition states mean a fade is running,
        /// which Update advances each frame until ButtonColour.A reaches 255 or 0.
        /// </summary>
        public enum State
        {
            Hidden,
            Visible,
            TransitionHidden,
            TransitionVisible
        };

        /// <summary>
        /// Base hit area with press and hold callbacks; its Load, Unload, Draw and Refresh do
        /// nothing, so it draws nothing unless a subclass overrides them.
        /// </summary>
        public class Button
        {
            public bool Enabled;
            public Rectangle Boundary;
            public ButtonEvent OnPress;
            /// <summary>
            /// Not set by the constructor; long-click handling passes over any button whose OnHold
            /// is null.
            /// </summary>
            public ButtonEvent OnHold;

            public Button(Rectangle boundary, ButtonEvent onPress, bool enabled)
            {
                Boundary = boundary;
                OnPress = onPress;
                Enabled = enabled;
            }

            public bool IsPointInBoundary(Vector2 point)
            {
                return EDC.IsPointInsideRectangle(point, Boundary);
            }

            public virtual void Load(ContentManager content) { }
            public virtual void Unload() { }

            public virtual void Draw(SpriteBatch sprite,Color colour) { }
            public virtual void Refresh() { }
        }

        /// <summary>
        /// Button drawn as one texture stretched over Boundary and tinted with the colour the
        /// screen passes in, so it fades with the screen.
        /// </summary>
        public class TextureButton : Button
        {
            public string TexturePath;
            public Texture2D Texture;


            public TextureButton(Rectangle boundary, string texturePath, ButtonEvent onPress)
                : base(boundary, onPress, true)
            {
                TexturePath = texturePath;
            }

            public override void Load(ContentManager content)
            {
                Texture = content.Load<Texture2D>(TexturePath);
                base.Load(content);
            }

            public override void Unload()
            {
                // With the texture dropped, Draw skips this button until Load runs again.
                Texture = null;
                base.Unload();
            }

            public override void Draw(SpriteBatch sprite, Color colour)
            {
                if (Texture != null)
                {
                    sprite.Draw(Texture, Boundary, colour);
                }

                base.Draw(sprite, colour);
            }
        }

        /// <summary>
        /// Button drawn as a texture with centred text; the font comes from a fixed path, so every
        /// TextButton uses the same font.
        /// </summary>
        public class TextButton : Button
        {
            public string Text;
            public string TexturePath;
            private Texture2D _texture;
            private SpriteFont _font;

            private Vector2 _originText;
            private Vector2 _textSize;

            private Color _textColour = Color.Black;


            public TextButton(Rectangle boundary, string text, string texturePath, ButtonEvent onPress)
                : base(boundary, onPress, true)
            {
                Text = text;
                TexturePath = texturePath;
            }

            public override void Load(ContentManager content)
            {
                _texture = content.Load<Texture2D>(TexturePath);
                _font = content.Load<SpriteFont>("Fonts/SPF_CardLabel");
                // Text is measured only here, so text changed after Load is still centred using
                // the old size.
                _textSize = _font.MeasureString(Text);

                // Refresh reads _textSize, so it must come after the measurement.
                Refresh();

                base.Load(content);
            }

            public override void Unload()
            {
                _texture = null;
                _font = null;
                base.Unload();
            }

            public override void Draw(SpriteBatch sprite, Color colour)
            {
                if (_texture != null && _font != null)
                {
                    // Only alpha is taken from the screen colour, so the text fades with the
                    // button but stays black.
                    _textColour.A = colour.A;
                    sprite.Draw(_texture, Boundary, colour);
                    sprite.DrawString(_font, Text, _originText, _textColour);
                }

                base.Draw(sprite, colour);
            }

            /// <summary>
            /// Centres the text in Boundary, so it must run again after Boundary moves. Example:
            /// Boundary (0, 0, 240, 80) and text measuring 100 by 20 give an origin of (120 - 50,
            /// 40 - 10) = (70, 30). Width / 2 and Height / 2 are integer divisions.
            /// </summary>
            public override void Refresh()
            {
                _originText = new Vector2(
                    Boundary.X + Boundary.Width / 2 - _textSize.X / 2f,
                    Boundary.Y + Boundary.Height / 2 - _textSize.Y / 2f);
                base.Refresh();
            }
        }

        /// <summary>
        /// ButtonColour.A moves 15 a frame, so a full fade from 0 to 255 or back takes 17 frames.
        /// </summary>
        private const int _colourStep = 15;
        /// <summary>
        /// DisabledColour moves 2 a frame: 17 frames of fading in reach 34, which the Visible
        /// setter then snaps back to 32.
        /// </summary>
        private const int _disabledStep = 2;

        private State _buttonState = State.Hidden;
        public State ButtonState
        {
            get { return _buttonState; }
            set
            {
                // Kept so the callbacks below run only on a real change of state; setting the same
                // state again does not call them.
                State lastState = _buttonState;
                _buttonState = value;
                switch (_buttonState)
                {
                    case State.Hidden:
                        ButtonColour.R = 0;
                        ButtonColour.G = 0;
                        ButtonColour.B = 0;
                        ButtonColour.A = 0;

                        DisabledColour.R = 0;
                        DisabledColour.G = 0;
                        DisabledColour.B = 0;
                        DisabledColour.A = 0;

                        // ConsumeInput turns back on only on entering TransitionVisible, and only
                        // when ConsumeInputWhenVisible is true.
                        ConsumeInput = false;

                        if (_buttonState != lastState)
                        {
                            OnButtonsHidden();
                        }

                        break;

                    // Visible does not touch ConsumeInput, so a screen set straight to Visible,
                    // skipping the fade, keeps the ConsumeInput value it already had.
                    case State.Visible:
                        ButtonColour.R = 255;
                        ButtonColour.G = 255;
                        ButtonColour.B = 255;
                        ButtonColour.A = 255;

                        // Disabled buttons are drawn in a dim, mostly transparent grey while the
                        // screen is visible.
                        DisabledColour.R = 32;
                        DisabledColour.G = 32;
                        DisabledColour.B = 32;
                        DisabledColour.A = 32;

                        if (_buttonState != lastState)
                        {
                            OnButtonsVisible();
                        }

                        break;
                    // Starting a fade out changes no colours, and Update subtracts from the
                    // current values, so a fade out begun partway through a fade in starts from
                    // that point.
                    case State.TransitionHidden:
                        break;
                    case State.TransitionVisible:
                        if (ConsumeInputWhenVisible)
                        {
                            ConsumeInput = true;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Hit-tested in list order with the first match winning, so when buttons overlap the
        /// earlier one takes the press.
        /// </summary>
        public List<Button> Buttons
        {
            get;
            private set;
        }

        /// <summary>
        /// False unless a subclass sets it; while false, long clicks never reach any button.
        /// </summary>
        public bool TapAndHoldEnabled
        {
            get;
            protected set;
        }

        /// <summary>
        /// Both start transparent to match the initial Hidden state; the ButtonState setter and
        /// Update overwrite them.
        /// </summary>
        public Color ButtonColour = new Color(0, 0, 0, 0);
        public Color DisabledColour = new Color(0, 0, 0, 0);

        /// <summary>
        /// When true, every handled press or hold starts the fade out.
        /// </summary>
        protected bool HideOnPress = true;
        protected bool ConsumeInputWhenVisible = true;

        public ST_ButtonScreen()
        {
            LocalInputs = InputSample.Click;
            Buttons = new List<Button>();
        }

        #region Input

        protected override bool HandleNewInputLocal(InputHandler input, InputSample sample)
        {
            // Hidden or fading-out buttons report every sample as unhandled.
            if (ButtonState == State.Visible || ButtonState == State.TransitionVisible)
            {
                bool FoundButton = false;
                switch (sample)
                {
                    case InputSample.Click:

                        foreach (Button b in Buttons)
                        {
                            if (b.Enabled && b.IsPointInBoundary(input.Position))
                            {
                                ALDARO_Game.Manager_Audio.PlayEffect("SFX_hit_dull");
                                // OnPress runs before the fade starts, so if it sets ButtonState
                                // itself, HideOnPress then replaces that state with
                                // TransitionHidden.
                                b.OnPress();
                                if (HideOnPress)
                                {
                                    ButtonState = State.TransitionHidden;
                                }
                                FoundButton = true;
                                // Stop at the first hit so two overlapping buttons never both
                                // fire.
                                break;
                            }
                        }

                        // A click that hits no enabled button is reported unhandled.
                        if (FoundButton == false)
                        {
                            return false;
                        }
                        else
                        {
                            return true;
                        }
                    case InputSample.LongClick:
                        // Only buttons with an OnHold take part, so a hold over a button without
                        // one can go to a later button in the list that also contains the point.
                        if(TapAndHoldEnabled == true)
                        {
                            foreach (Button b in Buttons)
                            {
                                if (b.Enabled && b.IsPointInBoundary(input.Position) && b.OnHold != null)
                                {
                                    ALDARO_Game.Manager_Audio.PlayEffect("SFX_hit_dull");
                                    b.OnHold();
                                    if (HideOnPress)
                                    {
                                        ButtonState = State.TransitionHidden;
                                    }
                                    FoundButton = true;
                                    break;
                                }
                            }
                        }

                        if (FoundButton == false)
                        {
                            return false;
                        }
                        else
                        {
                            return true;
                        }
                        
                    default:
                        return false;
                }
            }

            return false;
        }

        #endregion

        #region Loading

        protected override void Load(ContentManager content)
        {
            foreach (Button b in Buttons)
            {
                b.Load(content);
            }

            base.Load(content);
        }

        /// <summary>
        /// Each button drops its texture references here, so the buttons draw nothing until they
        /// are loaded again.
        /// </summary>
        public override void UnloadContent()
        {
            foreach (Button b in Buttons)
            {
                b.Unload();
            }

            base.UnloadContent();
        }

        #endregion

        #region Update

        /// <summary>
        /// Only the two transition states change the colours; Visible and Hidden keep the values
        /// the setter gave them.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            if ((ButtonState != State.Hidden) && (ButtonState != State.Visible))
            {
                switch (ButtonState)
                {
                    case State.TransitionVisible:

                        // Color channels are bytes, so adding past 255 would wrap to a small
                        // value. A stops at 255, where the check below ends the fade, even when
                        // the fade starts there.
                        ButtonColour.R += _colourStep;
                        ButtonColour.G += _colourStep;
                        ButtonColour.B += _colourStep;
                        ButtonColour.A = (byte)System.Math.Min(ButtonColour.A + _colourStep, 255);

                        DisabledColour.R += _disabledStep;
                        DisabledColour.G += _disabledStep;
                        DisabledColour.B += _disabledStep;
                        DisabledColour.A += _disabledStep;

                        break;
                    case State.TransitionHidden:

                        // Subtracting below 0 would likewise wrap, so A stops at 0.
                        ButtonColour.R -= _colourStep;
                        ButtonColour.G -= _colourStep;
                        ButtonColour.B -= _colourStep;
                        ButtonColour.A = (byte)System.Math.Max(ButtonColour.A - _colourStep, 0);

                        // Fading out from 32, this reaches 0 on frame 16 and wraps to 254 on frame
                        // 17, the same frame A reaches 0 and the Hidden setter resets it to 0.
                        DisabledColour.R -= _disabledStep;
                        DisabledColour.G -= _disabledStep;
                        DisabledColour.B -= _disabledStep;
                        DisabledColour.A -= _disabledStep;

                        break;
                }
                // Both checks run every frame; reaching an end snaps every channel to it.
                if (ButtonColour.A >= 255)
                {
                    ButtonState = State.Visible;
                }
                if (ButtonColour.A <= 0)
                {
                    ButtonState = State.Hidden;
                }
            }

            base.Update(gameTime);
        }

        #endregion

        #region Draw

        /// <summary>
        /// A hidden screen draws neither its buttons nor its base contents; while fading, the
        /// buttons use the part-way colours.
        /// </summary>
        protected override void DrawContents(SpriteBatch spriteBatch)
        {
            if (ButtonState != State.Hidden)
            {
                foreach (Button b in Buttons)
                {
                    if (b.Enabled)
                    {
                        b.Draw(spriteBatch, ButtonColour);
                    }
                    else
                    {
                        b.Draw(spriteBatch, DisabledColour);
                    }
                }

                base.DrawContents(spriteBatch);
            }
        }

        #endregion

        /// <summary>
        /// Called by the ButtonState setter on entering Visible from another state, either at the
        /// end of a fade in or on direct assignment.
        /// </summary>
        public virtual void OnButtonsVisible()
        {

        }

        /// <summary>
        /// Called on entering Hidden from another state, including at the end of a fade out.
        /// </summary>
        public virtual void OnButtonsHidden()
        {

        }

        /// <summary>
        /// Does nothing when hidden or already fading out, so calling it again does not restart the
        /// fade.
        /// </summary>
        public void Hide()
        {
            if (ButtonState == State.Visible || ButtonState == State.TransitionVisible)
            {
                ButtonState = State.TransitionHidden;
            }
        }

        /// <summary>
        /// Does nothing when visible or already fading in; from TransitionHidden it turns the fade
        /// around from the current colour.
        /// </summary>
        public void Show()
        {
            if (ButtonState == State.Hidden || ButtonState == State.TransitionHidden)
            {
                ButtonState = State.TransitionVisible;
            }
        }


    }
}
