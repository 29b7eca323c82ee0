using System;
using System.IO;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using ALDARO.Stubs;

namespace ALDARO
{
    /// <summary>
    /// Desktop platform layer: a 480 by 800 window, secure and local files as real files under one
    /// data folder, the licence from the app-store stand-in and the outside hooks from the shell
    /// stand-in (stubs/).
    /// </summary>
    public class STK1Manager_PlatformDesktop : STK1Manager_Platform
    {
        /// <summary>
        /// Folder under the user's local application data used when no data folder is given.
        /// </summary>
        public const string DefaultDataFolderName = "ALDARO";

        public string DataFolder { get; private set; }

        /// <summary>
        /// Every value other managers read while they are built is set here.
        /// </summary>
        public STK1Manager_PlatformDesktop(Game game, string dataFolder = null) : base(game)
        {
            this.DataFolder = dataFolder ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify), DefaultDataFolderName);

            this.DeviceScreenBoundaries = new Rectangle(0, 0, 480, 800);
            this.FullScreen = false;
            this.ValidRTSurfaceFormat_Alpha = SurfaceFormat.Color;
            this.ValidRTSurfaceFormat_NoAlpha = SurfaceFormat.Color;
            this.ShowCursor = true;
        }

        #region Licence
        protected override GameOwnershipType CheckGameType()
        {
            return AppStore.Edition;
        }

        public override void OpenMarketPurchase()
        {
            AppStore.OpenMarketPurchase();
        }

        public override void RestorePurchases()
        {
            AppStore.RestorePurchases();
        }
        #endregion

        #region Outside Programs
        public override void OpenMarketPage(String page)
        {
            DesktopShell.OpenMarketPage(page);
        }

        public override void OpenMarketReview()
        {
            DesktopShell.OpenMarketReview();
        }

        public override void OpenWebsite(String uri)
        {
            DesktopShell.OpenWebsite(uri);
        }

        public override void OpenEmail(string to, string subject, string body)
        {
            DesktopShell.OpenEmail(to, subject, body);
        }

        public override void OpenSharing(string status)
        {
            DesktopShell.OpenSharing(status);
        }

        public override void Vibrate(TimeSpan duration)
        {
            DesktopShell.Vibrate(duration);
        }

        public override void StopVibration()
        {
            DesktopShell.StopVibration();
        }
        #endregion

        #region Files
        /// <summary>
        /// Returns false when the file is missing or the reader fails or throws.
        /// </summary>
        public override bool ReadSecureFileStream(String path, ProcessFileStreamIn process)
        {
            return ReadFile(Path.Combine(this.DataFolder, path), stream => process(stream));
        }

        /// <summary>
        /// Creates the folders as needed and overwrites the whole file.
        /// </summary>
        public override bool WriteSecureFileStream(String path, ProcessFileStreamOut process)
        {
            return WriteFile(Path.Combine(this.DataFolder, path), stream => process(stream));
        }

        public override void DeleteSecureFile(String path)
        {
            DeleteFile(Path.Combine(this.DataFolder, path));
        }

        /// <summary>
        /// Reads the data folder's copy, or else the copy shipped beside the program.
        /// </summary>
        public override bool ReadLocalFileStream(String path, ProcessStreamIn process)
        {
            string _fullPath = Path.Combine(this.DataFolder, path);
            if (!File.Exists(_fullPath))
                _fullPath = Path.Combine(AppContext.BaseDirectory, path);
            return ReadFile(_fullPath, stream => process(stream));
        }

        public override bool WriteLocalFileStream(String path, ProcessStreamOut process)
        {
            return WriteFile(Path.Combine(this.DataFolder, path), stream => process(stream));
        }

        public override void DeleteLocalFile(String path)
        {
            DeleteFile(Path.Combine(this.DataFolder, path));
        }

        private static bool ReadFile(string fullPath, Func<FileStream, bool> process)
        {
            try
            {
                if (!File.Exists(fullPath))
                    return false;
                using (FileStream _stream = new FileStream(fullPath, FileMode.Open, FileAccess.Read))
                {
                    return process(_stream);
                }
            }
            catch
            {
                return false;
            }
        }

        private static bool WriteFile(string fullPath, Func<FileStream, bool> process)
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(fullPath));
                using (FileStream _stream = new FileStream(fullPath, FileMode.Create, FileAccess.Write))
                {
                    return process(_stream);
                }
            }
            catch
            {
                return false;
            }
        }

        private static void DeleteFile(string fullPath)
        {
            if (File.Exists(fullPath))
                File.Delete(fullPath);
        }
        #endregion
    }
}
