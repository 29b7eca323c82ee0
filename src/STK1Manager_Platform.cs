/*
 * Base platform layer that other managers query for device facts, store and sharing actions, file
 * access and screen geometry. Most virtual hooks have neutral defaults: memory queries report zero
 * and IsNetworkAvailable reports false. Store, web, sharing, sleep and vibration calls do nothing,
 * and file reads and writes return false without calling the supplied delegate, so a platform
 * subclass overrides what it supports. Settings are public to read but set only through protected
 * setters, so a subclass is where they change. The geometry members define a virtual screen 480
 * units wide whose height follows the device aspect ratio, and convert virtual measurements back
 * to device pixels.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using System.IO;
using Microsoft.Xna.Framework.Input.Touch;

namespace ALDARO
{
    public class STK1Manager_Platform : STK1Manager
    {
        /// <summary>
        /// Callback shapes for the file and remote stream methods below. The stream delegates
        /// return a bool, and ProcessFileAction is the no-argument abort or completion callback
        /// taken by the remote reads.
        /// </summary>
        public delegate void ProcessFileAction();
        public delegate bool ProcessFileStreamIn(FileStream stream);
        public delegate bool ProcessFileStreamOut(FileStream stream);
        public delegate bool ProcessRemoteStreamIn(StreamReader stream);
        public delegate bool ProcessRemoteBinaryStreamIn(Stream stream);
        public delegate bool ProcessStreamIn(Stream stream);
        public delegate bool ProcessStreamOut(Stream stream);

        /// <summary>
        /// Render-target surface formats with and without alpha, set by a subclass through the
        /// ValidRTSurfaceFormat properties.
        /// </summary>
        private SurfaceFormat _validSurfaceFormat_Alpha;
        private SurfaceFormat _validSurfaceFormat_NoAlpha;

        private bool _useWaves = false;

        private bool _showSocial = true;
        private string _marketAddress = "http://www.gamestudio.example/shelter";
        private string _deviceSharingName = "Unspecified device o_6";
        private string _version = "0";
        private bool _deviceBackButton = true;
        private bool _isExitable = true;
        private bool _showCursor = false;
        private bool _showGameSplash = true;
        private bool _allowRestorePurchases = false;

        public bool UpdateOwnershipPending = false;
        /// <summary>
        /// Makes the first UpdateOwnershipType call publish GameType to the debug info even when
        /// the type has not changed.
        /// </summary>
        private bool _firstRun = true;

        /// <summary>
        /// Default device size of 480 by 800 until a subclass sets the real one;
        /// VirtualScreenBoundaries derives from it.
        /// </summary>
        private Rectangle _deviceScreenBoundaries = new Rectangle(0, 0, 480, 800);
        /// <summary>
        /// Lazily computed cache; Empty means it has not been computed yet.
        /// </summary>
        private Rectangle _virtualScreenBoundaries = Rectangle.Empty;

        private DisplayOrientation _supportedOrientations = DisplayOrientation.Portrait;
        private bool _fullScreen = true;


        public STK1Manager_Platform(Game game) : base(game, STK1_GameComponents.UpdatePriorities.Manager_Platform, STK1_GameComponents.DrawPriorities.Manager_Platform)
        {
            this.DisplayName = "Platform Manager";
            // The same value the base CheckGameType returns, so without an override
            // UpdateOwnershipType never reports a change.
            this.GameType = GameOwnershipType.UNINITIALISED;
        }

        public virtual Int64 GetTotalMemory()
        {
            return 0;
        }

        public virtual Int64 GetCurrentMemoryUse()
        {
            return 0;
        }

        public virtual String GetDeviceIP()
        {
            return "192.168.0.1";
        }

        public virtual bool IsNetworkAvailable()
        {
            return false;
        }

        public virtual void OpenMarketPage(String page)
        {

        }

        public virtual void OpenMarketPurchase()
        {

        }

        public virtual void OpenMarketReview()
        {

        }

        public virtual void OpenWebsite(String uri)
        {

        }

        public virtual void OpenEmail(string to, string subject, string body)
        {

        }

        public virtual void OpenSharing(string status)
        {

        }

        public virtual String GetDeviceDetails()
        {
            return String.Empty;
        }

        public bool ShowSocial
        {
            get { return this._showSocial; }
            protected set { this._showSocial = value; }
        }

        public String MarketplaceAddress
        {
            get { return this._marketAddress; }
            protected set { this._marketAddress = value; }
        }

        public String DeviceSharingName
        {
            get { return this._deviceSharingName; }
            protected set { this._deviceSharingName = value; }
        }

        public String Version
        {
            get { return this._version; }
            protected set { this._version = value; }
        }

        public bool UseDeviceBackButton
        {
            get { return this._deviceBackButton; }
            protected set { this._deviceBackButton = value; }
        }

        public bool IsExitable
        {
            get { return this._isExitable; }
            protected set { this._isExitable = value; }
        }

        public bool ShowCursor
        {
            get { return this._showCursor; }
            protected set { this._showCursor = value; }
        }

        public bool ShowGameSplashScreen
        {
            get { return this._showGameSplash; }
            protected set { this._showGameSplash = value; }
        }

        public GameOwnershipType GameType { get; private set; }

        /// <summary>
        /// Re-reads the ownership type through CheckGameType and returns true only when it differs
        /// from the previous value. The debug entry is written on a change or on the very first
        /// call, so it is filled in once even when nothing changed. For example, a first call that
        /// gets UNINITIALISED back returns false but still records it.
        /// </summary>
        public bool UpdateOwnershipType()
        {
            GameOwnershipType oldType = this.GameType;
            this.GameType = this.CheckGameType();
            bool retVal = this.GameType != oldType;
            if (retVal || this._firstRun)
            {
                ALDARO_Game.Manager_Debug.GameStateInfo["GameType"] = this.GameType.ToString();
                this._firstRun = false;
            }
            return retVal;
        }

        /// <summary>
        /// Override point for UpdateOwnershipType; the base reports UNINITIALISED.
        /// </summary>
        protected virtual GameOwnershipType CheckGameType()
        {
            return GameOwnershipType.UNINITIALISED;
        }

        public bool AllowRestorePurchases
        {
            get { return this._allowRestorePurchases; }
            protected set { this._allowRestorePurchases = value; }
        }

        public virtual void RestorePurchases()
        {
            
        }

        /// <summary>
        /// A false result here means nothing was read and process was never called.
        /// </summary>
        public virtual bool ReadSecureFileStream(String path, ProcessFileStreamIn process)
        {
            return false;
        }

        public virtual bool WriteSecureFileStream(String path, ProcessFileStreamOut process)
        {
            return false;
        }

        public virtual void DeleteSecureFile(String path)
        {

        }

        public virtual bool ReadLocalFileStream(String path, ProcessStreamIn process)
        {
            return false;
        }

        public virtual bool WriteLocalFileStream(String path, ProcessStreamOut process)
        {
            return false;
        }

        public virtual void DeleteLocalFile(String path)
        {
            
        }

        /// <summary>
        /// The base version returns false, ignores the timeout and calls none of process, abort or
        /// complete.
        /// </summary>
        public virtual bool ReadRemoteFileStream(Uri uri, ProcessRemoteStreamIn process, TimeSpan timeout, ProcessFileAction abort, ProcessFileAction complete)
        {
            return false;
        }

        public virtual bool ReadRemoteBinaryStream(Uri uri, ProcessRemoteBinaryStreamIn process, TimeSpan timeout, ProcessFileAction abort, ProcessFileAction complete)
        {
            return false;
        }

        public SurfaceFormat ValidRTSurfaceFormat_Alpha
        {
            get { return this._validSurfaceFormat_Alpha; }
            protected set { this._validSurfaceFormat_Alpha = value; }
        }

        public SurfaceFormat ValidRTSurfaceFormat_NoAlpha
        {
            get { return this._validSurfaceFormat_NoAlpha; }
            protected set { this._validSurfaceFormat_NoAlpha = value; }
        }

        public Rectangle DeviceScreenBoundaries
        {
            get { return this._deviceScreenBoundaries; }
            protected set { this._deviceScreenBoundaries = value; }
        }

        public int DeviceScreenWidth
        {
            get { return this._deviceScreenBoundaries.Width; }
            // Assigning Width on the field changes the stored rectangle. The same assignment
            // through the DeviceScreenBoundaries property would not compile, because that returns
            // a copy of the struct.
            protected set { this._deviceScreenBoundaries.Width = value; }
        }

        public int DeviceScreenHeight
        {
            get { return this._deviceScreenBoundaries.Height; }
            protected set { this._deviceScreenBoundaries.Height = value; }
        }

        public Rectangle VirtualScreenBoundaries
        {
            get 
            {
                // The result is cached on first read and rebuilt only while its height is 0, so
                // later changes to the device size leave it as it is.
                if (this._virtualScreenBoundaries == Rectangle.Empty || this._virtualScreenBoundaries.Height == 0)
                {
                    // Calculate Virtual Height
                    float ratio = (float)this.VirtualScreenWidth / this._deviceScreenBoundaries.Width;
                    // Scaling the device height by the width factor keeps the device aspect ratio.
                    // For example, a 720 by 1280 device gives 480 / 720 = 0.667 and 1280 * 0.667 =
                    // 853.3, so the virtual screen is 480 by 853. The default 480 by 800 device
                    // gives 480 by 800.
                    float height = this._deviceScreenBoundaries.Height * ratio;
                    // Height never drops below 800: a landscape 800 by 480 device gives a ratio of
                    // 0.6 and a height of 288, which is raised to 800.
                    if (height < 800)
                        height = 800;
                    // The cast truncates, so 853.3 becomes 853.
                    this._virtualScreenBoundaries = new Rectangle(0, 0, this.VirtualScreenWidth, (int)height);
                }
                return this._virtualScreenBoundaries;
            }
        }

        /// <summary>
        /// Fixed width of the virtual screen; only its height varies by device.
        /// </summary>
        public int VirtualScreenWidth
        {
            get { return 480; }
        }

        public int VirtualScreenHeight
        {
            // Reading this runs the lazy calculation in VirtualScreenBoundaries if no height is
            // cached yet.
            get { return this.VirtualScreenBoundaries.Height; }
        }

        public DisplayOrientation SupportedOrientations
        {
            get { return this._supportedOrientations; }
            protected set { this._supportedOrientations = value; }
        }

        public bool FullScreen
        {
            get { return this._fullScreen; }
            protected set { this._fullScreen = value; }
        }

        /// <summary>
        /// Converts a length from virtual units to device pixels using only the width ratio,
        /// truncating the result. On a 720-pixel-wide device the ratio is 1.5, so 100 becomes 150.
        /// </summary>
        public int GetScaledScreenMeasurement(int width)
        {
            float vwRatio = (float)this.DeviceScreenWidth/this.VirtualScreenWidth;
            return (int)(width * vwRatio);
        }

        /// <summary>
        /// Scales X and width by the horizontal ratio, and Y and height by the vertical ratio, each
        /// truncated. On a 720 by 1280 device with a 480 by 853 virtual screen, the ratios are 1.5
        /// and about 1.5006, so (10, 20, 100, 50) becomes (15, 30, 150, 75).
        /// </summary>
        public Rectangle GetScaledScreenRegion(Rectangle region)
        {
            float vwRatio = (float)this.DeviceScreenWidth / this.VirtualScreenWidth;
            float vhRatio = (float)this.DeviceScreenHeight / this.VirtualScreenHeight;
            return new Rectangle((int)(region.X * vwRatio), (int)(region.Y * vhRatio), (int)(region.Width * vwRatio), (int)(region.Height * vhRatio));
        }

        public virtual void DisableSleep()
        {
        }

        public virtual void EnableSleep()
        {
        }

        public bool UseWaves
        {
            get { return this._useWaves; }
            protected set { this._useWaves = value; }
        }

        public virtual bool GameHasMusicControl()
        {
            return true;
        }

        public virtual void Vibrate(TimeSpan duration)
        {      
        }

        public virtual void StopVibration()
        {
        }
    }
}
