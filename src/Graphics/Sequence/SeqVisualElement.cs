/*
 * Base for sequence elements that move, rotate, scale and fade. A four-state machine (Hidden,
 * Showing, Visible, Hiding), driven by Show, Hide and a per-frame Update, sets the alpha of
 * DrawColor. Draw calls the subclass's DrawContents only while the element is not Hidden. Update
 * adds the per-frame deltas unless the element is paused or hidden, and Reset restores the
 * starting values read from the VisualElement.
 */
using ALDARO.FileTypes.Screens.SequenceElements;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace ALDARO.Graphics.Sequence
{
    public class SeqVisualElement
    {
        protected enum ViewState
        {
            Hidden = 0,
            Showing = 1,
            Visible = 2,
            Hiding = 3
        }

        protected ViewState State;

        private Vector2 _startPosition;
        public Vector2 Position;
        public Vector2 DeltaPosition;

        private float _startRotation;
        public float Rotation;
        public float DeltaRotation;

        private float _startScale;
        public float Scale;
        public float DeltaScale;

        /// <summary>
        /// Colour's RGB with the current fade alpha: Reset zeroes the alpha and Update sets it.
        /// </summary>
        protected Color DrawColor;
        public Color Colour;

        public int FadeInDuration;
        public int FadeOutDuration;

        /// <summary>
        /// Counts Update calls since the last Show or Hide and gives the progress of a fade.
        /// </summary>
        private int _frame;
        
        private bool _paused;

        public SeqVisualElement(VisualElement intermediate)
        {
            _startPosition = intermediate.Position;
            DeltaPosition = intermediate.DeltaPosition;
            _startRotation = intermediate.Rotation;
            DeltaRotation = intermediate.DeltaRotation;
            _startScale = intermediate.Scale;
            DeltaScale = intermediate.DeltaScale;
            Colour = intermediate.Colour;
            FadeInDuration = intermediate.FadeInDuration;
            FadeOutDuration = intermediate.FadeOutDuration;
            this.Reset();
        }

        public bool Visible
        {
            get
            {
                return State != ViewState.Hidden;
            }
        }

        private float Opacity()
        {
            switch(State)
            {
                case ViewState.Visible:
                    return 1.0f;
                case ViewState.Hidden:
                    return 0.0f;
                case ViewState.Showing:
                    // Show and Hide enter the fading states only with a positive duration. The
                    // ramp is linear, so frame 5 of a 20-frame fade-in gives 0.25.
                    return (float)_frame / (float)FadeInDuration;
                case ViewState.Hiding:
                    return 1.0f - (float)_frame / (float)FadeOutDuration;
                default:
                    return 1.0f;
            }
        }

        public void Reset()
        {
            Position = new Vector2(_startPosition.X, _startPosition.Y);
            Rotation = _startRotation;
            Scale = _startScale;
            // Starts fully transparent so that a fade-in begins from nothing.
            DrawColor = new Color((int)Colour.R, (int)Colour.G, (int)Colour.B, 0);
            _frame = 0;
            _paused = false;
            State = ViewState.Hidden;
        }

        public void Show()
        {
            // Restarts the counter, so calling Show during Hiding begins a fresh fade-in from
            // alpha 0 rather than from the current opacity.
            _frame = 0;
            if(FadeInDuration > 0)
                State = ViewState.Showing;
            else
                State = ViewState.Visible;
        }

        public void Hide()
        {
            _frame = 0;
            if (FadeOutDuration > 0)
                State = ViewState.Hiding;
            else
                State = ViewState.Hidden;
        }

        public void Pause()
        {
            // Freezes movement only; fades still advance in Update.
            _paused = true;
        }
        public void Resume()
        {
            _paused = false;
        }

        public virtual void LoadContent(ContentManager content)
        {
        
        }

        public virtual void UnloadContent()
        {
        
        }

        public virtual void Update()
        {
            // Movement continues while Showing or Hiding. A hidden element keeps its last position
            // until Reset.
            if (State != ViewState.Hidden && !_paused)
            {
                Position += DeltaPosition;
                Rotation += DeltaRotation;
                Scale += DeltaScale;
            }
            //Logic to control fading in and out.
            if (State == ViewState.Hiding || State == ViewState.Showing)
            {
                // Alpha uses the count before it is incremented. A 4-frame fade-in therefore draws
                // at 0, 0.25, 0.5 and 0.75, then turns Visible and reaches 255 on the next Update,
                // and a fade-out draws at 1, 0.75, 0.5 and 0.25 before turning Hidden.
                DrawColor.A = (byte)(Opacity() * 255.0f);
                _frame++;
                if (State == ViewState.Showing && _frame >= FadeInDuration)
                    State = ViewState.Visible;
                if (State == ViewState.Hiding && _frame >= FadeOutDuration)
                    State = ViewState.Hidden;
            }
            else
            {
                // Visible elements draw at full alpha, and Hidden ones are not drawn at all.
                DrawColor.A = 255;
            }
            
        }

        public void Draw(SpriteBatch spriteBatch, Vector2 offset)
        {
            if (State != ViewState.Hidden)
            {
                // DrawColor holds straight alpha, so the subclass draws with NonPremultiplied, and
                // AlphaBlend is set afterwards whatever the earlier state was.
                spriteBatch.GraphicsDevice.BlendState = BlendState.NonPremultiplied;
                DrawContents(spriteBatch, offset);
                spriteBatch.GraphicsDevice.BlendState = BlendState.AlphaBlend;
            }
        }

        /// <summary>
        /// Empty hook that subclasses override to draw, calling the base afterwards.
        /// </summary>
        protected virtual void DrawContents(SpriteBatch spriteBatch, Vector2 offset)
        {
        }

    }
}
