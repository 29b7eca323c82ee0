// Stand-in for the ad service's providers (banner and interstitial): no network is used. It shows
// the default ad texture (Textures/Advertising/TEX_AdDefault, a blank placeholder) and marks
// itself loaded and valid with that texture's size. Registered as "Default" and
// "Default_Interstitial" by the desktop advertising manager.
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using ALDARO.Advertising;

namespace ALDARO.Stubs
{
    /// <summary>
    /// An ad that is always the default texture.
    /// </summary>
    public class AdProviderDefault : AdProvider
    {
        protected override void Load(ContentManager content)
        {
            base.Load(content);

            AdWidth = Texture.Width;
            AdHeight = Texture.Height;
            IsLoaded = true;
            IsValid = true;
        }

        public override void Draw(SpriteBatch sprite, Rectangle boundary, Color colour)
        {
            if (Texture != null)
                sprite.Draw(Texture, boundary, colour);
        }

        public override void OnClick()
        {
            Console.WriteLine("[ad service] ad tapped");
        }
    }
}
