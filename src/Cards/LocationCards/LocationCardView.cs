/*
 * Renders a location card into a render target. Load, running after the base load, takes the
 * model, acquires resources, loads the invalid-card overlay and builds the title, description and
 * "Booster:" captions from the Location. Subclasses then set TextureBackground in their own Load.
 * FullyLoaded stays false until the background and all three caption textures exist, and then
 * defers to the base. RenderCardTexture clears to black and draws the background, the captions
 * and, for an invalid location, the overlay, all inside one sprite batch. UnloadLight releases the
 * resource context and destroys the captions.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

using ALDARO.Graphics;

namespace ALDARO.Cards.LocationCards
{
    public class LocationCardView : CardScaledRenderTargetView
    {
        /// <summary>
        /// Captions are created in Load and destroyed in UnloadLight; null means they are not
        /// built, or there was no Location.
        /// </summary>
        private TextBox _tbName;
        private TextBox _tbDistrict;
        private TextBox _tbDescription;
        private TextBox _tbBooster;

        /// <summary>
        /// This margin places the name at x = 15. The description and booster are right-aligned to
        /// x = 480 - 15 = 465.
        /// </summary>
        private const int OffsetSide = 15;
        private static Vector2 OriginName = new Vector2(OffsetSide, 15);
        /// <summary>
        /// The description's bottom edge sits at y = 580. The booster caption is drawn
        /// right-aligned at (465, 602), just below it.
        /// </summary>
        private static Vector2 OriginDescription = new Vector2(480 - OffsetSide, 580);
        private static Vector2 OriginEnemies = new Vector2(480 - OffsetSide, 602);

        /// <summary>
        /// Set from Card.Model on the first Load only; later loads keep the same model instance.
        /// </summary>
        protected LocationCardModel Subject { get; private set; }

        public Texture2D TextureBackground { get; protected set; }
        public Texture2D TextureInvalid { get; private set; }

        public Texture2D TextureIllustration { get; protected set; }

        protected override void Load()
        {
            base.Load();

            if (Subject == null)
            {
                Subject = (LocationCardModel)Card.Model;
            }

            // This Acquire is balanced by the Release in UnloadLight. Subclasses acquire and
            // release once more on their own.
            ResContext.Acquire();
            ContentManager content = ResContext.Content;

            TextureInvalid = content.Load<Texture2D>("Textures/Cards/TEX_InvalidCard");

            // With no Location the captions stay null, so FullyLoaded keeps returning false.
            if (Subject.Location != null)
            {
                _tbName = new CardView.TitleCaption(Subject.Location.Name, 400);
                _tbDescription = new CardView.TextCaption(Subject.Location.Description, 360);
                // The caption text is the literal prefix "Booster: " followed by the location's
                // Booster string.
                _tbBooster = new CardView.TraitCaption("Booster: " + Subject.Location.Booster, 360);
            }
            else
            {
                _tbName = null;
                _tbDistrict = null;
                _tbDescription = null;
                _tbBooster = null;
            }
        }

        /// <summary>
        /// Subclass overrides release their own acquisition first and then call this method, so the
        /// Acquire and Release counts stay paired.
        /// </summary>
        protected override void UnloadLight()
        {
            ResContext.Release();

            // Clear references to unused assets to encourage garbage collection.
            TextureIllustration = null;
            TextureBackground = null;
            TextureInvalid = null;

            // Each caption is destroyed before its reference is dropped, and the base unload runs
            // last.
            if (_tbName != null)
            {
                _tbName.Destroy();
                _tbName = null;
            }
            if (_tbDistrict != null)
            {
                _tbDistrict.Destroy();
                _tbDistrict = null;
            }
            if (_tbDescription != null)
            {
                _tbDescription.Destroy();
                _tbDescription = null;
            }
            if (_tbBooster != null)
            {
                _tbBooster.Destroy();
                _tbBooster = null;
            }

            base.UnloadLight();
        }

        /// <summary>
        /// Any missing piece returns false without consulting the base. The base decides only once
        /// the background and all three caption textures exist. TextureInvalid is not checked.
        /// </summary>
        protected override bool FullyLoaded()
        {
            var loaded = true;

            if (TextureBackground == null)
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

            if (_tbBooster == null || _tbBooster.Texture == null)
            {
                loaded = false;
            }

            if (loaded == false)
            {
                return false;
            }

            return base.FullyLoaded();
        }

        protected override void RenderCardTexture()
        {
            // Clearing first means any part of the target the background leaves uncovered shows
            // black.
            ALDARO_Game.Manager_Graphics.Device.Clear(Color.Black);

            ALDARO_Game.Manager_Graphics.BeginSpriteBatch(false);

            // The draw order sets the layering: background, then text, then the invalid overlay on
            // top.
            DrawSprite(TextureBackground, FullSizeRect, Color.White);

            DrawSprite(_tbName.Texture, OriginName, Color.White);
            DrawSprite(_tbDescription.Texture, OriginDescription, Color.White, CV_HAlignment.Right, CV_VAlignment.Bottom);

            DrawSprite(_tbBooster.Texture, OriginEnemies, Color.White, CV_HAlignment.Right);

            //If invalid.
            if (Subject.Location.IsValid == false)
            {
                // The overlay covers the whole card whenever Location.IsValid is false.
                DrawSprite(TextureInvalid, FullSizeRect, Color.White);
            }

            // The batch is ended before the base call, so the base runs outside this sprite batch.
            ALDARO_Game.Manager_Graphics.EndSpriteBatch();

            base.RenderCardTexture();
        }
    }
}
