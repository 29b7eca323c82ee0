/*
 * Renders a menu card. Load takes the model on first use, acquires resources, builds the name and
 * description captions, and loads the shared menu background and the model's illustration.
 * FullyLoaded is false until IsLoaded, both textures and both caption textures are present, and
 * then defers to the base. RenderCardTexture is sealed: it clears to black and wraps
 * RenderCardElements in one sprite batch, so subclasses change what is drawn only through that
 * method. UnloadLight releases the context and destroys the captions.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

using Microsoft.Xna.Framework.Input.Touch;
using ALDARO.Graphics;

namespace ALDARO.Cards.MenuCards
{
    internal class MenuCardView : CardScaledRenderTargetView
    {
        /// <summary>
        /// The origins below are computed from this value once, when the static fields are
        /// initialised. Changing OffsetSide later does not move them.
        /// </summary>
        protected static int OffsetSide = 15;

        /// <summary>
        /// The illustration box starts at (18, 32) and is 444 x 596, so it spans x 18 to 462 and y
        /// 32 to 628.
        /// </summary>
        protected static Rectangle BoundaryImage = new Rectangle(18, 32, 444, 596);
        protected static Vector2 OriginName = new Vector2(OffsetSide, 15);
        /// <summary>
        /// The description's bottom-right corner is anchored at (465, 645).
        /// </summary>
        protected static Vector2 OriginDescription = new Vector2(480 - OffsetSide, 645);

        protected MenuCardModel Subject { get; private set; }

        public Texture2D TextureBackground { get; set; }
        public Texture2D TextureIllustration { get; set; }

        private TextBox _tbName;
        private TextBox _tbDescription;

        protected override void Load()
        {
            base.Load();

            // Only the first Load assigns Subject; later loads reuse the same model.
            if (Subject == null)
            {
                Subject = (MenuCardModel)Card.Model;
            }

            ResContext.Acquire();
            ContentManager content = ResContext.Content;

            _tbName = new TitleCaption(Subject.Name, 360);
            _tbDescription = new TextCaption(Subject.Description, 360);

            TextureBackground = content.Load<Texture2D>("Textures/Cards/TEX_MainMenuCard");
            // The path comes from the model, either its default or the folder-prefixed name set by
            // Populate. A missing asset makes ContentManager.Load throw.
            TextureIllustration = content.Load<Texture2D>(Subject.IllustrationTexture);
        }

        protected override void UnloadLight()
        {
            ResContext.Release();

            // Clear references to unused assets to encourage garbage collection.
            TextureBackground = null;
            TextureIllustration = null;

            if (_tbName != null)
            {
                _tbName.Destroy();
                _tbName = null;
            }
            if (_tbDescription != null)
            {
                _tbDescription.Destroy();
                _tbDescription = null;
            }

            base.UnloadLight();
        }

        protected override bool FullyLoaded()
        {
            // IsLoaded is checked first, so an unloaded view reports false before any field is
            // inspected.
            if (IsLoaded == false)
            {
                return false;
            }

            var loaded = true;

            if (TextureBackground == null || TextureIllustration == null)
            {
                loaded = false;
            }

            if (_tbName == null || _tbName.Texture == null)
            {
                loaded = false;
            }

            if (_tbDescription == null || _tbDescription.Texture == null)
            {
                loaded = false;
            }

            if (loaded == false)
            {
                return false;
            }

            return base.FullyLoaded();
        }

        protected sealed override void RenderCardTexture()
        {
            ALDARO_Game.Manager_Graphics.Device.Clear(Color.Black);

            ALDARO_Game.Manager_Graphics.BeginSpriteBatch(false);

            RenderCardElements();

            ALDARO_Game.Manager_Graphics.EndSpriteBatch();

            base.RenderCardTexture();
        }

        /// <summary>
        /// This is called inside the batch that the sealed RenderCardTexture has opened. Overrides
        /// should only draw, not begin or end a batch.
        /// </summary>
        protected virtual void RenderCardElements()
        {
            DrawSprite(TextureBackground, FullSizeRect, Color.White);

            if (TextureIllustration != null)
            {
                DrawSprite(TextureIllustration, BoundaryImage, Color.White);
            }

            // The name is drawn from its top-left origin. The description is aligned right and
            // bottom to its origin.
            DrawSprite(_tbName.Texture, OriginName, Color.White);
            DrawSprite(_tbDescription.Texture, OriginDescription, Color.White, CV_HAlignment.Right, CV_VAlignment.Bottom);
        }
    }
}
