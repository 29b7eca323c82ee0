/*
 * Slides a cancel button in from the right edge and out again. Show and Hide start a transition,
 * Update moves the button 32 pixels per update, and the ButtonState setter snaps it to its resting
 * position once a bound is passed. While the button is fully visible, a click inside its hit
 * rectangle cancels the current duel action and plays a sound. ButtonTop chooses between a top and
 * a bottom placement, which UpdateLayout applies to the drawn position.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using ALDARO.Input;
using ALDARO.GrabBag;

namespace ALDARO.Screens.Templates
{
    internal class ST_CancelScreen : Screen
    {
        private enum State
        {
            Hidden,
            Visible,
            TransitionHidden,
            TransitionVisible
        }

        /// <summary>
        /// X 232 is the resting position, and X 500 lies past the 480-pixel width, so a Hidden
        /// button is off-screen.
        /// </summary>
        private const int _xPositionVisible = (240 - 8);
        private const int _xPositionHidden = (240 + 260);

        private const int _buttonSpeed = 32;

        private State _buttonState;
        private int _momentum;

        private Texture2D _buttonTexture;

        private Rectangle _buttonRectangleTop = new Rectangle(240, 120, 240, 60);
        private Rectangle _buttonRectangleBottom = new Rectangle(240, 740, 240, 60);
        private Vector2 _buttonOrigin = new Vector2(0, 738);

        /// <summary>
        /// Setting a resting state zeroes the momentum and snaps X. Setting a transition sets the
        /// momentum to +32 (toward hidden) or -32 (toward visible) and keeps X, so a slide can
        /// reverse midway.
        /// </summary>
        private State ButtonState
        {
            get
            {
                return _buttonState;
            }
            set
            {
                _buttonState = value;

                switch (_buttonState)
                {
                    case State.Hidden:
                        _momentum = 0;
                        _buttonOrigin.X = _xPositionHidden;
                        break;
                    case State.Visible:
                        _momentum = 0;
                        _buttonOrigin.X = _xPositionVisible;
                        break;
                    case State.TransitionHidden:
                        _momentum = _buttonSpeed;
                        break;
                    case State.TransitionVisible:
                        _momentum = -_buttonSpeed;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Careful consideration of this property may need to be given when
        /// the word "top" changes to be translatable for localization (  F O R E V E R   ).
        /// </summary>
        private bool _buttonTop = false;
        /// <summary>
        /// Selects which hit rectangle HandleNewInputLocal tests and where UpdateLayout places the
        /// button. Setting it alone doesn't move the drawn button until UpdateLayout runs.
        /// </summary>
        public bool ButtonTop
        {
            get
            {
                return _buttonTop;
            }
            set
            {
                _buttonTop = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the ST_CancelScreen class.
        /// </summary>
        public ST_CancelScreen()
        {
            LocalInputs = InputSample.Click;
            // Starts off-screen at X 500 with no momentum.
            ButtonState = State.Hidden;
            IsPersistant = true;
        }

        protected override void Load(ContentManager content)
        {
            base.Load(content);
            _buttonTexture = content.Load<Texture2D>("Textures/Menus/DuelScreen/TEX_GUI_ButtonCancel");
        }
        public override void UnloadContent()
        {
            _buttonTexture = null;
            base.UnloadContent();
        }

        protected override bool HandleNewInputLocal(InputHandler input, InputSample sample)
        {
            // It's not actually visible yet or doesn't cover the screen at all,
            // so it can't handle any input. (If Persistent)
            if (ButtonState != State.Visible)
            {
                return false;
            }

            bool area = false;
            Rectangle rectangle;

            switch (sample)
            {
                case InputSample.Click:
                    if (ButtonTop)
                    {
                        rectangle = this._buttonRectangleTop;
                    }
                    else
                    {
                        rectangle = this._buttonRectangleBottom;
                    }

                    // A hit cancels the current duel action and plays a sound; a miss returns
                    // false.
                    if (input.Position.IsPointInsideRectangle(rectangle))
                    {
                        ALDARO_Game.Manager_Campaign.CurrentDuel.CancelAction();
                        ALDARO_Game.Manager_Audio.PlayEffect("SFX_hit_dull");
                        area = true;
                    }

                    if (!area)
                    {
                        return false;
                    }

                    // All tests passed, consumed input if requested.
                    return true;
                default:
                    return false;
            }
        }

        public override void Update(GameTime gameTime)
        {
            // Example: from Hidden at 500, TransitionVisible reaches 244 after 8 updates. The 9th
            // update gives 212, which is past 232, so the setter snaps the button to Visible at
            // 232.
            if (ButtonState != State.Hidden && ButtonState != State.Visible)
            {
                _buttonOrigin.X += _momentum;
                if (_buttonOrigin.X >= _xPositionHidden)
                {
                    ButtonState = State.Hidden;
                }
                if (_buttonOrigin.X <= _xPositionVisible)
                {
                    ButtonState = State.Visible;
                }
            }
            base.Update(gameTime);
        }

        protected override void DrawContents(SpriteBatch spriteBatch)
        {
            // Base content is also skipped while the button is hidden.
            if (ButtonState != State.Hidden)
            {
                spriteBatch.Draw(_buttonTexture, _buttonOrigin, Color.White);
                base.DrawContents(spriteBatch);
            }
        }

        /// <summary>
        /// Show and Hide act only from the opposite resting state or from the opposite slide, so a
        /// call matching the current direction does nothing.
        /// </summary>
        public void Hide()
        {
            if (ButtonState == State.Visible || ButtonState == State.TransitionVisible)
            {
                ButtonState = State.TransitionHidden;
            }
        }
        public void Show()
        {
            if (ButtonState == State.Hidden || ButtonState == State.TransitionHidden)
            {
                ButtonState = State.TransitionVisible;
            }
        }

        public override void UpdateLayout(bool ads)
        {
            int appHeight = ALDARO_Game.Manager_Platform.VirtualScreenHeight;

            if (_buttonTop) // For this method of lazy rendering, is intended to be called just once.
            {
                _buttonOrigin.Y = 118;
            }
            else
            {
                // Example: with a height of 800 and no ads, the origin is 738 and the hit
                // rectangle top is 740, the same as the initial field values. Ads move both up by
                // 80.
                _buttonOrigin.Y = appHeight - (62);
                if (ads)
                {
                    _buttonOrigin.Y -= 80;
                }
            }

            // All tests intended to be used only just once.
            _buttonRectangleBottom.Y = appHeight - 60;
            if (ads)
            {
                _buttonRectangleBottom.Y -= 80;
            }

            base.UpdateLayout(ads);
        }


    }
}
