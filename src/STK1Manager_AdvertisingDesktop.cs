using System;

using Microsoft.Xna.Framework;

using ALDARO.Stubs;

namespace ALDARO
{
    /// <summary>
    /// Desktop advertising: the ad service is the stand-in in stubs/ (AdProviderDefault), the
    /// settings are the shipped defaultAdSettings.xml (the network is never available), and the
    /// banner slides up from below the screen into an 80-high band at the bottom.
    /// </summary>
    public class STK1Manager_AdvertisingDesktop : STK1Manager_Advertising
    {
        private const int _bannerHeight = 80;
        private bool _settingsLoaded = false;

        /// <summary>
        /// The platform manager must exist, as the regions follow its virtual screen.
        /// </summary>
        public STK1Manager_AdvertisingDesktop(Game game) : base(game)
        {
            Factory.Register<AdProviderDefault>("Default");
            Factory.Register<AdProviderDefault>("Default_Interstitial");

            int height = ALDARO_Game.Manager_Platform.VirtualScreenHeight;
            int width = ALDARO_Game.Manager_Platform.VirtualScreenWidth;
            RegionAdExposed = new Rectangle(0, height - _bannerHeight, width, _bannerHeight);
            RegionAdHidden = new Rectangle(0, height, width, _bannerHeight);
            RegionAdCurrent = RegionAdHidden;
            // 4 divides the 80 between the two regions exactly: a slide takes 20 updates.
            DeltaRegion = new Vector2(0, 4);
        }

        /// <summary>
        /// Ads are supported only in the editions that carry them (Free and Freemium), which the
        /// store may change while the game runs; in any other edition nothing of the ads runs.
        /// </summary>
        protected override void OnUpdate(GameTime gameTime)
        {
            GameOwnershipType type = ALDARO_Game.Manager_Platform.GameType;
            bool supported = type == GameOwnershipType.Free || type == GameOwnershipType.Freemium;
            if (supported != IsAdSupported)
            {
                if (!supported)
                    AdsEnabled = false;
                IsAdSupported = supported;
                if (supported && !_settingsLoaded)
                {
                    LoadSettings();
                    _settingsLoaded = true;
                }
            }

            base.OnUpdate(gameTime);
        }
    }
}
