/*
 * Extends Screen into a focusable layout that keeps named transitions to other layouts, a set of
 * tooltips loaded, updated and drawn with it, and its own music, time context and ad settings.
 * Input arrives through HandleNewInputLocal, where a Back sample triggers the transition named
 * Back. TakeFocus, which ScreenTransition.Trigger calls on the incoming layout, points the whole
 * subtree at this layout, applies its music and context, and refreshes the layout with the ads
 * flag.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using ALDARO.Screens.Transitions;

namespace ALDARO.Screens
{
    public class LayoutScreen : Screen
    {
        private bool _blockInput;
        private System.Collections.Generic.Dictionary<string, ScreenTransition> _transitions = new System.Collections.Generic.Dictionary<string, ScreenTransition>();
        public bool IsModal = true;
        private bool _showAds;

        private ToolTipDictionary _toolTips = new ToolTipDictionary();
        private string _context = "default";

        private string _music = string.Empty;

        protected LayoutScreen() : base()
        {
            // Every layout requests Back input from the start; subclasses can add further flags to
            // LocalInputs.
            LocalInputs = InputSample.Back;
        }

        public System.Collections.Generic.Dictionary<string, ScreenTransition> Transitions
        {
            get
            {
                return _transitions;
            }
        }

        public void TriggerTransition(string name)
        {
            // The Dictionary indexer throws KeyNotFoundException when no transition was stored
            // under this name.
            Manager.TriggerTransition(Transitions[name]);
        }

        /// <summary>
        /// Tooltips by name. One put under a name in place of another takes over its loaded
        /// caption, as layouts swap captions while they take focus.
        /// </summary>
        public class ToolTipDictionary : System.Collections.Generic.Dictionary<string, ToolTip>
        {
            /// <summary>
            /// This indexer hides the base one rather than overriding it, so assignments made
            /// through a plain Dictionary reference, or through Add, skip HandOver.
            /// </summary>
            public new ToolTip this[string name]
            {
                get { return base[name]; }
                set
                {
                    ToolTip replaced;
                    if (TryGetValue(name, out replaced))
                    {
                        // The old tooltip hands over before it is replaced, so HandOver runs while
                        // the old one is still stored under the name.
                        replaced.HandOver(value);
                    }
                    base[name] = value;
                }
            }
        }

        public ToolTipDictionary ToolTips
        {
            get
            {
                return _toolTips;
            }

            private set
            {
                _toolTips = value;
            }
        }

        protected bool BlockInput
        {
            get { return _blockInput; }
            set { _blockInput = value; }
        }

        public InputSample Inputs
        {
            get
            {
                // This is the same walk as Screen.RequiredInputs, but seeded with Back so the
                // layout always asks for it. For example, children A, B and C, with B consuming
                // input, yield Back plus the inputs of C, B and the layout itself, skipping A.
                var inputs = InputSample.Back;

                // iterate in the reverse direction, to ensure the most recently (i.e. deepest) screen gets the
                // first shot at handling input
                foreach (var it in Children.Reverse())
                {
                    inputs |= it.RequiredInputs;
                    if (it.ConsumeInput)
                    {
                        break;
                    }
                }

                inputs |= LocalInputs;

                return inputs;
            }
        }

        protected override bool HandleNewInputLocal(Input.InputHandler input, InputSample sample)
        {
            // handle escape as back now
            switch (sample)
            {
                case InputSample.Back: return HandleBackButton();
            }

            return false;
        }

        public virtual bool HandleBackButton()
        {
            // Needs a Back entry in Transitions, which Initialise here does not add; without one,
            // the lookup throws.
            TriggerTransition("Back");
            return true;
        }

        public override void Initialise()
        {
            // it's cheesy I know!
            Transitions["Crash"] = new TransitionF2B(this, "ReportCrashLayout_01");
            Transitions["Tombstone"] = new TransitionInstant(this, "TombstoneLayout_01");

            // The transitions are stored first, and base.Initialise then initialises the children.
            // Building a transition from a name looks the target layout up in the screen manager
            // straight away.
            base.Initialise();
        }

        protected override void Load(ContentManager content)
        {
            // Tooltips load from the same ContentManager as this layout's resource context, before
            // base.Load marks the screen loaded.
            foreach (var tip in ToolTips.Values)
            {
                tip.LoadContent(content);
            }

            base.Load(content);
        }

        /// <summary>
        /// Unload
        /// </summary>
        public override void UnloadContent()
        {
            foreach (var tip in ToolTips.Values)
            {
                tip.UnloadContent();
            }

            base.UnloadContent();
        }

        public override void Update(GameTime gameTime)
        {
            // ShowToolTips is static, so one switch stops tooltip updates and drawing on every
            // layout.
            if (ToolTip.ShowToolTips)
            {
                foreach (var tip in ToolTips.Values)
                {
                    tip.Update(gameTime);
                }
            }

            base.Update(gameTime);
        }

        protected override void DrawContents(SpriteBatch spriteBatch)
        {
            // Screen.Draw calls DrawContents after it draws the children, so the tooltips land on
            // top of child screens.
            if (ToolTip.ShowToolTips)
            {
                foreach (var tip in ToolTips.Values)
                {
                    tip.Draw(spriteBatch);
                }
            }

            base.DrawContents(spriteBatch);
        }

        /// <summary>
        /// The steps run in order: CurrentLayout, which recurses to every child, then music, then
        /// time context, and last UpdateLayout, which also recurses, with the combined ads flag.
        /// </summary>
        public virtual void TakeFocus()
        {
            // reset current context, clear the processing queue
            CurrentLayout = this;

            // Reset music track
            if (MusicTrack != string.Empty)
            {
                // An empty MusicTrack leaves whatever track is playing untouched.
                ALDARO_Game.Manager_Audio.NextTrack = MusicTrack;
            }

            // update the context to that required by this screen
            var timeManager = ALDARO_Game.Manager_Time;
            // The context is written only when it differs, so taking focus again does not reassign
            // an unchanged context.
            if (timeManager.CurrentContext != Context)
            {
                timeManager.CurrentContext = Context;
            }

            UpdateLayout(ShowAds);
        }

        public virtual void LoseFocus()
        {
        }

        public string Context
        {
            get
            {
                return _context;
            }

            protected set
            {
                _context = value;
            }
        }

        public void Hide()
        {
        }

        public void Show()
        {
        }

        public void Freeze()
        {
        }

        public string MusicTrack
        {
            get
            {
                return _music;
            }

            protected set
            {
                _music = value;
            }
        }

        public bool ShowAds
        {
            // Ads show only when this layout asks for them and the game-wide flag is also on.
            get { return _showAds && Manager.STKGame.ShowAds; }
            protected set { _showAds = value; }
        }
    }
}
