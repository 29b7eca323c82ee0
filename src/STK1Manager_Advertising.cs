/*
 * Runs a banner ad as a per-frame state machine and picks ad providers at random by weight.
 * Settings come from a remote XML file when the network is up, otherwise from a saved secure copy
 * or a bundled default, and PopulateSettings turns them into weighted provider lists built by the
 * factory. While Hidden a provider is chosen; once it is loaded and valid the banner slides in,
 * stays MaxAdTime frames, then slides out and is unloaded. Invalid providers move to a failed
 * list, and one returns to rotation every 61 updates.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

using ALDARO.Advertising;
using ALDARO.GrabBag;
using ALDARO.FileTypes.Advertising;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using System.Xml.Serialization;

namespace ALDARO
{
    public class STK1Manager_Advertising : STK1Manager
    {
        /// <summary>
        /// The exposed region is where the black background is drawn and where taps are tested; the
        /// current region is where the ad is drawn and moves between the hidden and exposed
        /// positions.
        /// </summary>
        Rectangle _regionAdExposed;
        public Rectangle RegionAdExposed { get { return _regionAdExposed; } protected set { _regionAdExposed = value; } }
        Rectangle _regionAdHidden;
        public Rectangle RegionAdHidden { get { return _regionAdHidden; } protected set { _regionAdHidden = value; } }
        Rectangle _regionAdCurrent;
        public Rectangle RegionAdCurrent { get { return _regionAdCurrent; } protected set { _regionAdCurrent = value; } }

        /// <summary>
        /// Added to the current region each Hiding frame and subtracted each Showing frame, so it
        /// points from the exposed position toward the hidden one.
        /// </summary>
        public Vector2 DeltaRegion { get; protected set; }

        AdState _adState = AdState.Hidden;
        public AdState CurrentAdState 
        { 
            get { return _adState; } 
            set { _adState = value; } 
        }

        bool _adsEnabled;
        /// <summary>
        /// Counted in Update calls while Visible, not in seconds.
        /// </summary>
        public int MaxAdTime = 900;
        public bool AdsEnabled
        {
            get { return _adsEnabled; }
            set 
            {
                // Ads can only be switched on when the subclass marks them supported and the game
                // allows them; any other request stores false.
                _adsEnabled = _isAdSupported && STKGame.ShowAds ? value : false;
                // Switching off while on screen starts a slide-out instead of cutting the ad, and
                // the Hiding branch finishes the unload.
                if (!_adsEnabled && CurrentAdState != AdState.Hidden) { CurrentAdState = AdState.Hiding; }
            }
        }

        bool _isAdSupported;
        public bool IsAdSupported { get { return _isAdSupported; } protected set { _isAdSupported = value; } }

        int _frameCounter;
        /// <summary>
        /// Counts updates toward the next revival of one failed provider; the revival fires when it
        /// exceeds _phoenixAdsMax, so every 61st update with the default of 60.
        /// </summary>
        int _phoenixAdsTicker;
        private int _phoenixAdsMax = 60;
        /// <summary>
        /// Active and failed entries live in separate lists; an entry is in at most one of them,
        /// moving to failed on removal and back to the end of active on revival.
        /// </summary>
        private LinkedList<ProviderEntry> _providers = new LinkedList<ProviderEntry>();

        private LinkedList<ProviderEntry> _failedProviders = new LinkedList<ProviderEntry>();
        private LinkedList<ProviderEntry> _interstitialProviders = new LinkedList<ProviderEntry>();
        private LinkedList<ProviderEntry> _failedInterstitials = new LinkedList<ProviderEntry>();

        Random _rand = new Random();

        public bool LocationEnabled;
        private LocationState _locationState = ALDARO.LocationState.Unavailable;

        AdProvider _defaultProvider;
        AdProvider _defaultInterstitialProvider;

        double _providerProbabilityTotal;
        double _interstitialProbabilityTotal;

        protected ResourceContext ResourceContext { get; private set; }
        protected ContentManager Content { get { return this.ResourceContext == null ? null : this.ResourceContext.Content; } }

        protected AdProviderFactory Factory { get; private set; }
        /// <summary>
        /// The indexer builds a fresh provider for each lookup, so every ProviderEntry and each
        /// default provider get their own instance.
        /// </summary>
        public class AdProviderFactory : BasicFactory<string, Advertising.AdProvider>
        {
            public Advertising.AdProvider this[string id]
            {
                get { return Create(id); }
            }
        }

        public AdProvider CurrentProvider { get; private set; }

        public AdProvider CurrentInterstitialProvider { get; private set; }

        public STK1Manager_Advertising(Microsoft.Xna.Framework.Game game) :
            base(game, STK1_GameComponents.UpdatePriorities.Manager_Advertising, STK1_GameComponents.DrawPriorities.Manager_Advertising)
        {
            DisplayName = "Advertising Manager";
            DefaultSettingsFilename = "defaultAdSettings.xml";
            SecureSettingsFilename = "secureAdSettings.xml";

            Factory = new AdProviderFactory();

            // This defaults to false, but can be overriden by the game code
            AdsEnabled = false;

            // Start the state machine in the hidden mode
            // This is because 'ChooseProvider' relies on checking this value
            CurrentAdState = AdState.Hidden;
        }

        protected override void LoadContent()
        {
            // The context is acquired here and released in UnloadContent, and LoadSettings needs
            // Content from it, so this order must hold.
            ResourceContext = ALDARO_Game.ResourceContexts[RC.Default];
            ResourceContext.Acquire();
            LoadSettings();
            base.LoadContent();
        }

        protected override void UnloadContent()
        {
            // Only the default banner provider is unloaded here; providers in the lists are
            // unloaded through the state machine or the removal methods.
            if (_defaultProvider != null)
            {
                _defaultProvider.UnloadContent();
            }
            ResourceContext.Release();

            base.UnloadContent();
        }

        protected override void OnUpdate(GameTime gameTime)
        {
            // IsAdSupported is set by subclasses; without it no state runs and no failed provider
            // is revived.
            if (!IsAdSupported) { return; }

            switch (CurrentAdState)
            {
                case AdState.Hiding:
                    if (CurrentProvider != null && CurrentProvider.UpdateWhileHidden)
                    {
                        CurrentProvider.Update(gameTime);
                    }
                    // The slide ends only when the position equals the hidden corner exactly, so
                    // on each axis the distance between regions must be a whole multiple of
                    // DeltaRegion or the ad keeps moving.
                    _regionAdCurrent.X += (int)DeltaRegion.X;
                    _regionAdCurrent.Y += (int)DeltaRegion.Y;

                    if (_regionAdCurrent.X == _regionAdHidden.X && _regionAdCurrent.Y == _regionAdHidden.Y)
                    {
                        if (CurrentProvider != null)
                        {
                            // Unloading waits until the ad is fully off screen because Draw keeps
                            // using the provider during the slide.
                            CurrentProvider.UnloadContent();
                            CurrentProvider = null;
                        }
                        CurrentAdState = AdState.Hidden;
                    }
                    break;
                case AdState.Showing:
                    if (CurrentProvider != null && CurrentProvider.UpdateWhileHidden)
                    {
                        CurrentProvider.Update(gameTime);
                    }
                    _regionAdCurrent.X -= (int)DeltaRegion.X;
                    _regionAdCurrent.Y -= (int)DeltaRegion.Y;

                    if (_regionAdCurrent.X == _regionAdExposed.X && _regionAdCurrent.Y == _regionAdExposed.Y)
                    {
                        // Resetting the counter here starts the visible time from the moment the
                        // slide-in completes.
                        CurrentAdState = AdState.Visible;
                        _frameCounter = 0;
                    }
                    break;
                case AdState.Visible:
                    _frameCounter++;
                    // With MaxAdTime 900 the ad starts hiding on the 900th visible update.
                    if (_frameCounter >= this.MaxAdTime)
                    {
                        CurrentAdState = AdState.Hiding;
                        break;
                    }
                    else
                    {
                        if (CurrentProvider != null)
                        {
                            CurrentProvider.Update(gameTime);
                        }

                        // Taps are checked only while fully visible, so taps during a slide reach
                        // the rest of the game.
                        if (CurrentProvider != null && this.TestForAdPress(ALDARO_Game.Manager_Input.State))
                        {
                            try
                            {
                                // Exceptions from the provider's click handling are swallowed so a
                                // failing click cannot stop the ad loop.
                                CurrentProvider.OnClick();
                            }
                            catch
                            {
                            }
                        }
                    }
                    break;
                case AdState.Hidden:
                    if (AdsEnabled)
                    {
                        if (CurrentProvider == null)
                        {
                            // ChooseProvider loads the pick or the default provider; the next
                            // Hidden frames wait for it to report IsLoaded.
                            ChooseProvider();
                        }
                        else
                        {
                            if (CurrentProvider.UpdateWhileHidden)
                            {
                                CurrentProvider.Update(gameTime);
                            }

                            if (CurrentProvider.IsLoaded)
                            {
                                if (CurrentProvider.IsValid)
                                {
                                    CurrentAdState = AdState.Showing;
                                }
                                else
                                {
                                    // With the state Hidden this unloads the provider, clears
                                    // CurrentProvider and moves its entry to the failed list, so
                                    // the following frame chooses again.
                                    this.RemoveAdProvider(CurrentProvider);
                                }
                            }
                        }
                    }
                    break;
            }

            // Interstitials are only updated here; showing them is left to callers of
            // ChooseInterstitial and DiscardInterstitial.
            if (CurrentInterstitialProvider != null && CurrentInterstitialProvider.UpdateWhileHidden)
            {
                CurrentInterstitialProvider.Update(gameTime);
            }

            // Handles the revival of dead ad providers.
            _phoenixAdsTicker++;
            if (_phoenixAdsTicker > _phoenixAdsMax)
            {
                _phoenixAdsTicker = 0;
                if (_failedProviders.Count > 0)
                {
                    // Only the oldest failed entry returns per cycle, and it goes to the end of
                    // the active list, which shifts its weight range to the top of the cumulative
                    // scale.
                    ProviderEntry temp = _failedProviders.First.Value;
                    _failedProviders.Remove(temp);
                    _providers.AddLast(temp);
                    this.CalculateProbabilities();
                }
                if (_failedInterstitials.Count > 0)
                {
                    ProviderEntry temp = _failedInterstitials.First.Value;
                    _failedInterstitials.Remove(temp);
                    _interstitialProviders.AddLast(temp);
                    this.CalculateInterstitialProbabilities();
                }
            }

            base.OnUpdate(gameTime);
        }

        protected override void OnDraw()
        {
            if (!IsAdSupported) { return; }
            if (AdsEnabled)
            {
                // Prepare a helper
                SpriteBatch sprite = ALDARO_Game.Manager_Graphics.Sprite;

                // Begin the batch in the correct mode
                ALDARO_Game.Manager_Graphics.BeginSpriteBatch(true);

                // Draw a background for the ad
                sprite.Draw(ALDARO_Game.Manager_Graphics.TextureFiller, RegionAdExposed, Color.Black);

                // Draw the current ad if it is visible
                if (CurrentProvider != null && CurrentProvider.Texture != null && 
                    CurrentAdState != AdState.Hidden)
                {
                    // The ad is drawn at the sliding region, so it moves in and out over the fixed
                    // background.
                    CurrentProvider.Draw(sprite, RegionAdCurrent);
                }

                // End the batch
                ALDARO_Game.Manager_Graphics.EndSpriteBatch();
            }

            base.OnDraw();
        }

        protected bool TestForAdPress(ALDARO.Input.InputState state)
        {
            // A simple iterator to test gestures for clicks
            foreach (GestureSample CurrentGesture in state.Gestures.ToArray())
            {
                Vector2 pos = ALDARO.Screens.Screen.GetCorrectedInputPosition(CurrentGesture.Position);

                // If the gesture is a 'tap'
                if (CurrentGesture.GestureType == GestureType.Tap)
                {
                    // If the click position is contained within the region occupied by the ad
                    if (pos.X >= RegionAdExposed.Left && pos.X <= RegionAdExposed.Right && pos.Y <= RegionAdExposed.Bottom && pos.Y >= RegionAdExposed.Top)
                    {
                        // Consume the gesture
                        state.Gestures.Remove(CurrentGesture);

                        return true;
                    }
                }
            }

            return false;
        }

        public string DeviceIP
        {
            get
            {
                string p = ALDARO_Game.Manager_Platform.GetDeviceIP();
                if (!string.IsNullOrEmpty(p)) { return p; }
                // When the platform reports no address, a fixed literal is returned, so callers
                // always receive a non-empty string.
                return "192.168.0.1";
            }
        }

        public string UserAgent { get; protected set; }

        /// <summary>
        /// Weighted pick. Next(n) returns 0 to n-1, and each entry owns the range [cumulative -
        /// probability, cumulative). Example: weights 50, 30, 20 give cumulatives 50, 80, 100. A
        /// choice of 60 falls in [50, 80) and picks the second entry. Entries with weight 0 own no
        /// range.
        /// </summary>
        public void ChooseProvider()
        {
            if (CurrentProvider != null)
            {
                CurrentProvider.UnloadContent();
                CurrentProvider = null;
            }

            // Choose a random number between 0 and provider total
            double choice = _rand.Next((int)_providerProbabilityTotal);
            // The loop does not stop at a match; ranges are disjoint, so only one entry loads
            // content unless the list holds duplicates.
            foreach (var entry in _providers.ToArray())
            {
                if (entry != null && entry.Provider != null &&
                    choice < entry.CumulativeProbability && choice >= entry.CumulativeProbability - entry.Probability)
                {
                    entry.Provider.LoadContent(Content);
                    CurrentProvider = entry.Provider;
                }
            }

            if (CurrentProvider == null && _defaultProvider != null)
            {
                _defaultProvider.LoadContent(Content);
                CurrentProvider = _defaultProvider;
            }
        }

        public void ChooseInterstitial()
        {
            // Without a default interstitial this does nothing, so the method requires
            // LoadSettings to have run on a supported device.
            if (_defaultInterstitialProvider == null)
            {
                return;
            }
            if (CurrentInterstitialProvider != null)
            {
                CurrentInterstitialProvider.UnloadContent();
                CurrentInterstitialProvider = null;
            }

            // Choose a random number between 0 and provider total
            double choice = _rand.Next((int)_interstitialProbabilityTotal);
            foreach (var entry in _interstitialProviders.ToArray())
            {
                // Unlike ChooseProvider, entries and their providers are not null-checked here.
                if (choice < entry.CumulativeProbability &&
                    choice >= entry.CumulativeProbability - entry.Probability)
                {
                    entry.Provider.LoadContent(Content);
                    CurrentInterstitialProvider = entry.Provider;
                }
            }

            if (CurrentInterstitialProvider == null)
            {
                _defaultInterstitialProvider.LoadContent(Content);
                CurrentInterstitialProvider = _defaultInterstitialProvider;
            }
        }

        public void DiscardInterstitial()
        {
            if (CurrentInterstitialProvider != null)
            {
                CurrentInterstitialProvider.UnloadContent();
                CurrentInterstitialProvider = null;
            }
        }

        /// <summary>
        /// Cumulative values follow list order: after a revival, weights 30 and 20 followed by a
        /// returned 50 give 30, 50 and 100.
        /// </summary>
        private void CalculateProbabilities()
        {
            double cumulative = 0;

            foreach (
                var entry in
                    _providers) // Need the 'list' to be in descending order of probability to optimise.
            {
                cumulative += entry.Probability;
                entry.CumulativeProbability = cumulative;
            }

            _providerProbabilityTotal = cumulative;
        }

        private void CalculateInterstitialProbabilities()
        {
            double cumulative = 0;

            foreach (
                var entry in
                    _interstitialProviders) // Need the 'list' to be in descending order of probability to optimise.
            {
                cumulative += entry.Probability;
                entry.CumulativeProbability = cumulative;
            }

            _interstitialProbabilityTotal = cumulative;
        }

        public void RemoveAdProvider(Advertising.AdProvider provider)
        {
            // A provider on screen keeps its content for the slide-out; the Hiding branch unloads it.
            if (provider != null && (CurrentProvider != provider || CurrentAdState == AdState.Hidden))
            {
                provider.UnloadContent();
            }

            // The Hidden case clears the provider at once; otherwise the Hiding branch clears it
            // after the slide-out.
            if (CurrentProvider == provider)
            {
                if (CurrentAdState == AdState.Hidden)
                {
                    CurrentProvider = null;
                }
                else
                {
                    CurrentAdState = AdState.Hiding; // Need to provide time to escape
                }
            }

            ProviderEntry removalEntry = null;
            // Without a break the last matching entry is taken; a provider not in the list, such
            // as the default, is unloaded or hidden but never enters the failed list.
            foreach (var entry in _providers)
            {
                if (entry.Provider == provider)
                {
                    removalEntry = entry;
                }
            }

            if (removalEntry != null)
            {
                _failedProviders.AddLast(removalEntry);
                _providers.Remove(removalEntry);
                this.CalculateProbabilities();
            }
        }

        public void RemoveInterstitial(Advertising.AdProvider provider)
        {
            // Interstitials are unloaded at once, with no slide-out phase.
            if (provider != null)
            {
                provider.UnloadContent();
            }

            if (CurrentInterstitialProvider == provider)
            {
                CurrentInterstitialProvider = null;
            }

            ProviderEntry removalEntry = null;
            foreach (var entry in _interstitialProviders)
            {
                if (entry.Provider == provider)
                {
                    removalEntry = entry;
                }
            }

            if (removalEntry != null)
            {
                _failedInterstitials.AddLast(removalEntry);
                _interstitialProviders.Remove(removalEntry);
                this.CalculateInterstitialProbabilities();
            }
        }

        private class ProviderEntry
        {
            public Advertising.AdProvider Provider;
            /// <summary>
            /// Probability is the raw weight from settings; CumulativeProbability is the upper
            /// bound of this entry's pick range, set by the Calculate methods.
            /// </summary>
            public double Probability;
            public double CumulativeProbability;
            public bool Failed;

            public ProviderEntry(Advertising.AdProvider provider, double probability)
            {
                this.Provider = provider;
                this.Probability = probability;
                this.Failed = false;
            }
        }

        public string DefaultSettingsFilename { get; private set; }
        public string OnlineSettingsFileUri { get; protected set; }
        public string SecureSettingsFilename { get; set; }

        // Store intermediate here
        private AdSettings _intermediate;

        public void PopulateSettings()
        {
            if (_intermediate == null)
            {
                return;
            }

            // Grab the culture
            string cultureName = CultureInfo.CurrentUICulture.Name;
            // An empty culture name falls back to the settings' default culture name before
            // matching.
            if (String.IsNullOrEmpty(cultureName)) { cultureName = AdSettings.DEFAULT_CULTURE; }

            AdSettings.AdCultureDescriptor description = null;
            // Check for matching culture
            for (int I = 0; I < _intermediate.CultureDescriptors.Length; I++)
            {
                AdSettings.AdCultureDescriptor current = _intermediate.CultureDescriptors[I];
                // The first descriptor whose name matches wins; if none matches the last one is
                // used, so at least one descriptor is expected.
                if (current.CultureName == cultureName || I == _intermediate.CultureDescriptors.Length - 1)
                {
                    description = current;
                    break;
                }
            }

            // Repopulating discards failed lists too, so every provider from new settings starts
            // active.
            _providers.Clear();
            _failedProviders.Clear();
            _interstitialProviders.Clear();
            _failedInterstitials.Clear();

            // Get the matching culture
            foreach (var current in description.AdProbabilities)
            {
                // Ad types with no factory registration are skipped silently.
                if (Factory.IsRegistered(current.AdType))
                {
                    _providers.AddLast(new ProviderEntry(Factory[current.AdType], current.ProbabilityValue));
                }
            }
            this.CalculateProbabilities();

            foreach (var current in description.InterstitialProbabilities)
            {
                if (Factory.IsRegistered(current.AdType))
                {
                    _interstitialProviders.AddLast(new ProviderEntry(Factory[current.AdType], current.ProbabilityValue));
                }
            }
            this.CalculateInterstitialProbabilities();
        }

        /// <summary>
        /// Called by the platform's secure write with the open stream; any exception reports false
        /// instead of escaping.
        /// </summary>
        private bool SerialiseSettings(FileStream stream)
        {
            try
            {
                // By-pass all the pretty stuff and go straight for raw serialisation
                XmlSerializer serializer = new XmlSerializer(typeof(AdSettings));
                serializer.Serialize(stream, _intermediate);
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Subclasses must set IsAdSupported and register the "Default" and "Default_Interstitial"
        /// factory keys before LoadContent, since the indexer throws for unknown keys.
        /// </summary>
        public void LoadSettings()
        {
            if (IsAdSupported)
            {
                // We want to grab the ad settings file from the server, but we'll have to use the local file
                // if the network is unavailable
                if (ALDARO_Game.Manager_Platform.IsNetworkAvailable())
                {
                    // The remote path is asynchronous: ProcessRemoteSettings parses the stream,
                    // AbortLoadRemoteSettings falls back to local files, and
                    // CompleteLoadRemoteSettings populates the lists. OnlineSettingsFileUri must
                    // be set, as new Uri rejects null.
                    ALDARO_Game.Manager_Platform.ReadRemoteFileStream(new Uri(OnlineSettingsFileUri), ProcessRemoteSettings,
                        new TimeSpan(0, 0, 3), AbortLoadRemoteSettings, CompleteLoadRemoteSettings);
                }
                else
                {
                    // The saved copy from the last good remote read is preferred; the bundled
                    // default is read only when that fails.
                    if (!ALDARO_Game.Manager_Platform.ReadSecureFileStream(SecureSettingsFilename, ProcessLocalSettings))
                    {
                        ALDARO_Game.Manager_Platform.ReadLocalFileStream(DefaultSettingsFilename, ProcessLocalSettings);
                    }

                    this.PopulateSettings();
                }

                // Load in the default ad provider
                _defaultProvider = Factory["Default"];
                _defaultProvider.LoadContent(Content);

                // Load in the default interstitial provider
                _defaultInterstitialProvider = Factory["Default_Interstitial"];
                _defaultInterstitialProvider.LoadContent(Content);
            }
        }

        public bool ProcessRemoteSettings(StreamReader stream)
        {
            bool success = false;

            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(AdSettings));
                _intermediate = (AdSettings)serializer.Deserialize(stream);

                // Only write the local file out if we successfully deserialise the new contents
                ALDARO_Game.Manager_Platform.WriteSecureFileStream(SecureSettingsFilename, SerialiseSettings);

                success = true;
            }
            catch
            {
                success = false;
                AbortLoadRemoteSettings();
            }

            return success;
        }

        private void AbortLoadRemoteSettings()
        {
            if (!ALDARO_Game.Manager_Platform.ReadSecureFileStream(SecureSettingsFilename, ProcessLocalSettings))
            {
                ALDARO_Game.Manager_Platform.ReadLocalFileStream(DefaultSettingsFilename, ProcessLocalSettings);
            }
        }

        private void CompleteLoadRemoteSettings()
        {
            this.PopulateSettings();
        }

        public bool ProcessLocalSettings(FileStream stream)
        {
            // The cast selects the Stream overload; without it the call would resolve to this
            // method and recurse.
            return ProcessLocalSettings((Stream)stream);
        }

        public bool ProcessLocalSettings(Stream stream)
        {
            bool success = false;

            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(AdSettings));
                // A failed parse leaves _intermediate unchanged, so PopulateSettings then works
                // from the previous settings or returns if none were ever read.
                _intermediate = (AdSettings)serializer.Deserialize(stream);
                success = true;
            }
            catch
            {
                success = false;
            }

            return success;
        }

        public LocationState LocationState { get { return _locationState; } protected set { _locationState = value; } }

        double _latitude;
        public double Latitude { get { return _latitude; } protected set { _latitude = value; } }
        double _longitude;
        public double Longitude { get { return _longitude; } protected set { _longitude = value; } }
    }
}
