using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ALDARO.Graphics;
using ALDARO.GrabBag;

namespace ALDARO.Cards
{
    /* The basic view is not even using an updater thread.
     * Besides recording the parameters of the card, it closely resembles DrawableAssets.ImageButton.
     */
    public class CardView : LazyObserver
    {
        #region resources
        
        /// <summary>
        /// Size of a full card face in pixels; every card render target is built from this size.
        /// </summary>
        private static Rectangle _fullSizeRect = new Rectangle(0, 0, 480, 660);
        /// <summary>
        /// Rectangle is a struct, so callers get a copy and cannot change the shared size.
        /// </summary>
        public static Rectangle FullSizeRect
        {
            get
            {
                return _fullSizeRect;
            }
        }

        /// <summary>
        /// Simple caption class that uses TextBox. Each instance of the class shares static elements.
        /// </summary>
        protected class TitleCaption : TextBox
        {
            /// <summary>
            /// Set by CardView.Load just before the font and background are loaded, so all captions
            /// of this kind share one load.
            /// </summary>
            public static bool StaticLoaded = false;

            public static SpriteFont CC_Font;
            public static Texture2D CC_BackgroundTexture;

            /// <summary>
            /// CC_Font and CC_BackgroundTexture must be loaded (CardView.Load) before any caption
            /// is built, since the base constructor reads the font at once.
            /// </summary>
            public TitleCaption(string text, int maxWidth)
                : base(text, CC_Font, maxWidth, false)
            {
                // This still reaches the queued TextBox draw, which reads the background only when
                // it runs.
                BackgroundTexture = CC_BackgroundTexture;
            }

        }

        /// <summary>
        /// Like TitleCaption, but with the description font.
        /// </summary>
        protected class TextCaption : TextBox
        {
            public static bool StaticLoaded = false;

            public static SpriteFont CC_Font;
            public static Texture2D CC_BackgroundTexture;

            public TextCaption(string text, int maxWidth)
                : base(text, CC_Font, maxWidth, false)
            {
                BackgroundTexture = CC_BackgroundTexture;
            }
        }

        /// <summary>
        /// Description-font caption drawn with dark red text and border.
        /// </summary>
        protected class TraitCaption : TextBox
        {
            public static bool StaticLoaded = false;

            public static SpriteFont CC_Font;
            public static Texture2D CC_BackgroundTexture;

            public TraitCaption(string text, int maxWidth)
                : base(text, CC_Font, maxWidth, false)
            {
                BackgroundTexture = CC_BackgroundTexture;
                TextColour = Color.DarkRed;
                BorderColour = Color.DarkRed;
            }
        }

        #endregion

        private Card _card;
        public Card Card
        {
            get { return _card; }
            set { _card = value; }
        }

        private int _subscribers = 0;

        public ALDARO.GrabBag.ResourceContext ResContext;

        public virtual Texture2D CardTexture
        {
            // stub
            get { return null; }
        }

        /// <summary>
        /// Passes each pending subject to HandleUpdates; does nothing when no updates are pending.
        /// </summary>
        public void UpdateView()
        {
            if (Updates.UpdatesPending)
            {
                foreach (var sub in Updates.Subjects)
                {
                    HandleUpdates((CardModel)sub);
                }
            }
        }

        /// <summary>
        /// The base handler only clears the pending updates, so overrides call it last.
        /// </summary>
        protected virtual void HandleUpdates(CardModel model)
        {
            Updates.Reset();
        }

        #region subscribers and cache management		

        public int Subscribers
        {
            get { return _subscribers; }
            private set { _subscribers = value; }
        }

        /* Our caching system allocates/unloads card resources on demand, by tracking the number of Subscribers registered to this 
         * card view as a counter. When the count is 1, we load our resources. When it goes to 0, we unload our resources. We use 
         * PostUpdate from LazyObserver to ensure that we update at least once after resource loading */
        public void Subscribe()
        {
            // Resources follow the count: only the 0 to 1 step calls OnSubscribers.
            _subscribers++;
            if (_subscribers == 1)
            {
                this.OnSubscribers();
            }
        }

        public void Unsubscribe()
        {
            // Calls at zero are ignored, so the count never goes negative and OnNoSubscribers is
            // not called twice.
            if (_subscribers > 0)
            {
                _subscribers--;
                if (_subscribers == 0)
                {
                    this.OnNoSubscribers();
                }
            }
        }

        public void ClearSubscribers()
        {
            // Calls OnNoSubscribers once, however many subscribers there were.
            if (_subscribers > 0)
            {
                _subscribers = 0;
                this.OnNoSubscribers();
            }
        }

        /// <summary>
        /// This can be activated either by a resource management loading/unloading assets, as well as a new subscribe/unsubscribe 0,1 event
        /// </summary>
        protected virtual void OnSubscribers()
        {
            // NumSubscribedCards counts views with at least one subscriber, so each 0/1 step must
            // be paired.
            ALDARO_Game.Manager_Card.NumSubscribedCards += 1;
        }

        protected virtual void OnNoSubscribers()
        {
            ALDARO_Game.Manager_Card.NumSubscribedCards -= 1;
        }

        #endregion

        #region load/unload

        public bool IsLoaded { get; protected set; }

        // ContentManager is not reentrant, so we need locks if we want to make this thread-safe
        public void LoadContent()
        {
            // Guarded by IsLoaded so repeated calls load once and NumLoadedCards stays in step
            // with loaded views.
            if (!IsLoaded)
            {
                Load();
                IsLoaded = true;

                ALDARO_Game.Manager_Card.NumLoadedCards += 1;
            }
        }

        public void UnloadContent()
        {
            // Same guard as LoadContent; a view that is not loaded is left alone.
            if (IsLoaded)
            {
                Unload();
                IsLoaded = false;

                ALDARO_Game.Manager_Card.NumLoadedCards -= 1;
            }
        }

        protected virtual void Load()
        {
            // Caption assets are shared statics loaded from the default resource context, not from
            // ResContext.
            var content = ALDARO_Game.ResourceContexts[RC.Default].Content;

            if (!TitleCaption.StaticLoaded)
            {
                TitleCaption.StaticLoaded = true;
                TitleCaption.CC_Font = content.Load<SpriteFont>("Fonts/SPF_CardLabel");
                TitleCaption.CC_BackgroundTexture = content.Load<Texture2D>("Textures/System/TEX_Caption");
            }

            if (!TextCaption.StaticLoaded)
            {
                TextCaption.StaticLoaded = true;
                TextCaption.CC_Font = content.Load<SpriteFont>("Fonts/SPF_CardDescription");
                TextCaption.CC_BackgroundTexture = content.Load<Texture2D>("Textures/System/TEX_Caption");
            }

            if (!TraitCaption.StaticLoaded)
            {
                TraitCaption.StaticLoaded = true;
                TraitCaption.CC_Font = content.Load<SpriteFont>("Fonts/SPF_CardDescription");
                TraitCaption.CC_BackgroundTexture = content.Load<Texture2D>("Textures/System/TEX_Caption");
            }
        }

        /// <summary>
        /// The default implementation unloads nothing - static view resources will never be released at design of resources
        /// </summary>
        protected virtual void Unload()
        {
        }

        public virtual void ResetRenderTargets()
        {
        }

        public virtual void PauseRenderTargets()
        {
        }

        #endregion
    }
}
