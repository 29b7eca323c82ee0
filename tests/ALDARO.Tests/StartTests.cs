/*
 * Checks start-up behaviour on the shared test game: platform type and trial edition, window size,
 * settings saved and read back, shared screen assets surviving layout unloads, the default data
 * folder, and a campaign saved and reloaded. Most tests first wait for the main menu, and all game
 * access goes through TestGame.Run. Tests that change the edition, the environment or save data
 * restore them in finally blocks so later tests start clean.
 */
using System;
using System.IO;
using ALDARO.Stubs;
using Xunit;

namespace ALDARO.Tests
{
    [Collection("Game")]
    public class StartTests
    {
        /// <summary>
        /// Steps the game through its splash screens to the main menu, unless an earlier test
        /// already did (the main menu is where the edition is first asked for).
        /// </summary>
        internal static void ReachMainMenu()
        {
            // Either condition ends the wait: the main menu is showing, or GameType has already
            // left UNINITIALISED because an earlier test got past the menu and moved elsewhere.
            Assert.True(TestGame.StepUntil(() => ALDARO_Game.Manager_Screen.Layout.Name == "MainMenuLayout_01" ||
                ALDARO_Game.Manager_Platform.GameType != GameOwnershipType.UNINITIALISED, 600), TestGame.Describe());
        }

        [Fact]
        public void GameReachesTheMainMenuByItselfAsTrial()
        {
            ReachMainMenu();
            TestGame.Run(() =>
            {
                STK1Manager_Platform platform = ALDARO_Game.Manager_Platform;
                // The desktop platform starts as Trial in a 480 by 800 window (taller than wide),
                // not full screen.
                Assert.IsType<STK1Manager_PlatformDesktop>(platform);
                Assert.Equal(GameOwnershipType.Trial, platform.GameType);
                Assert.False(TestGame.Game.GraphicsDevice.PresentationParameters.IsFullScreen);
                Assert.Equal(480, TestGame.Game.GraphicsDevice.PresentationParameters.BackBufferWidth);
                Assert.Equal(800, TestGame.Game.GraphicsDevice.PresentationParameters.BackBufferHeight);

                // Buying or restoring changes nothing; only the test's own call sets the edition.
                platform.OpenMarketPurchase();
                platform.RestorePurchases();
                // UpdateOwnershipType reports whether the edition changed: false after the no-op
                // purchase calls, true once the test edition differs.
                Assert.False(platform.UpdateOwnershipType());
                Assert.Equal(GameOwnershipType.Trial, platform.GameType);
                // The finally block puts the edition back to Trial and re-reads it, so later tests
                // see Trial again.
                try
                {
                    AppStore.SetEditionForTest(GameOwnershipType.Paid);
                    Assert.True(platform.UpdateOwnershipType());
                    Assert.Equal(GameOwnershipType.Paid, platform.GameType);
                }
                finally
                {
                    AppStore.SetEditionForTest(GameOwnershipType.Trial);
                    platform.UpdateOwnershipType();
                }
            });
        }

        [Fact]
        public void SettingsSavedAreReadBackFromTheDataFolder()
        {
            ReachMainMenu();
            TestGame.Run(() =>
            {
                ALDARO_Game game = TestGame.Game;
                game.Settings.ScrollSensitivity = 4;
                game.Settings.VolumeMusic = 3;
                game.Settings.Vibrate = false;
                Assert.True(game.SaveSettings());
                Assert.True(game.SaveSettings()); // overwrites, never appends
                // The file sits at Settings/Settings_001.dat under the test data folder, and its
                // 10 bytes equal one save's worth after two saves.
                Assert.Equal(10, new FileInfo(Path.Combine(TestGame.DataFolder, "Settings", "Settings_001.dat")).Length);

                // The in-memory values are changed after saving, so the values read back can only
                // have come from the file.
                game.Settings.ScrollSensitivity = 1;
                game.Settings.VolumeMusic = 5;
                game.Settings.Vibrate = true;
                // A second platform over the same folder reads them as a new game's LoadContent does.
                ALDARO_Game.SettingsWrapper read = new ALDARO_Game.SettingsWrapper();
                // The new platform hands the file's stream to the wrapper's LoadSettings and
                // returns true on success.
                Assert.True(new STK1Manager_PlatformDesktop(game, TestGame.DataFolder).ReadSecureFileStream(Path.Combine("Settings", "Settings_001.dat"), read.LoadSettings));
                Assert.Equal(4, read.ScrollSensitivity);
                Assert.Equal(3, read.VolumeMusic);
                Assert.False(read.Vibrate);
                // Sound effects were left untouched by the test and still read back as true.
                Assert.True(read.EnableSoundEffects);

                // No file: LoadSettings answers false, so the game keeps its defaults.
                ALDARO_Game.Manager_Platform.DeleteSecureFile(Path.Combine("Settings", "Settings_001.dat"));
                Assert.False(game.LoadSettings());
            });
        }

