using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

// caching implementation
using ALDARO.Graphics;
using ALDARO.GrabBag;

namespace ALDARO.Cards
{
    /// <summary>
    /// Card view that renders its face once into an off-screen target and hands that target out as
    /// the card texture.
    /// </summary>
    public class CardScaledRenderTargetView : CardView
    {
        private RenderTarget2D _cardRenderTarget;
        protected RenderTarget2D CardRenderTarget
        {
            get { return _cardRenderTarget; }
            private set { _cardRenderTarget = value; }
        }

        #region helper drawing

        // cached vector allocation for alignment
        private Vector2 _aligned = new Vector2();
        public enum CV_HAlignment { Left, Right, Center };
        public enum CV_VAlignment { Top, Bottom, Center };

        protected void DrawSprite(Texture2D tex, Rectangle dest, Color colour)
        {
            Rectangle realDest = dest;

            // Scales every field of the destination, e.g. DrawScale 0.5 turns (40,60,100,80) into
            // (20,30,50,40).
            if (DrawScale != 1)
            {
                realDest = new Rectangle(
                    (int)(dest.X * DrawScale),
                    (int)(dest.Y * DrawScale),
                    (int)(dest.Width * DrawScale),
                    (int)(dest.Height * DrawScale));
            }

            // A missing texture is skipped silently, so drawing goes on while assets are still
            // loading.
            if (tex != null)
            {
                ALDARO_Game.Manager_Graphics.Sprite.Draw(tex, realDest, colour);
            }
        }

        protected void DrawSprite(Texture2D tex, Vector2 origin, Color colour)
        {
            DrawSprite(tex, origin, null, colour);
        }

        protected void DrawSprite(Texture2D tex, Vector2 origin, Rectangle? sourceRectangle, Color colour)
        {
            if (tex != null)
            {
                ALDARO_Game.Manager_Graphics.Sprite.Draw(tex, origin * DrawScale, sourceRectangle, colour, 0f, Vector2.Zero, DrawScale, SpriteEffects.None, 0f);
            }
        }

        protected void DrawSprite(Texture2D tex, Vector2 origin, Color colour, CV_HAlignment alignment)
        {
            DrawSprite(tex, origin, colour, alignment, CV_VAlignment.Top);
        }

        /// <summary>
        /// The alignment sets the sprite origin in unscaled texture pixels; Center uses integer
        /// division, so odd sizes round down.
        /// </summary>
        protected void DrawSprite(Texture2D tex, Vector2 origin, Color colour, CV_HAlignment hAlignment, CV_VAlignment vAlignment)
        {
            if (tex != null)
            {
                _aligned.Y = 0;

                switch (hAlignment)
                {
                    case (CV_HAlignment.Left):
                        _aligned.X = 0;
                        break;
                    case (CV_HAlignment.Center):
                        _aligned.X = tex.Width / 2;
                        break;
                    case (CV_HAlignment.Right):
                        _aligned.X = tex.Width;
                        break;
                }
                switch (vAlignment)
                {
                    case (CV_VAlignment.Top):
                        _aligned.Y = 0;
                        break;
                    case (CV_VAlignment.Center):
                        _aligned.Y = tex.Height / 2;
                        break;
                    case (CV_VAlignment.Bottom):
                        _aligned.Y = tex.Height;
                        break;
                }

                ALDARO_Game.Manager_Graphics.Sprite.Draw(tex, origin * DrawScale, null, colour, 0f, _aligned, DrawScale, SpriteEffects.None, 0f);
            }
        }

        protected void DrawString(SpriteFont font, string text, Vector2 origin, Color colour)
        {
            if (font != null)
            {
                ALDARO_Game.Manager_Graphics.Sprite.DrawString(font, text, origin * DrawScale, colour, 0f, Vector2.Zero, DrawScale, SpriteEffects.None, 0f);
            }
        }

