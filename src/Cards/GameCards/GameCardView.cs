/*
 * Draws a game card's face into an off-screen render target and returns that texture as the card's
 * image. Cards with the same name can share one static base target kept in BaseCards, and each
 * model subscribes to it by ID. A card moves to its own private target once its values or content
 * change. Model update messages reach HandleUpdates, which loads content, makes targets through
 * ResetTarget and queues a render delegate through PostRenderRequest. The delegate draws with
 * RenderCardTexture; if content was not yet fully loaded, it loads it and reposts an update so a
 * later pass redraws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics.PackedVector;
using Microsoft.Xna.Framework.Content;
using ALDARO.GrabBag;
using ALDARO.Cards;
using ALDARO.Graphics;

namespace ALDARO.Cards.GameCards
{
    public class GameCardView : CardView
    {
        #region Static Stuff

        /// <summary>
        /// Shared by all instances; makes the first Load fill Icons and create BaseCards once.
        /// </summary>
        static bool _staticLoaded = false;
        /// <summary>
        /// Maps a property key to its icon cell and draw priority; PrepareIcons never draws a
        /// property whose key is missing here.
        /// </summary>
        static Dictionary<string, PropertyIcon> Icons = new Dictionary<string, PropertyIcon>();

        #region Nested

        /// <summary>
        /// A render target shared by every card view with the same name, plus the IDs of the models
        /// currently drawing from it.
        /// </summary>
        public class BaseCard
        {
            public RenderTarget2D Target;
            /// <summary>
            /// Subscribe's Contains check keeps IDs unique, so one Remove in UnSubscribe takes an
            /// ID out completely.
            /// </summary>
            public List<int> References = new List<int>(); // model IDs

            public BaseCard (RenderTarget2D target)
            {
                Target = target;
            }

            /// <summary>
            /// Repeated calls from OnSubscribers, HandleUpdates and the UsingBaseTarget setter add
            /// the ID only once.
            /// </summary>
            public void Subscribe (GameCardModel model)
            {
                if (!References.Contains(model.ID))
                    References.Add(model.ID);
            }

            /// <summary>
            /// Only drops the ID; the shared Target stays alive even when References becomes empty.
            /// </summary>
            public void UnSubscribe (GameCardModel model)
            {
                if (References.Contains(model.ID))
                    References.Remove(model.ID);
            }
        }

        /// <summary>
        /// One 64-pixel cell of the icon sheet plus its sort priority.
        /// </summary>
        public class PropertyIcon
        {
            public Rectangle SourceRect;
            public int Priority;

            public PropertyIcon(int priority, int x, int y)
            {
                Priority = priority;
                // Column and row index the 64-pixel grid; for example (x 2, y 1) gives a source
                // rectangle at (128, 64), 64 by 64.
                SourceRect = new Rectangle(x * 64, y * 64, 64, 64);
            }
        }

        /// <summary>
        /// A per-card entry built by PrepareIcons, which later fills in both origins from the
        /// entry's slot index.
        /// </summary>
        public class DrawablePropertyIcon
        {
            public int Priority;
            public Rectangle IconRectangle;
            public Vector2 IconOrigin;
            public string PropertyValue;
            public Vector2 PropertyOrigin;

            public DrawablePropertyIcon(PropertyIcon icon, string value)
            {
                Priority = icon.Priority;
                IconRectangle = icon.SourceRect;
                // A null value becomes empty so RenderCardElements, which compares against
                // string.Empty, draws the icon without text.
                if (value == null)
                    PropertyValue = string.Empty;
                else
                    PropertyValue = value;
            }
        }

        public class PropertyPriorityComparer : IComparer<DrawablePropertyIcon>
        {
            public int Compare(DrawablePropertyIcon x, DrawablePropertyIcon y)
            {
                // Lower priority sorts first; for example Attack (0) comes before Armour (1),
                // which comes before Health (2).
                return x.Priority - y.Priority;
            }
        }

        public enum CV_HAlignment
        {
            Left,
            Right,
            Center
        }

        public enum CV_VAlignment
        {
            Top,
            Bottom,
            Center
        }

        #endregion

        #region Consts

        /// <summary>
        /// Six icon slots: rows at y 60, 140 and 220 in a left column at x 20 and a right column at
        /// x 332. The array length also caps how many icons PrepareIcons keeps.
        /// </summary>
        protected static Vector2[] OriginIcons = new Vector2[]
        {
            new Vector2(20, 60),
            new Vector2(20, 140),
            new Vector2(20, 220),
            new Vector2(332, 60),
            new Vector2(332, 140),
            new Vector2(332, 220),
        };

        /// <summary>
        /// Each value position is 64 pixels right of and 4 pixels above the icon slot with the same
        /// index, e.g. slot 0 icon (20, 60) gives text at (84, 56), just past the 64-wide icon.
        /// </summary>
        protected static Vector2[] OriginProperties = new Vector2[]
        {
            new Vector2(84, 56),
            new Vector2(84, 136),
            new Vector2(84, 216),
            new Vector2(396, 56),
            new Vector2(396, 136),
            new Vector2(396, 216)
        };
       /// <summary>
       /// Side margin shared by the name, class and traits anchors and by the description's
       /// right-hand anchor.
       /// </summary>
       protected static int OffsetSide = 15;

       /// <summary>
       /// Area the illustration is stretched into: 444 by 328 starting at (18, 32).
       /// </summary>
       static Rectangle BoundaryImage = new Rectangle(18, 32, 444, (320 + 8));
       protected static Vector2 OriginName = new Vector2(OffsetSide, 15);
       protected static Vector2 OriginClass = new Vector2(OffsetSide, 344);
       /// <summary>
       /// Anchor for right-aligned text, so x = 480 - 15 = 465 marks the description's right edge.
       /// </summary>
       protected static Vector2 OriginDescription = new Vector2(480 - OffsetSide, 400);
       protected static Vector2 OriginTraits = new Vector2(OffsetSide, 645);
        
        #endregion

        #endregion

        /// <summary>
        /// Load fills these resources, UnloadLight nulls them, and FullyLoaded checks all of them
        /// except the traits caption before a render counts as complete.
        /// </summary>
        SpriteFont _featureFont;
        Texture2D _iconTexture;
        TitleCaption _tbName;
        TextCaption _tbClass;
        TextCaption _tbDescription;
        TraitCaption _tbTraits;

        GameCardModel _subject;
        /// <summary>
        /// The first read falls back to the controller's model; HandleUpdates overwrites it with
        /// whichever model sent the update.
        /// </summary>
        protected GameCardModel Subject
        {
            get
            {
                if(_subject == null)
                {
                    _subject = (GameCardModel)Card.Model;
                }
                return _subject;
            }
            set { _subject = value; }
        }

        /// <summary>
        /// Only feeds the update count in the log line.
        /// </summary>
        int updates; 
        /// <summary>
        /// A "reset" message puts the card back on the shared base target. Otherwise, and only
        /// while subscribed, a generic update keeps the current target fresh and a "value" or
        /// "content" message moves the card to a private target; both of these can run for one
        /// update. After any non-empty update the children's views refresh and the base handler
        /// runs.
        /// </summary>
        protected override void HandleUpdates(CardModel model)
        {
            Subject = (GameCardModel)(model);

            ALDARO_Game.Manager_Console.WriteLine("STK1", string.Format("Card \"{0}\" updated {1} time(s)", Subject.Name, updates += 1));

            // Handle updates
            LazyObserver.SubjectUpdateState state = Updates[model];
            // No pending state means an early return, which also skips refreshing the children and
            // the base handler.
            if (state == null) return;

            #region Reset

            // During a duel the cleanup is handed to the duel's PostCleanUp to run later; with no
            // duel it happens at once.
            if (state.Messages.Contains("reset"))
            {
                if (ALDARO_Game.Manager_Campaign.CurrentDuel != null)
                    ALDARO_Game.Manager_Campaign.CurrentDuel.PostCleanUp(this);
                else
                    CleanUp();

                ALDARO_Game.Manager_Console.WriteLine("STK1", string.Format("Resetting card target {0}", Subject.Name));

                // Load and render are requested only when no base target exists yet under this
                // name; otherwise the texture already drawn for this name is reused.
                if (BaseCards == null || !BaseCards.ContainsKey(Subject.Name))
                {   
                    // Request load
                    LoadContent();
                    ResetTarget(true);
                    PostRenderRequest(true);
                }

                // When the card was on a private target, this setter subscribes it back to the
                // shared base entry.
                UsingBaseTarget = true;
            }
            #endregion

            #region Generic

            else if (Subscribers > 0)
            {
                // This block runs only while Subscribers is above zero. In base mode it makes sure
                // the named base target exists and subscribes the model; in private mode it
                // reloads and queues a private render.
                if (state.Generic)
                {
                    if (UsingBaseTarget)
                    {
                        if (BaseCards == null || !BaseCards.ContainsKey(Subject.Name))
                        {
                            LoadContent();
                            ResetTarget(true);
                            PostRenderRequest(true);

                            ALDARO_Game.Manager_Console.WriteLine("STK1", string.Format("Generic base target update {0}", Subject.Name));
                        }

                        // Subscribing again after the block above creates the target is harmless,
                        // because Subscribe ignores an ID already listed.
                        BaseCard bTarget = null;
                        if (BaseCards.TryGetValue(Subject.Name, out bTarget))
                            bTarget.Subscribe(Subject);
                    }
                    else
                    {
                        LoadContent();
                        PostRenderRequest(false);
                        ALDARO_Game.Manager_Console.WriteLine("STK1", string.Format("Generic non-base update {0}", Subject.Name));
                    }
                }

                #region Specific - Non Generic - Value  

                // Clearing UsingBaseTarget first unsubscribes from the shared target, so values
                // special to this card never overwrite art used by others of the same name. The
                // full unload and load rebuilds captions and icons from the new values, and Load's
                // final step then picks the private target.
                if (state.Messages.Contains("value") || state.Messages.Contains("content"))
                {
                    UsingBaseTarget = false;

                    UnloadContent();
                    LoadContent();

                    ALDARO_Game.Manager_Console.WriteLine("STK1", string.Format("Updating card value {0}", Subject.Name));

                    PostRenderRequest(false);
                }

                #endregion
            }

            #endregion

            // Runs after every update that had state, whichever branch was taken, so child cards
            // redraw along with their parent.
            foreach (GameCardModel child in Subject.Children)
            {
                child.Card.UpdateView();
            }

            base.HandleUpdates(model);
        }

        /// <summary>
        /// Posting a model update and refreshing the view sends the card back through
        /// HandleUpdates, which queues a render for the new viewer. A card in base mode also
        /// registers with the shared target under its name.
        /// </summary>
        protected override void OnSubscribers()
        {
            base.OnSubscribers();

            Card.Model.PostUpdate();
            Card.UpdateView();

            if (UsingBaseTarget)
            {
                BaseCard cardTarget = null;
                if (BaseCards.TryGetValue(Subject.Name, out cardTarget))
                {
                    cardTarget.Subscribe(Subject);
                }
            }

            ALDARO_Game.Manager_Console.WriteLine("STK1", string.Format("Card subscribers > 0: {0}", Subject.Name));
        }

        /// <summary>
        /// Releases content and, through CleanUp (deferred during a duel), the private target. It
        /// also drops this model from the shared target's references; the shared target itself is
        /// not disposed.
        /// </summary>
        protected override void OnNoSubscribers()
        {
            if (IsLoaded) UnloadContent();

            if (ALDARO_Game.Manager_Campaign.CurrentDuel != null) 
                ALDARO_Game.Manager_Campaign.CurrentDuel.PostCleanUp(this);
            else
                CleanUp();

            BaseCard cardTarget = null;
            if (BaseCards.TryGetValue(Subject.Name, out cardTarget))
            {
                cardTarget.UnSubscribe(Subject);
            }

            ALDARO_Game.Manager_Console.WriteLine("STK1", string.Format("Card subscribers == 0: {0}", Subject.Name));

            base.OnNoSubscribers();
        }

        #region Render Target Stuff

        public STK1Manager_RenderTarget CardTargetRenderer
        {
            get
            {
                return ALDARO_Game.Manager_RenderTarget;
            }
        }

        /// <summary>
        /// Draws a texture at a certain rectangle with a set colour, allow the overridden DrawScale property to effect the rectangle size.
        /// </summary>
        /// <param name="tex">Texture to Draw</param>
        /// <param name="dest">Destination rectangle</param>
        /// <param name="colour">The Sprite colour</param>
        protected void DrawSprite(Texture2D tex, Rectangle dest, Color colour)
        {
            DrawSprite(tex, dest, null, colour);
        }

        /// <summary>
        /// Draws a texture at a certain rectangle with a set colour and source rectangle to crop the texture with, allow the overridden DrawScale property to effect the rectangle size.
        /// </summary>
        /// <param name="tex">Texture to Draw</param>
        /// <param name="dest">Destination rectangle</param>
        /// <param name="source">The source rectangle</param>
        /// <param name="colour">The Sprite colour</param>
        protected void DrawSprite(Texture2D tex, Rectangle dest, Rectangle? source, Color colour)
        {
            Rectangle scaled = dest;
            // At scale 1 the rectangle is used as given. Otherwise every edge is scaled and
            // truncated, e.g. (20, 60, 64, 64) at 0.5 becomes (10, 30, 32, 32).
            if (DrawScale != 1f)
            {
                scaled = new Rectangle((int)(dest.X * DrawScale), (int)(dest.Y * DrawScale), (int)(dest.Width * DrawScale), (int)(dest.Height * DrawScale));
            }

            if (tex != null)
                ALDARO_Game.Manager_Graphics.Sprite.Draw(tex, scaled, source, colour);
        }

        /// <summary>
        /// Draws a texture at a certain origin with a set colour, allow the overridden DrawScale property to effect the rectangle size.
        /// </summary>
        /// <param name="tex">Texture to Draw</param>
        /// <param name="origin">The draw position X and Y</param>
        /// <param name="colour">The Sprite colour</param>
        protected void DrawSprite(Texture2D tex, Vector2 origin, Color colour)
        {
            DrawSprite(tex, origin, null, colour);
        }

        /// <summary>
        /// Draws a texture at a certain origin with a set colour and source rectangle to crop the texture with, allow the overridden DrawScale property to effect the rectangle size.
        /// </summary>
        /// <param name="tex">Texture to Draw</param>
        /// <param name="origin">The draw position X and Y</param>
        /// <param name="sourceRectangle">The source rectangle</param>
        /// <param name="colour">The Sprite colour</param>
        protected void DrawSprite(Texture2D tex, Vector2 origin, Rectangle? sourceRectangle, Color colour)
        {
            // Scales both the position and the sprite itself, so layout stays proportional at any
            // DrawScale.
            if (tex != null)
                ALDARO_Game.Manager_Graphics.Sprite.Draw(tex, origin * DrawScale, sourceRectangle, colour, 0f, Vector2.Zero, DrawScale, SpriteEffects.None, 0f);
        }

        /// <summary>
        /// Draws text at a certain origin with a set colour, allow the overridden DrawScale property to effect the rectangle size.
        /// </summary>
        /// <param name="font">Font to draw with</param>
        /// <param name="text">Text to draw</param>
        /// <param name="origin">The draw position X and Y</param>
        /// <param name="colour">The Sprite colour</param>
        protected void DrawString(SpriteFont font, string text, Vector2 origin, Color colour)
        {
            if (font != null)
                ALDARO_Game.Manager_Graphics.Sprite.DrawString(font, text, origin * DrawScale, colour, 0f, Vector2.Zero, DrawScale, SpriteEffects.None, 0f);
        }

        /// <summary>
        /// The private target is disposed only when nobody is subscribed, so a card still on screen
        /// keeps its texture. Shared base targets are never touched here.
        /// </summary>
        public void CleanUp()
        {
            ALDARO_Game.Manager_Console.WriteLine("STK1", string.Format("Cleaning up card: {0}", Subject.Name));

            if (IsLoaded)
                UnloadContent();

            if (Subscribers < 1 && CardRenderTarget != null)
            {
                CardRenderTarget.Dispose();
                CardRenderTarget = null;
            }
        }

        /// <summary>
        /// New views start on the shared base target.
        /// </summary>
        bool _usingBaseTarget = true;
        /// <summary>
        /// The setter acts only on a change: false to true subscribes the model to the named base
        /// entry, and true to false unsubscribes it. Setting the same value leaves References as
        /// they are.
        /// </summary>
        private bool UsingBaseTarget
        {
            get { return _usingBaseTarget; }
            set
            {
                if (value && !_usingBaseTarget)
                {
                    BaseCard oldTarget = null;
                    if (BaseCards.TryGetValue(Subject.Name, out oldTarget))
                    {
                        oldTarget.Subscribe(Subject);
                    }
                }
                if (!value && _usingBaseTarget)
                {
                    BaseCard oldTarget = null;
                    if (BaseCards.TryGetValue(Subject.Name, out oldTarget))
                    {
                        oldTarget.UnSubscribe(Subject);
                    }
                }

                _usingBaseTarget = value;
            }
        }

        /// <summary>
        /// Keyed by card name and created once by the first Load; it stays null before that, which
        /// ResetTarget, CardTexture and RenderToBaseTexture check for.
        /// </summary>
        public static Dictionary<string, BaseCard> BaseCards { get; private set; }

        protected RenderTarget2D _cardRenderTarget;
        protected RenderTarget2D CardRenderTarget
        {
            get { return _cardRenderTarget; }
            private set { _cardRenderTarget = value; }
        }

        /// <summary>
        /// The overridden card texture property that first checks if the texture is valid, if not it releases and recaptures it.
        /// </summary>
        public sealed override Texture2D CardTexture
        {
            // Reading this has side effects. If the chosen target is missing, lost or disposed,
            // content is unloaded and the model reposts an update so a new render gets queued, and
            // the background texture is shown meanwhile. Every read repeats this until a valid
            // target exists.
            get
            {
                // When BaseCards is still null, even a card in base mode falls through to its
                // private target.
                if (UsingBaseTarget && BaseCards != null)
                {
                    BaseCard baseRT = null;
                    BaseCards.TryGetValue(Subject.Name, out baseRT);

                    if (baseRT == null || baseRT.Target == null || baseRT.Target.IsContentLost || baseRT.Target.IsDisposed)
                    {
                        UnloadContent();
                        Subject.PostUpdate(); // repost just incase the target was starting to load
                        ALDARO_Game.Manager_Console.WriteLine("STK1", string.Format("Base card target not valid {0}", Subject.Name));
                        return TextureBackground;
                    }
                    else
                        return baseRT.Target;
                }
                else
                {
                    if(CardRenderTarget == null || CardRenderTarget.IsContentLost || CardRenderTarget.IsDisposed)
                    {
                        UnloadContent();
                        Subject.PostUpdate(); // repost just incase the target was starting to load
                        ALDARO_Game.Manager_Console.WriteLine("STK1", string.Format("Card target not valid {0}", Subject.Name));
                        return TextureBackground;
                    }
                    else
                        return CardRenderTarget;
                }
            }
        }

        float _drawScale = 1f;
        protected float DrawScale
        {
            get { return _drawScale; }
            set
            {
                // The stored scale cancels the screen's horizontal transform scale: setting 1 with
                // ScreenTransformScaleX 2 stores 0.5. Each set also queues a base-target render.
                _drawScale = value / ALDARO_Game.Manager_Graphics.ScreenTransformScaleX;
                PostRenderRequest(true);
            }
        }

        /// <summary>
        /// Four cases. A private target is created when missing. A base entry is created under the
        /// card's name when missing. An existing base target is rebuilt at a new size. An existing
        /// private target is rebuilt at a new size. Nothing happens before the first Load creates
        /// BaseCards.
        /// </summary>
        protected void ResetTarget(bool toBase)
        {
            if (BaseCards == null) return;

            ALDARO_Game.Manager_Console.WriteLine("STK1", string.Format("Resetting render target for {0}", Subject.Name));
            GraphicsDevice device = ALDARO_Game.Manager_Graphics.Device;

            // Both kinds of target are sized to FullSizeRect.
            Vector2 rtSize = new Vector2(FullSizeRect.Width, FullSizeRect.Height);

            if(!toBase && CardRenderTarget == null)
            {
                CardRenderTarget = new RenderTarget2D(device, (int)rtSize.X, (int)rtSize.Y, false, ALDARO_Game.Manager_Platform.ValidRTSurfaceFormat_NoAlpha, DepthFormat.None);
            }
            else if(toBase && !BaseCards.ContainsKey(Subject.Name))
            {
                RenderTarget2D newBaseTarget = new RenderTarget2D(device, (int)rtSize.X, (int)rtSize.Y, false,
                                                                  ALDARO_Game.Manager_Platform.ValidRTSurfaceFormat_NoAlpha, DepthFormat.None);

                BaseCards.Add(Subject.Name, new BaseCard(newBaseTarget));
            }
            else if(toBase)
            {
                BaseCard cardTarget = BaseCards[Subject.Name];
                RenderTarget2D newBaseTarget = cardTarget.Target;

                // The target is rebuilt when its width or height differs.
                if(newBaseTarget.Width != (int)rtSize.X || newBaseTarget.Height != (int)rtSize.Y)
                {
                    newBaseTarget.Dispose();
                    newBaseTarget = new RenderTarget2D(device, (int)rtSize.X, (int)rtSize.Y, false,
                                                       ALDARO_Game.Manager_Platform.ValidRTSurfaceFormat_NoAlpha, DepthFormat.None);
                    BaseCards[Subject.Name].Target = newBaseTarget;
                }
            }
            else
            {
                if(CardRenderTarget.Width != (int)rtSize.X || CardRenderTarget.Height != (int)rtSize.Y)
                {
                    CardRenderTarget.Dispose();
                    CardRenderTarget = new RenderTarget2D(device, (int)rtSize.X, (int)rtSize.Y, false, ALDARO_Game.Manager_Platform.ValidRTSurfaceFormat_NoAlpha, DepthFormat.None);
                }
            }
        }
        
        /// <summary>
        /// Queues at most one render at a time. RenderPending blocks further requests until a
        /// delegate finishes a fully loaded render, so a second request of the other kind made in
        /// the meantime is dropped. Nothing is queued while no one is subscribed.
        /// </summary>
        public void PostRenderRequest(bool toBase)
        {
            if (Subscribers > 0 && !RenderPending)
            {
                ALDARO_Game.Manager_Console.WriteLine("STK1", string.Format("Posting render request {0} base: {1}", Subject.Name, toBase));

                if(toBase)
                    CardTargetRenderer.PushDelegate(new STK1Manager_RenderTarget.RenderDelegate(RenderToBaseTexture), 3);
                else
                    CardTargetRenderer.PushDelegate(new STK1Manager_RenderTarget.RenderDelegate(RenderToTexture), 4);

                RenderPending = true;
            }
        }

        bool RenderPending = false;
        /// <summary>
        /// Queued by PostRenderRequest. It draws even when content is incomplete, but then it
        /// returns false, leaves RenderPending set and reposts an update so the card is drawn again
        /// once loading finishes. A complete render clears the pending flag and frees content,
        /// since the target now holds the image.
        /// </summary>
        bool RenderToTexture()
        {
            STK1Manager_Graphics graphics = ALDARO_Game.Manager_Graphics;

            ALDARO_Game.Manager_Console.WriteLine("STK1", string.Format("Rendering to target {0}", Subject.Name));

            bool renderHappened = true;
            if (!FullyLoaded())
            {
                renderHappened = false;
                LoadContent();
            }

            graphics.Device.SetRenderTarget(CardRenderTarget);

            RenderCardTexture();

            // Setting the target to null sends drawing back to the back buffer for the rest of the
            // frame.
            graphics.Device.SetRenderTarget(null);

            if (renderHappened)
            {
                RenderPending = false;
                UnloadContentLight();
            }
            else
                Subject.PostUpdate();

            return renderHappened;
        }

        bool RenderToBaseTexture()
        {
            STK1Manager_Graphics graphics = ALDARO_Game.Manager_Graphics;

            ALDARO_Game.Manager_Console.WriteLine("STK1", string.Format("Rendering to base target {0}", Subject.Name));

            bool renderHappened = true;
            if (!FullyLoaded())
            {
                renderHappened = false;
                LoadContent();
            }

            // With no base entry under this name nothing is drawn, yet the call still counts as
            // done if content was fully loaded.
            if (BaseCards != null && BaseCards.ContainsKey(Subject.Name))
            {
                graphics.Device.SetRenderTarget(BaseCards[Subject.Name].Target);
                RenderCardTexture();
                graphics.Device.SetRenderTarget(null);
            }

            if (renderHappened)
            {
                RenderPending = false;
                UnloadContentLight();
            }
            else
                Subject.PostUpdate();

            return renderHappened;
        }

        /// <summary>
        /// Disposes every shared base target for all card names, not just this card's, and clears
        /// their references. It also disposes this card's private target. ToArray gives a snapshot
        /// of the entries before the dictionary is cleared.
        /// </summary>
        public override void PauseRenderTargets()
        {
            UnloadContent();

            // Cleanup base targets
            if (BaseCards.Count > 0)
            {
                foreach (var de in BaseCards.ToArray())
                {
                    ALDARO_Game.Manager_Console.WriteLine("STK1", string.Format("Destroying base target {0}", de.Key));

                    de.Value.Target.Dispose();
                    de.Value.Target = null;
                    de.Value.References.Clear();
                }

                BaseCards.Clear();
            }

            if (CardRenderTarget != null)
            {
                ALDARO_Game.Manager_Console.WriteLine("STK1", string.Format("Destroying card target {0}", Subject.Name));

                CardRenderTarget.Dispose();
                CardRenderTarget = null;
            }

            base.PauseRenderTargets();
        }

        public override void ResetRenderTargets()
        {
            ALDARO_Game.Manager_Console.WriteLine("STK1", string.Format("Rebuilding card target {0}", Subject.Name));

            // Builds no target here; the posted update lets HandleUpdates and the CardTexture
            // fallback recreate and redraw the targets.
            Card.Model.PostUpdate();

            base.ResetRenderTargets();
        }

        #endregion
        
        public GameCardView() { }

        /// <summary>
        /// Sets up the static tables on first use, acquires both resource contexts, creates any
        /// missing captions, builds the trait line, picks the background, prepares icons and
        /// finally makes the target that matches the current mode.
        /// </summary>
        protected override void Load()
        {
            if (!_staticLoaded)
            {
                // Arguments are priority, sheet column and sheet row. StackDepth and DrawMod share
                // both a cell and a priority.
                Icons.Add("Health", new PropertyIcon(2, 0, 0));
                Icons.Add("Armour", new PropertyIcon(1, 1, 0));
                Icons.Add("Attack", new PropertyIcon(0, 2, 0));
                Icons.Add("Scoped", new PropertyIcon(7, 3, 0));

                Icons.Add("StackDepth", new PropertyIcon(3, 1, 1));
                Icons.Add("DrawMod", new PropertyIcon(3, 1, 1));
                Icons.Add("Ammo", new PropertyIcon(4, 2, 1));
                Icons.Add("RollMod", new PropertyIcon(5, 3, 1));

                Icons.Add("APMod", new PropertyIcon(6, 0, 2));
                Icons.Add("Acid", new PropertyIcon(8, 1, 2));
                Icons.Add("Poison", new PropertyIcon(7, 2, 2));
                Icons.Add("Explosive", new PropertyIcon(6, 3, 2));

                BaseCards = new Dictionary<string, BaseCard>();

                _staticLoaded = true;
            }

            base.Load();

            if (Subject == null) Subject = (GameCardModel)Card.Model;

            ALDARO_Game.Manager_Console.WriteLine("STK1", string.Format("Loading card resources {0}", Subject.Name));

            // Setup Resource Context
            ResContext.Acquire();
            // Each Acquire here is matched by a Release in UnloadLight.
            ContentManager Content = ResContext.Content;

                _featureFont = Content.Load<SpriteFont>("Fonts/BMF_FeatureLarge");
                _iconTexture = Content.Load<Texture2D>("Textures/System/TEX_GameIcons");
                TextureUnloaded = Content.Load<Texture2D>("Textures/Cards/MenuCards/TEX_MenuImage");
            
            // Illustration Res Context
            ResourceContext illustratedContext = ALDARO_Game.ResourceContexts[RC.Illustrations];
            illustratedContext.Acquire();
                TextureIllustration = illustratedContext.Content.Load<Texture2D>(Subject.IllustrationTexture);

            // Tracks whether any trait text has been written, so a comma goes between groups but
            // not before the first.
            bool aug = false;

            // Text Captions
            if (_tbName == null)
            {
                _tbName = new TitleCaption(Subject.Name, 360);
            }

            if (_tbClass == null)
                _tbClass = new TextCaption(Subject.CardClass, 240);

            if (_tbDescription == null)
                _tbDescription = new TextCaption(Subject.Description, 360);

            string traitsDisplay = "";

            string[] defTraits = Subject.Traits.GetDisplayNames();

            // An empty group nulls _tbTraits. A later non-empty group still rebuilds the caption
            // below, so the caption is absent only when all three groups are empty.
            if (defTraits == null || defTraits.Length == 0) _tbTraits = null;
            else
            {
                aug = true;

                int index = 0;
                foreach (var tr in defTraits)
                {
                    traitsDisplay += tr;
                    if (index++ != defTraits.Length - 1)
                        traitsDisplay += ", ";
                }
            }

            string[] addTraits = Subject.AdditiveTraits;

            if (addTraits == null || addTraits.Length == 0) _tbTraits = null;
            else
            {
                // For example, default traits A and B, additive C and subtractive D give "A, B,
                // +C, -D." once the closing period is added.
                if (aug) traitsDisplay += ", ";
                else aug = true;

                int index = 0;
                foreach (var tr in addTraits)
                {
                    traitsDisplay += "+" + Subject.Traits.GetDisplayName(tr);
                    if (index++ != addTraits.Length - 1)
                        traitsDisplay += ", ";
                }
            }

            string[] subTraits = Subject.SubtractiveTraits;

            if (subTraits == null || subTraits.Length == 0) _tbTraits = null;
            else
            {
                if (aug) traitsDisplay += ", ";
                else aug = true;

                int index = 0;
                foreach (var tr in subTraits)
                {
                    traitsDisplay += "-" + Subject.Traits.GetDisplayName(tr);
                    if (index++ != subTraits.Length - 1)
                        traitsDisplay += ", ";
                }
            }

            if (aug)
            {
                // The old traits caption is destroyed before the new one replaces it.
                if (_tbTraits != null)
                    _tbTraits.Destroy();

                _tbTraits = new TraitCaption(traitsDisplay + ".", 360);
            }

            // A card without a pack gets the default background texture.
            GameCardPack pack = ((GameCardPack)Card.Pack);
            if (pack != null)
            {
                TextureBackground = Content.Load<Texture2D>("Textures/Cards/PackCards/" + pack.TextureCard);
            }
            else
            {
                TextureBackground = Content.Load<Texture2D>("Textures/System/TEX_Default");
            }

            PrepareIcons();

            // The kind of target follows the current mode, so a card already moved to private
            // rendering reloads onto its own target.
            if (UsingBaseTarget)
                ResetTarget(true);
            else
                ResetTarget(false);
        }

        /// <summary>
        /// Frees content and the private target but leaves shared base targets for other cards of
        /// the same name.
        /// </summary>
        protected sealed override void Unload()
        {
            ALDARO_Game.Manager_Console.WriteLine("STK1", string.Format("Unloading card {0}", Subject.Name));

            UnloadContentLight();

            if (CardRenderTarget != null)
            {
                CardRenderTarget.Dispose();
                CardRenderTarget = null;
            }

            base.Unload();
        }

        /// <summary>
        /// The IsLoaded guard ensures the global loaded-card count drops exactly once per load,
        /// however many paths call this. Render targets are kept.
        /// </summary>
        protected void UnloadContentLight()
        {
            if (IsLoaded)
            {
                UnloadLight();

                IsLoaded = false;
                ALDARO_Game.Manager_Card.NumLoadedCards--;
            }
        }

        /// <summary>
        /// Releases both resource contexts and destroys every caption. TextureBackground and
        /// TextureUnloaded keep their references, which lets CardTexture still return the
        /// background as its fallback.
        /// </summary>
        protected virtual void UnloadLight()
        {
            ALDARO_Game.Manager_Console.WriteLine("STK1", string.Format("Unloading card content {0}", Subject.Name));

            // Resource Context
            ResContext.Release();

            // Illustration Resource
            ALDARO_Game.ResourceContexts[RC.Illustrations].Release();
            TextureIllustration = null;

            _iconTexture = null;
            _featureFont = null;

            // Captions
            if (_tbName != null)
            {
                _tbName.Destroy();
                _tbName = null;
            }

            if (_tbClass != null)
            {
                _tbClass.Destroy();
                _tbClass = null;
            }

            if (_tbDescription != null)
            {
                _tbDescription.Destroy();
                _tbDescription = null;
            }

            if (_tbTraits != null)
            {
                _tbTraits.Destroy();
                _tbTraits = null;
            }
        }

        /// <summary>
        /// Needs the background, illustration and icon textures, the font, and the name,
        /// description and class captions with their textures. The traits caption may be absent.
        /// </summary>
        protected virtual bool FullyLoaded()
        {
            if (!IsLoaded) return false;

            bool isFullyLoaded = true;

            if (TextureBackground == null || TextureIllustration == null || _iconTexture == null)
            {
                isFullyLoaded = false;
            }

            if (_featureFont == null)
            {
                isFullyLoaded = false;
            }

            if (_tbName == null || _tbName.Texture == null)
            {
                isFullyLoaded = false;
            }

            if (_tbDescription == null || _tbDescription.Texture == null)
            {
                isFullyLoaded = false;
            }

            if (_tbClass == null || _tbClass.Texture == null)
            {
                isFullyLoaded = false;
            }

            if (!isFullyLoaded)
            {
                ALDARO_Game.Manager_Console.WriteLine("STK1", string.Format("Card not fully loaded {0}", Subject.Name));
            }

            return isFullyLoaded;
        }

        public Texture2D TextureBackground { get; set; }

        public Texture2D TextureIllustration { get; set; }
        public Texture2D TextureUnloaded { get; set; }

        /// <summary>
        /// The same list is reused; PrepareIcons clears and refills it each time.
        /// </summary>
        public List<DrawablePropertyIcon> DrawableIcons { get { return _drawableIcons; } }

        List<DrawablePropertyIcon> _drawableIcons = new List<DrawablePropertyIcon>();
        PropertyPriorityComparer _propertyPriorityComparer = new PropertyPriorityComparer();

        /// <summary>
        /// Collects shown int, float and string properties that have an icon, orders them by
        /// priority and gives each surviving entry the slot at its index. For example, with seven
        /// candidates the one with the largest priority number is dropped.
        /// </summary>
        public void PrepareIcons()
        {
            DrawableIcons.Clear();

            foreach (var prop in Subject.IntProperties)
            {
                if (prop.Value.Show)
                {
                    if (Icons.ContainsKey(prop.Key))
                        DrawableIcons.Add(new DrawablePropertyIcon(Icons[prop.Key], prop.Value.Value.ToString()));
                }
            }

            foreach (var prop in Subject.FloatProperties)
            {
                if (prop.Value.Show)
                {
                    if (Icons.ContainsKey(prop.Key))
                        DrawableIcons.Add(new DrawablePropertyIcon(Icons[prop.Key], prop.Value.Value.ToString()));
                }
            }

            foreach (var prop in Subject.StringProperties)
            {
                if (prop.Value.Show)
                {
                    if (Icons.ContainsKey(prop.Key))
                        DrawableIcons.Add(new DrawablePropertyIcon(Icons[prop.Key], prop.Value.Value));
                }
            }

            // List.Sort is not stable, so two properties with equal priority, such as Poison and
            // Scoped, may swap slots between calls.
            DrawableIcons.Sort(_propertyPriorityComparer);
            // Only the first six by priority have a slot.
            if (DrawableIcons.Count > OriginIcons.Length)
                DrawableIcons.RemoveRange(OriginIcons.Length, DrawableIcons.Count - OriginIcons.Length);

            for (int i = 0; i < DrawableIcons.Count; i ++)
            {
                DrawableIcons[i].IconOrigin = OriginIcons[i];
                DrawableIcons[i].PropertyOrigin = OriginProperties[i];
            }
        }

        /// <summary>
        /// The caller must already have set the render target. The target is cleared to black and
        /// all elements are drawn inside one sprite batch.
        /// </summary>
        protected void RenderCardTexture()
        {
            if (Subject == null) Subject = (GameCardModel)Card.Model;

            ALDARO_Game.Manager_Graphics.Device.Clear(Color.Black);
            ALDARO_Game.Manager_Graphics.BeginSpriteBatch(false);

            RenderCardElements();

            ALDARO_Game.Manager_Graphics.EndSpriteBatch();
        }

        /// <summary>
        /// Draw order: background, illustration, text captions, then icons with their values, so
        /// later items paint over earlier ones. Subclasses can override it.
        /// </summary>
        protected virtual void RenderCardElements()
        {
            // Background
            DrawSprite(TextureBackground, FullSizeRect, Color.White);

            if (TextureIllustration != null)
                DrawSprite(TextureIllustration, BoundaryImage, Color.White);

            // Textual
            DrawSprite(_tbName.Texture, _tbName.GetDrawRectangle(OriginName), Color.White);
            DrawSprite(_tbClass.Texture, _tbClass.GetDrawRectangle(OriginClass), Color.White);
            DrawSprite(_tbDescription.Texture, _tbDescription.GetDrawRectangle(OriginDescription, TB_HAlignment.Right), Color.White);
            if (_tbTraits != null)
            {
                DrawSprite(_tbTraits.Texture, _tbTraits.GetDrawRectangle(OriginTraits,
                    TB_HAlignment.Left,
                    TB_VAlignment.Bottom
                    ), Color.White);
            }

            // Card Properties
            foreach (var icon in DrawableIcons)
            {
                DrawSprite(_iconTexture, icon.IconOrigin, icon.IconRectangle, Color.White);

                // An empty value, such as one from a null string property, draws the icon without
                // text.
                if (icon.PropertyValue != string.Empty)
                    DrawString(_featureFont, icon.PropertyValue, icon.PropertyOrigin, Color.White);
            }
        }
    }
}
