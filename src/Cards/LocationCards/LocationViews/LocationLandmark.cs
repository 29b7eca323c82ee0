/*
 * Landmark variant of the location card view. After the base Load it acquires the resource context
 * once more and loads the landmark background. UnloadLight releases that acquisition and drops the
 * background before the base unload.
 */
using Microsoft.Xna.Framework.Graphics;

namespace ALDARO.Cards.LocationCards.LocationViews
{
    public class LocationLandmark : LocationCardView
    {
        protected override void Load()
        {
            base.Load();

            ResContext.Acquire();
            var content = ResContext.Content;

            TextureBackground = content.Load<Texture2D>("Textures/Cards/LocationCards/TEX_LocCard_Landmark");
        }

        protected override void UnloadLight()
        {
            ResContext.Release();

            // Clear references to unused assets to encourage garbage collection.
            TextureBackground = null;

            base.UnloadLight();
        }
    }
}