        #endregion
        #region caching
        /* We can maybe do the CardView caching in a virtual way, equally since a CardView might be a complex object */
        public sealed override Texture2D CardTexture
        {
            get
            {
                // Null whenever the view is unsubscribed or its target was paused.
                if (CardRenderTarget == null)
                {
                    return null;
                }
                else
                {
                    return CardRenderTarget;
                }
            }
        }
        private float _drawScale = 1f;
        protected float DrawScale
        {
            get { return _drawScale; }
            set
            {
                // Stored relative to the horizontal screen scale, e.g. 1 with a screen scale of 2
                // stores 0.5; every change queues a re-render.
                _drawScale = value / ALDARO_Game.Manager_Graphics.ScreenTransformScaleX;
                PostRenderRequest();
            }
        }
        public STK1Manager_RenderTarget CardTargetRenderer
        {
            get { return ALDARO_Game.Manager_RenderTarget; }
        }
        protected void ResetTarget()
        {
            GraphicsDevice gd = ALDARO_Game.Manager_Graphics.Device;

            // This can't be smaller than 4x4 due to frame buffer restrictions (I believe) /* updated, 480*660 works fine */
            Vector2 rendertargetsize = new Vector2(Cards.CardView.FullSizeRect.Width, Cards.CardView.FullSizeRect.Height);
            // 480 and 660 are both multiples of 4, so the full-size target keeps its size; a width
            // of 481 would become 484.
            int modX = (int)rendertargetsize.X % 4;
            int modY = (int)rendertargetsize.Y % 4;
            if (modX != 0) { rendertargetsize.X += (4 - modX); }
            if (modY != 0) { rendertargetsize.Y += (4 - modY); }

            // An existing target is kept when its size already matches, so reloads reuse it.
            if (CardRenderTarget == null)
            {
                CardRenderTarget = new RenderTarget2D(
                gd,
                (int)rendertargetsize.X,
                (int)rendertargetsize.Y,
                false,
                ALDARO_Game.Manager_Platform.ValidRTSurfaceFormat_NoAlpha,
                DepthFormat.None);
            }
            else if (CardRenderTarget.Width != (int)rendertargetsize.X || CardRenderTarget.Height != (int)rendertargetsize.Y)
            {
                CardRenderTarget.Dispose();

                CardRenderTarget = new RenderTarget2D(
                gd,
                (int)rendertargetsize.X,
                (int)rendertargetsize.Y,
                false,
                ALDARO_Game.Manager_Platform.ValidRTSurfaceFormat_NoAlpha,
                DepthFormat.None);
            }
        }
        private bool RenderPending;
        private bool _renderTargetNeedsRebuilding;
        public void PostRenderRequest()
        {
            // Rendering is only queued while subscribed and only once at a time; RenderToTexture
            // clears RenderPending.
            if (Subscribers > 0 && !RenderPending)
            {
                // Cards are queued at priority 2, text boxes at 0.
                CardTargetRenderer.PushDelegate(RenderToTexture, 2);
                RenderPending = true;
            }
        }
        protected virtual void RenderCardTexture()
        {
        }
        // return values: true for handled (retire delegate from queue), false for unhandled (continue looking for delegate to call)
        private bool RenderToTexture()
        {
            STK1Manager_Graphics gm = ALDARO_Game.Manager_Graphics;
            bool loadedResources = true;

            // There are two cases in which we want to load resources
            // 1) The card is unloaded
            // 2) The card doesn't have all required resources (e.g. needs to load in after we start the load, which other classes take care of asynchronously)
            if (!IsLoaded || !FullyLoaded())
            {
                loadedResources = false;
                LoadContent();
            }

            // The target must be unbound again afterwards so later drawing goes back to the back
            // buffer.
            gm.Device.SetRenderTarget(CardRenderTarget);
            RenderCardTexture();
            gm.Device.SetRenderTarget(null);

            // if we loaded a light copy of the resources of this card for drawing, we want to release them now
            if (loadedResources)
            {
                RenderPending = false;
                // The finished face lives in the render target, so the drawing resources can be
                // released while the view keeps its texture.
                UnloadContentLight();
            }

            return loadedResources;
        }
        #endregion

        public override void PauseRenderTargets()
        {
            if (CardRenderTarget != null)
            {
                CardRenderTarget.Dispose();
                CardRenderTarget = null;

                /* We set _renderTargetNeedsRebuilding to be true so that when we 
                 * restore the rendertargets, we can deal with the rendering request
                 * (or, from a different pov, remaking the render target from scratch) */
                this.UnloadContent();
                _renderTargetNeedsRebuilding = true;
            }
            else
            {
                // A view with no target at pause time is not rebuilt on reset.
                _renderTargetNeedsRebuilding = false;
            }

            base.PauseRenderTargets();
        }

        public override void ResetRenderTargets()
        {
            if (_renderTargetNeedsRebuilding)
            {
                // Order matters: content before the target, and the target before queuing the
                // render.
                LoadContent();
                ResetTarget();
                PostRenderRequest();

                _renderTargetNeedsRebuilding = false;
            }

            base.ResetRenderTargets();
        }

        protected override void Load()
        {
            base.Load();
            // Makes sure a target exists before the render is queued.
            ResetTarget();
            PostRenderRequest();
        }

        /// <summary>
        /// Sealed so subclasses release drawing assets through UnloadLight, which both the full and
        /// light unload paths call.
        /// </summary>
        protected sealed override void Unload()
        {
            UnloadLight();
            CardRenderTarget.Dispose();
            CardRenderTarget = null;

            base.Unload();
        }

        /* We unload a light copy of content, in which we don't even perform subscriber logic.
         * This allows us to forget about loading/unloading of textures constantly while drawing */
        protected void UnloadContentLight()
        {
            // ContentManager is not reentrant, so we need locks if we want to make this thread-safe
            if (IsLoaded)
            {
                UnloadLight();
                IsLoaded = false;

                ALDARO_Game.Manager_Card.NumLoadedCards -= 1;
            }
        }

        protected virtual void UnloadLight()
        {
        }

        /// <summary>
        /// Overrides return false while assets are still arriving; RenderToTexture then keeps
        /// retrying.
        /// </summary>
        protected virtual bool FullyLoaded()
        {
            return true;
        }

        #region updating

        protected override void HandleUpdates(CardModel model)
        {
            SubjectUpdateState sus = Updates[model];

            // Only a generic update or a "content" message reloads and redraws, and only while
            // subscribed.
            if (sus.Generic || sus.Messages.Contains("content"))
            {
                if (Subscribers > 0)
                {
                    this.LoadContent();
                    this.PostRenderRequest();
                }
            }

            base.HandleUpdates(model);
        }

        #endregion

        #region subscriber logic

        protected override void OnSubscribers()
        {
            // In case the subject never actually updates (it often doesn't) (or, pointlessly updates) enough to need loading because of other updates
            this.PostUpdate(this.Card.Model);

            base.OnSubscribers();
        }

        protected override void OnNoSubscribers()
        {
            // Drops content and target so nothing stays in memory for unwatched cards; CardTexture
            // then returns null.
            if (this.IsLoaded)
            {
                this.UnloadContent();
            }
            if (this.CardRenderTarget != null)
            {
                this.CardRenderTarget.Dispose();
                this.CardRenderTarget = null;
            }

            base.OnNoSubscribers();
        }

        #endregion
    };
}
