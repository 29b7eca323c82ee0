/*
 * Moves focus from one LayoutScreen to another over Duration calls to Update. Reset zeroes the
 * counter and queues screen captures for whichever side is to be frozen. Trigger tells From that
 * it is losing focus and To that it is taking focus, then freezes the chosen sides. Each Update
 * advances the counter, and once it reaches Duration, OnComplete hides From and shows To before
 * Complete is set.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace ALDARO.Screens
{
    /// <summary>
    /// ScreenTransition
    /// </summary>
    public class ScreenTransition
    {
        private bool _complete = false;

        /// <summary>
        /// Defaults to 0, so unless a subclass sets it, the first Update completes the transition.
        /// </summary>
        public int Duration { get; protected set; }
        protected int Counter { get; set; }
        public LayoutScreen From { get; private set; }
        public LayoutScreen To { get; private set; }
        protected TransitionFrozen ToFreeze { get; private set; }

        protected ScreenTransition(LayoutScreen from, string to, TransitionFrozen toFreeze)
        {
            From = from;
            // The named screen is looked up at construction, and the explicit cast throws if it is
            // not a LayoutScreen.
            To = (LayoutScreen)ALDARO_Game.Manager_Screen.GetScreen(to);
            ToFreeze = toFreeze;
        }

        protected ScreenTransition(LayoutScreen from, LayoutScreen to, TransitionFrozen toFreeze)
        {
            From = from;
            To = to;
            ToFreeze = toFreeze;
        }

        public virtual void Reset()
        {
            Counter = 0;
            Complete = false;

            switch (ToFreeze)
            {
                case TransitionFrozen.From:
                    From.PostCaptureRequest();
                    break;
                case TransitionFrozen.To:
                    To.PostCaptureRequest();
                    break;
                case TransitionFrozen.Both:
                    From.PostCaptureRequest();
                    To.PostCaptureRequest();
                    break;
            }
        }
        /// <summary>
        /// LoseFocus runs before TakeFocus, so the incoming layout's context and music are applied
        /// last.
        /// </summary>
        public virtual void Trigger()
        {
            // inform layouts
            From.LoseFocus();
            To.TakeFocus();

            // freeze frames if required
            switch (ToFreeze)
            {
                case TransitionFrozen.From:
                    From.ViewState = ScreenViewState.Frozen;
                    break;
                case TransitionFrozen.To:
                    To.ViewState = ScreenViewState.Frozen;
                    break;
                case TransitionFrozen.Both:
                    From.ViewState = ScreenViewState.Frozen;
                    To.ViewState = ScreenViewState.Frozen;
                    break;
            }
        }

        public bool Complete { get { return _complete; } protected set { _complete = value; } }

        protected virtual void OnComplete()
        {
            // perform any layout updates that need to happen based on the transition end and reset to default
            From.ViewState = ScreenViewState.Hidden;
            To.ViewState = ScreenViewState.Visible;
        }

        public virtual void Draw(SpriteBatch sprite)
        {
            // using virtual virtual for now as TransitionNone assumes this level of knowledge
        }
        
        public virtual void Update()
        {
            // The pre-increment means that a Duration of 3 completes on the third Update, as
            // Counter goes 1, 2, 3.
            if (++Counter >= Duration)
            {
                OnComplete();
                Complete = true;
            }
        }
    }
}