        [Fact]
        public void ScreensLoadedAfterAnotherUnloadsHaveTheSharedAssets()
        {
            TestGame.ToMainMenu();
            // Only two layouts stay loaded, so the third transition unloads the first layout.
            foreach (string layout in new[] { "SettingsLayout_01", "MainMenuLayout_01", "SettingsLayout_01" })
            {
                // Each switch is an instant transition from whatever layout is current. The loop
                // waits for each one before starting the next.
                TestGame.Run(() => ALDARO_Game.Manager_Screen.TriggerTransition(new Screens.Transitions.TransitionInstant(ALDARO_Game.Manager_Screen.Layout, layout)));
                Assert.True(TestGame.StepUntil(() => ALDARO_Game.Manager_Screen.Layout.Name == layout, 300), TestGame.Describe());
            }
            TestGame.Run(() =>
            {
                // These shared assets are non-public static properties of Screen; each must still
                // be loaded after a layout has been unloaded.
                foreach (string shared in new[] { "DebugFont", "TextureFiller", "TextureTouch" })
                    Assert.NotNull(typeof(Screens.Screen).GetProperty(shared, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null));
            });
        }

        [Fact]
        public void DefaultDataFolderIsUnderLocalApplicationDataEvenBeforeThatExists()
        {
            // A data home that does not exist, kept inside the test folder so nothing outside it
            // is touched.
            string missing = Path.Combine(TestGame.DataFolder, "no-such-data-home");
            string before = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            try
            {
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", missing);
                string folder = TestGame.Run(() => new STK1Manager_PlatformDesktop(TestGame.Game).DataFolder);
                // The data folder is built under XDG_DATA_HOME with the default folder name even
                // though that path is missing.
                Assert.Equal(Path.Combine(missing, STK1Manager_PlatformDesktop.DefaultDataFolderName), folder);
            }
            finally
            {
                // Restores the previous value; if it was null, the variable is removed again.
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", before);
            }
        }

        [Fact]
        public void CampaignSavedIsLoadedBack()
        {
            ReachMainMenu();
            TestGame.Run(() =>
            {
                ALDARO_Game game = TestGame.Game;
                STK1Manager_Campaign campaign = ALDARO_Game.Manager_Campaign;
                try
                {
                    // Clearing first means no save exists, so LoadData must fail before the
                    // campaign starts.
                    game.ClearSaveData();
                    Assert.False(game.LoadData());

                    campaign.StartNewCampaign(campaign.Campaigns[0]);
                    int cards = campaign.CollectedCards.Cards.Count;
                    // Rewarding one card from the duel pack raises the collection by exactly one,
                    // which the reload must keep.
                    campaign.RewardPlayer(campaign.CurrentDuelPack.Cards[0]);
                    // Ending the first map advances (the trial limit starts after it) and saves.
                    campaign.EndMap();
                    campaign.EndCampaign();

                    Assert.True(game.LoadData());
                    // MapIndex 1 shows that ending the first map advanced the campaign and saved
                    // that progress.
                    Assert.Equal(1, campaign.MapIndex);
                    Assert.Equal(cards + 1, campaign.CollectedCards.Cards.Count);
                }
                finally
                {
                    game.ClearSaveData();
                }
            });
        }
    }
}
